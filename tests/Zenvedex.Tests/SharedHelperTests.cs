/*
 * Exercises shared framework helpers: a user configuration kept in a temporary folder and checked
 * as file text after flushes, refreshes and custom configurations; deep cloning and update-state
 * reset of ObjectBase graphs, including objects held only in ArrayLists and a child shared between
 * a property and a list; a small cache; version and number conversions; DTO mapping direction; the
 * log layout's header and footer; message thread IDs; and folder joining. The configuration test
 * must set FrameworkSharedGlobals.Paths.UserConfigFilePath and refresh the user configuration type
 * before it builds its configuration object, because that object reads the file it finds then.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using Zenvedex.nTier.Framework.Client.Configuration;
using Zenvedex.nTier.Framework.Shared;
using Zenvedex.nTier.Framework.Shared.Communication;
using Zenvedex.nTier.Framework.Shared.Communication.DTOMapping.AttributeBasedMapping;
using Zenvedex.nTier.Framework.Shared.Configuration;
using Zenvedex.nTier.Framework.Shared.Logging.Log4Net;
using Zenvedex.nTier.Framework.Shared.Messaging;
using Zenvedex.nTier.Framework.Shared.Runtime;
using Zenvedex.nTier.Framework.Shared.Utilities;
using Zenvedex.nTier.VOps.Shared;

namespace Zenvedex.Tests
{
    /// <summary>003 Framework.Shared and 005 VOps.Shared: user configuration, object cloning, helpers, log footer and folders.</summary>
    public class SharedHelperTests
    {
        /// <summary>
        /// Smallest concrete user configuration: it passes a fixed name to the base constructor,
        /// and the test uses only the members it inherits (XMLUserConfiguration, flush, refresh and
        /// the custom-configuration calls).
        /// </summary>
        private class ReleaseUserConfiguration : UserConfigurationBase
        {
            public ReleaseUserConfiguration() : base("ReleaseManager") { }
        }

        [Fact]
        public void UserConfigurationListsReadsAndRefreshKeepTheDocument()
        {
            using (TempFolder folder = new TempFolder())
            {
                // The path is set and the user type refreshed before ReleaseUserConfiguration is
                // built, so the configuration starts from the empty document written here.
                FrameworkSharedGlobals.Paths.UserConfigFilePath = folder.Path;
                string file = folder.File("ZenvedexUser.config.xml");
                File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?><UserConfiguration />");
                ConfigurationFactory.RefreshConfiguration(ConfigurationConstants.ConfigType.User);
                ReleaseUserConfiguration user = new ReleaseUserConfiguration();
                IConfiguration config = user.XMLUserConfiguration;

                // Reading a flag from the entry SetStringInList created gives the default both
                // times, and an index lookup by an attribute no entry has gives -1; the file check
                // after the flush shows these reads left no Size node behind.
                config.SetStringInList("Forms/Form", 0, "", "Name", "Main");
                Assert.False(config.GetBooleanInList(false, "Forms/Form", 0, "", "Shown"));
                Assert.False(config.GetBooleanInList(false, "Forms/Form", 0, "", "Shown"));
                Assert.Equal(-1, config.GetIndexInList("Forms/Form", "Size", "Width", "9"));
                user.FlushConfiguration();
                Assert.DoesNotContain("Size", File.ReadAllText(file));
                // A null key is refused with ArgumentNullException rather than answered with the
                // default.
                Assert.Throws<ArgumentNullException>(() => config.GetString("def", null));

                // Configurations made before a refresh edit the document that is saved.
                user.RefreshConfiguration();
                // The file is read straight after SetString with no FlushConfiguration call, so
                // the set is expected on disk at once.
                config.SetString("Theme", "Green");
                Assert.Contains("Theme=\"Green\"", File.ReadAllText(file));
                // The custom configuration is refreshed between creation and the set, and
                // unloading writes it to its own file, named after it with .xml, in the same
                // folder.
                IConfiguration form = user.CreateUserCustomConfiguration("TestVoyage");
                user.RefreshUserCustomConfiguration("TestVoyage");
                form.SetString("FormPosition", "max");
                user.UnloadUserCustomConfiguration("TestVoyage");
                Assert.Contains("FormPosition=\"max\"", File.ReadAllText(folder.File("TestVoyage.xml")));
            }
        }

        public class Berth : DTOBase { }

        public class Leg : ObjectBase
        {
            public Leg(int id) { ID = id; }
        }

        public class Voyage : ObjectBase
        {
            /// <summary>
            /// Alias hands out the same ArrayList as Items, so the clone meets one list by two
            /// properties; Berth is get-only.
            /// </summary>
            public ArrayList Items { get; set; } = new ArrayList();
            public ArrayList Alias { get { return Items; } }
            public Berth Berth { get; } = new Berth();
        }

        public class Crossing : ObjectBase
        {
            /// <summary>
            /// The test puts this Berth into Berths as well, so one child is reached both as a
            /// property and as a list item.
            /// </summary>
            public Berth Berth { get; set; } = new Berth();
            // Read while this object is cloned: clones another object on a second thread meanwhile.
            public string Other { get { Thread other = new Thread(() => new Voyage().DeepCloneTo<Voyage>()); other.Start(); other.Join(); return ""; } set { } }
            public ArrayList Berths { get; set; } = new ArrayList();
        }

        [Fact]
        public void ObjectBaseDeepCloneAndResetReachEveryListItem()
        {
            // Marked Deleted so the later RecursiveResetUpdateState call shows that the reset
            // reaches an object held only in an ArrayList.
            Leg leg = new Leg(4) { UpdateState = FrameworkSharedConstants.Enums.ObjectBaseUpdateState.Deleted };
            Voyage voyage = new Voyage { Items = { "note", leg } };
            voyage.ChangedProperties.Add("Name", "Aurora", "Borealis");

            // The clone's list holds the string and an item Assert.Equal matches to leg, the
            // source still has its two items, and the one ChangedProperty is carried over.
            Voyage clone = voyage.DeepCloneTo<Voyage>();
            Assert.Equal(new object[] { "note", leg }, clone.Items.Cast<object>());
            Assert.Equal(2, voyage.Items.Count);
            Assert.Equal("Name", Assert.Single(clone.ChangedProperties.OfType<ChangedProperty>()).PropertyName);

            voyage.RecursiveResetUpdateState();
            Assert.Equal(FrameworkSharedConstants.Enums.ObjectBaseUpdateState.Clean, leg.UpdateState);

            // A clone on another thread meanwhile leaves this clone's shared child shared.
            Crossing crossing = new Crossing();
            // The copy's Berth and its single list item must be the same object, while reading
            // Other during the clone starts and joins another clone on a second thread.
            crossing.Berths.Add(crossing.Berth);
            Crossing copy = crossing.DeepCloneTo<Crossing>();
            Assert.Same(copy.Berth, Assert.Single(copy.Berths.Cast<object>()));
        }

        public class Route
        {
            public string Name { get; private set; }
        }

        [Fact]
        public void HelpersKeepDefaultsSignsHighVersionPartsAndPrivateSetters()
        {
            ObjectCacheManager cache = new ObjectCacheManager();
            // Key 2 was never passed to Add, so Get returns 0, the default of int, without
            // throwing.
            cache.Add(5, 1);
            Assert.Equal(0, cache.Get<int>(2));

            // Build 7000 and revision 40000 must come back unchanged after ToInteger and
            // IntegerToVersion.
            Version version = new Version(1, 0, 7000, 40000);
            Assert.Equal(version, version.ToInteger().IntegerToVersion());
            // The minus sign counts towards the width: -5 padded to 4 characters is a sign and
            // three digits.
            Assert.Equal("-005", (-5).FillWithLeadingZeros(4));

            DirectMappingAttribute mapping = new DirectMappingAttribute { DomainField = "Route.Name" };
            // Name has only a private setter, so the inferred direction is domain to DTO.
            mapping.InferDirection(typeof(Route).GetProperty("Name"));
            Assert.Equal(FrameworkSharedConstants.Enums.DTOMappingDirection.DomainToDTO, mapping.Direction);
        }

        [Fact]
        public void LogFooterAndMessageThreadTakeTheMomentTheyAreAskedFor()
        {
            log4net.Layout.ILayout layout = new CustomRollingFileAppender().Layout;
            // The header's time is fixed when the appender is made; after a pause of over a second
            // the footer's time differs, so the footer is worked out when it is read.
            string started = layout.Header.Substring("SessionStart: ".Length);
            Thread.Sleep(1100);
            Assert.NotEqual(started, layout.Footer.Substring("SessionEnd: ".Length));

            MessageObjectBase message = new MessageObjectBase();
            // ThreadID starts as the constructing thread's ID; SetThreadID then records the thread
            // that calls it, here the worker.
            Assert.Equal(Thread.CurrentThread.ManagedThreadId, message.ThreadID);
            int worker = 0;
            Thread thread = new Thread(() => { message.SetThreadID(); worker = Thread.CurrentThread.ManagedThreadId; });
            thread.Start();
            thread.Join();
            Assert.Equal(worker, message.ThreadID);
        }

        [Fact]
        public void JoinFoldersKeepsTheSeparatorBeforeASubfolderWithATrailingBackslash()
        {
            // The trailing backslash of the subfolder is dropped and a single backslash joins the
            // two parts.
            Assert.Equal(@"C:\root\sub", FilingSharedUtil.JoinFolders(@"C:\root", @"sub\"));
        }
    }
}
