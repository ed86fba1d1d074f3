/*
 * Exercises the shared framework library: an XML-backed configuration store, a log4net-based
 * logger, message objects streamed to XML or JSON, a subscribe/notify message controller, an
 * object cache keyed by type and ID, and the load and update state rules of ObjectBase. Tests that
 * write files work inside a TempFolder that is disposed when the test ends. The configuration and
 * logging tests depend on global state, namely the server and user config paths and the log4net
 * repository. They set that state first, and the user-path test puts the old value back
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Xunit;
using Zenvedex.nTier.Framework.Shared;
using Zenvedex.nTier.Framework.Shared.Communication.Messaging;
using Zenvedex.nTier.Framework.Shared.Configuration;
using Zenvedex.nTier.Framework.Shared.Logging;
using Zenvedex.nTier.Framework.Shared.Logging.Log4Net;
using Zenvedex.nTier.Framework.Shared.Messaging;
using Zenvedex.nTier.Framework.Shared.Runtime;

namespace Zenvedex.Tests
{
    /// <summary>003 Framework.Shared.</summary>
    public class FrameworkSharedTests
    {
        /// <summary>
        /// Passed as the log source in the logging test. The expected line "WARN ReleaseManager
        /// ..." shows that the %logger part of the pattern is written as this member's name.
        /// </summary>
        public enum Source { ReleaseManager }

        [Fact]
        public void XmlConfigurationValuesAndListsAreWrittenAndReadBack()
        {
            using (TempFolder folder = new TempFolder())
            {
                // The server config path is global, so it is pointed at the temp folder. Refresh
                // is then called so that the next CreateConfiguration reads from and saves to that
                // folder, not from a configuration loaded earlier.
                FrameworkSharedGlobals.Paths.ServerConfigFilePath = folder.Path;
                ConfigurationFactory.RefreshConfiguration(ConfigurationConstants.ConfigType.Server);
                IConfiguration config = ConfigurationFactory.CreateConfiguration(ConfigurationConstants.ConfigType.Server, "ReleaseManager");

                config.SetString("Name", "Main", "Window");
                config.SetInt("Width", 1024, "Window");
                config.SetBoolean("Maximized", true, "Window");
                config.SetStringInList("Profiles/Profile", 0, "", "Name", "First");
                config.SetStringInList("Profiles/Profile", 1, "", "Name", "Second");
                config.DeleteListItem("Profiles/Profile", 0);

                // The values were saved to ZenvedexServer.config.xml and are read back from it.
                Assert.True(File.Exists(folder.File("ZenvedexServer.config.xml")));
                // Refreshing again makes the second instance load from the saved file rather than
                // reuse the instance that wrote the values.
                ConfigurationFactory.RefreshConfiguration(ConfigurationConstants.ConfigType.Server);
                IConfiguration reread = ConfigurationFactory.CreateConfiguration(ConfigurationConstants.ConfigType.Server, "ReleaseManager");
                Assert.Equal("Main", reread.GetString("none", "Name", "Window"));
                Assert.Equal(1024, reread.GetInt(0, "Width", "Window"));
                Assert.True(reread.GetBoolean(false, "Maximized", "Window"));
                Assert.Equal("none", reread.GetString("none", "Missing", "Window"));
                Assert.Equal(1, reread.GetListCount("Profiles/Profile"));
                Assert.Equal("Second", reread.GetStringInList("", "Profiles/Profile", 0, "", "Name"));
            }
        }

        [Fact]
        public void ConfigurationOfAnUnsupportedTypeOrUnsetPathIsRefused()
        {
            // Only the Server type is set up here, and asking for the Client type raises
            // ConfigurationException.
            Assert.Throws<ConfigurationException>(() => ConfigurationFactory.CreateConfiguration(ConfigurationConstants.ConfigType.Client, "App"));
            string saved = null;
            // The getter itself throws ConfigurationException when the path is unset, so the old
            // value is kept only if one exists.
            try { saved = FrameworkSharedGlobals.Paths.UserConfigFilePath; } catch (ConfigurationException) { }
            FrameworkSharedGlobals.Paths.UserConfigFilePath = null;
            // With the user path cleared, GetFullPath refuses, and its message names the type in
            // quotes, as 'User'.
            ConfigurationException unset = Assert.Throws<ConfigurationException>(() => ConfigurationFactory.GetFullPath(ConfigurationConstants.ConfigType.User, ""));
            Assert.Contains("'User'", unset.Message);
            // Puts back the global path so tests that run later see the value that was set before.
            FrameworkSharedGlobals.Paths.UserConfigFilePath = saved;
        }

        [Fact]
        public void Log4NetLoggerWritesThroughTheAppendersOfItsConfigurationFile()
        {
            using (TempFolder folder = new TempFolder())
            {
                string logFile = folder.File("framework.log");
                string configFile = folder.File("ZenvedexServer.config.xml");
                // A minimal config with the log4net section under the ServerConfiguration root.
                // Its pattern "%level %logger %message%newline" gives the exact line checked at
                // the end of the test.
                File.WriteAllText(configFile,
                    "<ServerConfiguration><log4net><appender name=\"FrameworkFile\" type=\"log4net.Appender.FileAppender\">" +
                    "<file value=\"" + logFile + "\" /><layout type=\"log4net.Layout.PatternLayout\"><conversionPattern value=\"%level %logger %message%newline\" /></layout>" +
                    "</appender><logger name=\"FrameworkTests\"><appender-ref ref=\"FrameworkFile\" /></logger></log4net></ServerConfiguration>");
                Log4NetLogger logger = new Log4NetLogger(configFile);
                List<string> arrived = new List<string>();
                // OnLogArrived is raised alongside the appenders, with the message text only, so
                // it receives "disk almost full" without the level or logger.
                logger.OnLogArrived += item => arrived.Add(item.Message);

                logger.LogWarning(Source.ReleaseManager, "disk almost full");
                logger.Flush();

                Assert.Equal(new[] { "disk almost full" }, arrived);
                // log4net's FileAppender keeps its file open by default. Closing this appender
                // lets File.ReadAllText open the log file.
                foreach (log4net.Appender.IAppender appender in log4net.LogManager.GetRepository().GetAppenders())
                {
                    if (appender.Name == "FrameworkFile") appender.Close();
                }
                Assert.Contains("WARN ReleaseManager disk almost full", File.ReadAllText(logFile));
            }
        }

        /// <summary>
        /// Test message type marked for each serializer. XmlRoot names the XML root TStatusMessage,
        /// and DataContract/DataMember choose the members for data-contract serialization. Text is
        /// written as an XML attribute and Count as an element, so both forms take part in the
        /// round trip.
        /// </summary>
        [Serializable]
        [XmlRoot("TStatusMessage")]
        [DataContract]
        public class StatusMessage : MessageObjectBase
        {
            [DataMember]
            [XmlAttribute]
            public string Text { get; set; }

            [DataMember]
            public int Count { get; set; }
        }

        [Theory]
        [InlineData(MessagingConstants.Enums.Protocol.XML)]
        [InlineData(MessagingConstants.Enums.Protocol.JSON)]
        public void MessageObjectsStreamToXmlAndJsonAndBack(MessagingConstants.Enums.Protocol protocol)
        {
            // The text holds '>' and '.', so XML has to escape the '>' and restore it on reading,
            // while JSON keeps it as it is.
            StatusMessage message = new StatusMessage { Text = "upgrade 7.1 > 7.3", Count = 3 };
            string stream = message.Write(new MessageHeader { Prototocol = protocol });
            if (protocol == MessagingConstants.Enums.Protocol.XML)
            {
                // The declaration and the xsi/xsd namespaces are stripped and the data node added.
                Assert.StartsWith("<data PropFormat=\"attr\">", stream);
                Assert.DoesNotContain("<?xml", stream);
                Assert.DoesNotContain("xmlns:xsi", stream);
            }

            // Read is given the target type explicitly, and the fresh instance serves only to call
            // it.
            StatusMessage read = (StatusMessage)new StatusMessage().Read(protocol, stream, typeof(StatusMessage));
            Assert.Equal("upgrade 7.1 > 7.3", read.Text);
            Assert.Equal(3, read.Count);
        }

        [Fact]
        public void MessageControllerPublishesToEachSubscriberOnce()
        {
            MessageController controller = new MessageController();
            MessageObserver first = new MessageObserver();
            MessageObserver second = new MessageObserver();
            List<string> received = new List<string>();
            first.OnReceiveMessageEvent += e => received.Add("first:" + e.Message);
            second.OnReceiveMessageEvent += e => received.Add("second:" + e.Message);

            Assert.True(controller.Subscribe(first));
            // A second Subscribe of the same observer returns false and adds nothing. As a result,
            // "saved" reaches first only once.
            Assert.False(controller.Subscribe(first));
            Assert.True(controller.Subscribe(second));
            controller.Notify(new MessageEventArgs { Message = "saved" });
            controller.UnSubscribe(first);
            controller.Notify(new MessageEventArgs { Message = "closed" });

            // The expected order also shows that subscribers are notified in the order they
            // subscribed, and that first got nothing after UnSubscribe.
            Assert.Equal(new[] { "first:saved", "second:saved", "second:closed" }, received);
        }

        /// <summary>
        /// Minimal ObjectBase subclass with its ID set by the constructor. The state test uses ID 0
        /// for an object that IsNew reports as new, and ID 5 for one whose update state starts
        /// Clean.
        /// </summary>
        public class Vessel : ObjectBase
        {
            public Vessel(int id) { ID = id; }
            public string Name { get; set; }
        }

        [Fact]
        public void ObjectCacheKeepsObjectsPerTypeAndKey()
        {
            ObjectCacheManager cache = new ObjectCacheManager();
            cache.Add(new Vessel(1) { Name = "Aurora" }, 1);
            // The dictionary overload adds each value under its key. Key 1 now holds both a Vessel
            // and a string, which stay apart because lookups are made per type.
            cache.Add(new Dictionary<int, object> { { 2, new Vessel(2) { Name = "Borealis" } }, { 1, "text under key 1" } });

            Assert.Equal("Aurora", cache.Get<Vessel>(1).Name);
            Assert.Equal("text under key 1", cache.Get<string>(1));
            // For a list of keys, the missing key 9 is left out rather than returned as null, so
            // only Borealis comes back.
            IList<Vessel> some = cache.Get<Vessel>(new List<int> { 2, 9 });
            Assert.Equal("Borealis", Assert.Single(some).Name);
            Assert.Null(cache.Get<Vessel>(9));
        }

        [Fact]
        public void ObjectBaseLoadAndUpdateStates()
        {
            Vessel unsaved = new Vessel(0);
            Assert.True(unsaved.IsNew());
            unsaved.UpdateState = FrameworkSharedConstants.Enums.ObjectBaseUpdateState.New;
            // Moving from New to Dirty is not an allowed transition and throws.
            Assert.Throws<StateTransitionException>(() => unsaved.UpdateState = FrameworkSharedConstants.Enums.ObjectBaseUpdateState.Dirty);

            // While Loading, state assignments are ignored.
            Vessel saved = new Vessel(5);
            saved.LoadState = FrameworkSharedConstants.Enums.ObjectBaseLoadState.Loading;
            saved.UpdateState = FrameworkSharedConstants.Enums.ObjectBaseUpdateState.Deleted;
            Assert.Equal(FrameworkSharedConstants.Enums.ObjectBaseUpdateState.Clean, saved.UpdateState);

            saved.LoadState = FrameworkSharedConstants.Enums.ObjectBaseLoadState.Loaded;
            saved.UpdateState = FrameworkSharedConstants.Enums.ObjectBaseUpdateState.Deleted;
            saved.ResetUpdateSate();
            Assert.Equal(FrameworkSharedConstants.Enums.ObjectBaseUpdateState.Clean, saved.UpdateState);
            unsaved.UpdateState = FrameworkSharedConstants.Enums.ObjectBaseUpdateState.Deleted;
            unsaved.ResetUpdateSate();
            Assert.Equal(FrameworkSharedConstants.Enums.ObjectBaseUpdateState.New, unsaved.UpdateState);

            ObjectBaseList<Vessel> list = new ObjectBaseList<Vessel> { saved, new Vessel(7) };
            Assert.Same(saved, list.FindObjectByID(5));
            // IndexOf takes an ID, not an element. Vessel 7 is the second entry, so the result is
            // 1, and the absent ID 8 gives -1.
            Assert.Equal(1, list.IndexOf(7));
            Assert.Equal(-1, list.IndexOf(8));
        }
    }
}
