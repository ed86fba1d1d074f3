/*
 * A single lazily created logger takes a message or an exception, records the current call stack
 * with it, raises OnLogArrived, and then, if the item's type passes the type flags, writes it to
 * the Windows event log, the console and a per-source XML file as the output flags select. Every
 * setting is read from the shared config wrapper on each access, and most getters store their
 * default back when the stored value is missing or unparsable. XML entries whose save fails are
 * held in a list of missed logs, capped at 1000, and replayed oldest first before the next XML
 * write. The nested item types serialize themselves into the XML document.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Zenvedex.Config;
using System.IO;
using System.Diagnostics;

namespace Zenvedex.Logging
{
    /// <summary>
    /// Class that handles all logging
    /// </summary>
    public class DefaultLogger : ILogger
    {
        /// <summary>
        /// Items whose XML save threw; filled by LogToXML and drained at the start of each XML
        /// write in Log(DefaultLogItem).
        /// </summary>
        private List<DefaultLogItem> missedLogs;

        /// <summary>
        /// Private, so instances come only through Instance.
        /// </summary>
        private DefaultLogger() { missedLogs = new List<DefaultLogItem>(); }

        /// <summary>
        /// This method is the entry point to getting an instance of this class.
        /// </summary>
        internal static DefaultLogger Instance
        {
            get
            {
                // Created on first access; every later call returns that same object.
                if (instance == null)
                {
                    instance = new DefaultLogger();
                }
                return instance;
            }
        }

        /// <summary>
        /// Runs the report over the widest possible date range, from DateTime.MinValue to
        /// DateTime.MaxValue, with the largest uint as the third argument.
        /// </summary>
        public ILogReport CreateLogReport()
        {
            var report = new DefaultLogReport();
            DateTime startDate = DateTime.MinValue;
            DateTime endDate = DateTime.MaxValue;

            report.RunReport(startDate, endDate, UInt32.MaxValue);

            return report;
        }

        #region ILogger Members

        /// <summary>
        /// Logs the message
        /// </summary>
        public void Log(string source, string msg, LogType type)
        {
            var now = System.DateTime.Now;
            var li = new DefaultLogItem(now, source, msg, type);

            StackTrace trace = new StackTrace();
            foreach (StackFrame frame in trace.GetFrames())
            {
                li.StackTrace.Add(new DefaultStackTraceItem()
                {
                    FileName = frame.GetFileName(),
                    LineNumber = frame.GetFileLineNumber(),
                    MethodName = frame.GetMethod().ToString()
                });
             }

            Log(li);
        }

        /// <summary>
        /// Logs the exception
        /// </summary>
        public void Log(string source, System.Exception ex, LogType type)
        {
            // The message and the base exception's stack trace are joined with three line breaks;
            // the frames added below are those of the logging call, not of the exception.
            var li = new DefaultLogItem(DateTime.Now, source, ex.Message + "\r\n\r\n\r\n" + ex.GetBaseException().StackTrace, type);

            StackTrace trace = new StackTrace();
            foreach (StackFrame frame in trace.GetFrames())
            {
                li.StackTrace.Add(new DefaultStackTraceItem()
                {
                    FileName = frame.GetFileName(),
                    LineNumber = frame.GetFileLineNumber(),
                    MethodName = frame.GetMethod().ToString()
                });
             }

            Log(li);
        }

        /// <summary>
        /// Occurs when a log item arrived at the logger class.
        /// </summary>
        public event Zenvedex.Logging.OnLogArrivedDelegate OnLogArrived;

        #endregion

        /// <summary>
        /// OnLogArrived fires before the type filter, so subscribers see every item, even types
        /// that are not logged; exceptions thrown by subscribers are swallowed so they cannot stop
        /// the outputs.
        /// </summary>
        private void Log(DefaultLogItem li)
        {
            if (OnLogArrived != null)
            {
                try
                {
                    OnLogArrived(li.Date, li.Source, li.Message, li.Type);
                }
                catch { }
            }

            // Output order matters: the event log and console see the source as given, before
            // LogToXML strips its spaces.
            if (!LogThis(li.Type)) { return; }

            if (LogToOutput(LogOutput.EventViewer)) { LogToEventViewer(li); }
            if (LogToOutput(LogOutput.CommandLine)) { LogToCommandLine(li); }
            if (LogToOutput(LogOutput.Xml))
            {
                // The count is taken once, so each item that was pending at this point is retried
                // a single time; an item that fails again goes back to the end of the list and
                // waits for the next call.
                int count = missedLogs.Count;
                for (int i = 0; i < count; i++)
                {
                    // Guards against the list having shrunk during the loop.
                    if (missedLogs.Count > 0)
                    {
                        var item = missedLogs[0];
                        missedLogs.RemoveAt(0);
                        LogToXML(item);
                    }
                }
                LogToXML(li);
            }
        }

        private void LogToXML(DefaultLogItem dli)
        {
            try
            {
                // Changes the item itself, because the source names both the file and its root
                // element, and an element name cannot contain spaces.
                dli.Source = dli.Source.Replace(" ", "");

                XmlDocument xdoc = new XmlDocument();
                // With no resolver, loading the file fetches no external resources.
                xdoc.XmlResolver = null;
                string xpath = Path.Combine(FileOutputFolder, dli.Source + ".log.xml");

                // A new file holds only an empty root element named after the source; if that name
                // is not a valid XML name, the writer throws into the outer catch.
                if (!File.Exists(xpath))
                {
                    XmlTextWriter xtw = new XmlTextWriter(xpath, System.Text.Encoding.ASCII);
                    xtw.WriteStartElement(dli.Source);
                    xtw.WriteEndElement();
                    xtw.Flush();
                    xtw.Close();
                }
                xdoc.Load(xpath);

                // FirstChild is taken as the root element, which holds for files created above,
                // since they are written without an XML declaration.
                xdoc.FirstChild.AppendChild(dli.SaveToXML(xdoc));

                // Oldest entries are at the front, so they are dropped first until the document's
                // character length fits; with the default 1024 KB the limit is 1,048,576
                // characters.
                while (xdoc.OuterXml.Length > MaxFileSizeKB * 1024)
                {
                    xdoc.FirstChild.RemoveChild(xdoc.FirstChild.FirstChild);
                }

                try
                {
                    xdoc.Save(xpath);
                }
                catch (Exception)
                {
                    // Contains compares references, since DefaultLogItem does not override Equals,
                    // so a replayed item that fails again is not added twice.
                    if (!missedLogs.Contains(dli))
                        missedLogs.Add(dli);

                    // Keeps at most the newest 1000 missed items.
                    while (missedLogs.Count > 1000)
                    {
                        missedLogs.RemoveAt(0);
                    }
                }
            }
            catch (Exception)
            {
                // Falls back to the console only when console output is off, so the line is not
                // printed twice.
                if (!LogToOutput(LogOutput.CommandLine))
                { LogToCommandLine(dli); }
            }
        }

        private void LogToCommandLine(DefaultLogItem li)
        {
            // The date uses DateFormat: day, abbreviated month, two-digit year and 24-hour time,
            // followed by source, message and type, joined by " - ".
            Console.WriteLine(LogToLine(li.Date, li.Source, li.Message, li.Type));

        }

        private void LogToEventViewer(DefaultLogItem li)
        {
            try
            {
                // On the first entry for a source, registers it under the EventLogName log, then
                // sets that log to 65536 KB and to overwrite old entries as needed; registering
                // usually requires administrative rights.
                if (!EventLog.SourceExists(li.Source))
                {
                    EventLog.CreateEventSource(li.Source, EventLogName);
                    EventLog myLog = new EventLog();
                    myLog.Source = li.Source;
                    myLog.Log = EventLogName;
                    myLog.MaximumKilobytes = 65536;
                    myLog.ModifyOverflowPolicy(OverflowAction.OverwriteAsNeeded, 0);
                }
            }
            catch (System.Security.SecurityException)
            {
                LogLoggerError(li.Date, li.Source, li.Message, li.Type, LogOutput.EventViewer);
                return;
            }
            catch (ArgumentNullException)
            {
                LogLoggerError(li.Date, li.Source, li.Message, li.Type, LogOutput.EventViewer);
                return;
            }
            catch (ArgumentException)
            {
                LogLoggerError(li.Date, li.Source, li.Message, li.Type, LogOutput.EventViewer);
                return;
            }
            catch (InvalidOperationException)
            {
                LogLoggerError(li.Date, li.Source, li.Message, li.Type, LogOutput.EventViewer);
                return;
            }

            try
            {
                // Write failures, such as a message longer than the event log allows, are passed
                // to LogLoggerError in the same way.
                EventLog.WriteEntry(li.Source, li.Message, GetEventLogType(li.Type));
            }
            catch (ArgumentException)
            {
                LogLoggerError(li.Date, li.Source, li.Message, li.Type, LogOutput.EventViewer);
            }
            catch (InvalidOperationException)
            {
                LogLoggerError(li.Date, li.Source, li.Message, li.Type, LogOutput.EventViewer);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                LogLoggerError(li.Date, li.Source, li.Message, li.Type, LogOutput.EventViewer);
            }
        }

        /// <summary>
        /// Debug and any type not listed map to Information.
        /// </summary>
        private EventLogEntryType GetEventLogType(LogType type)
        {
            switch (type)
            {
                case LogType.Debug:
                    return EventLogEntryType.Information;
                case LogType.Error:
                    return EventLogEntryType.Error;
                case LogType.Warning:
                    return EventLogEntryType.Warning;
                default:
                    return EventLogEntryType.Information;
            }
        }

        private string LogToLine(DateTime now, string source, string msg, LogType type)
        {
            return now.ToString(DateFormat) + " - " + source + " - " + msg + " - " + type.ToString();
        }

        private void LogLoggerError(DateTime now, string source, string msg, LogType type, LogOutput outputThatFailed)
        {
        }
        #region statics

        /// <summary>
        /// Defines whether we should log this level of logging or not.
        /// </summary>
        internal static bool LogThis(LogType type)
        {
            // True when the type's bit is set in the stored flags, so a type value with several
            // bits passes if any one of them is set.
            return (LogTypeFlags & (uint)type) != 0;
        }

        /// <summary>
        /// Stability call for checking output
        /// </summary>
        internal static bool LogToOutput(LogOutput output)
        {
            return (LogOutputFlags & (uint)output) != 0;
        }

        /// <summary>
        /// Sets or clears one bit in LogTypeFlags, and clears it only when it is currently set,
        /// which avoids a needless config write.
        /// </summary>
        internal static void SetLogThis(LogType type, bool b)
        {
            var flags = LogTypeFlags;
            if (b)
            {
                LogTypeFlags = flags | (uint)type;
            }
            else
            {
                if (LogThis(type))
                {
                    // XOR with all ones gives the complement of the type's bits; for example,
                    // flags 12 and type 4 give 12 & ~4 = 8.
                    uint allOnes = 0xffffffff;
                    LogTypeFlags = flags & (allOnes ^ (uint)type);
                }
            }
        }

        /// <summary>
        /// Same set or clear logic as SetLogThis, applied to LogOutputFlags.
        /// </summary>
        internal static void SetLogToOutput(DefaultLogger.LogOutput output, bool b)
        {
            var flags = LogOutputFlags;
            if (b)
            {
                LogOutputFlags = flags | (uint)output;
            }
            else
            {
                if (LogToOutput(output))
                {
                    uint allOnes = 0xffffffff;
                    LogOutputFlags = flags & (allOnes ^ (uint)output);
                }
            }
        }


        /// <summary>
        /// Defines the log types that are logged. Uses the LogType enum.
        /// </summary>
        internal static uint LogTypeFlags
        {
            // Reads the config on each access; a missing or unparsable value becomes 12 and is
            // saved, so later reads find it.
            get 
            {
                string st = staticConfig.GetSystemSetting("Logger", "LogTypeFlags", null);
                uint i;

                if (!uint.TryParse(st, out i))
                { 
                    i = 12;
                    staticConfig.SetSystemSetting("Logger", "LogTypeFlags", i.ToString(), null); 
                }
                return i; 
            }
            set 
            {
                // Writes only when the value changes; the comparison reads the getter, which may
                // first store the default.
                if (LogTypeFlags != value)
                {
                    staticConfig.SetSystemSetting("Logger", "LogTypeFlags", value.ToString(), null);
                }
            }
        }

        /// <summary>
        /// Defines the outputs that are used in the logging. Uses LogOutput
        /// </summary>
        internal static uint LogOutputFlags
        {
            get
            {
                string st = staticConfig.GetSystemSetting("Logger", "LogOutputFlags", null);
                uint i;

                if (!uint.TryParse(st, out i))
                {
                    // Default is XML output alone, value 4.
                    i = (uint)(LogOutput.Xml);
                    staticConfig.SetSystemSetting("Logger", "LogOutputFlags", i.ToString(), null);
                }
                return i;
            }
            set
            {
                if (LogOutputFlags != value)
                {
                    staticConfig.SetSystemSetting("Logger", "LogOutputFlags", value.ToString(), null);
                }
            }
        }

        /// <summary>
        /// Stored frame count; default 10, saved back when missing.
        /// </summary>
        internal static uint StackTraceLength
        {
            get
            {
                string st = staticConfig.GetSystemSetting("Logger", "StackTraceLength", null);
                uint i;

                if (!uint.TryParse(st, out i))
                {
                    i = 10;
                    staticConfig.SetSystemSetting("Logger", "StackTraceLength", i.ToString(), null);
                }
                return i;
            }
            set
            {
                if (StackTraceLength != value)
                {
                    staticConfig.SetSystemSetting("Logger", "StackTraceLength", value.ToString(), null);
                }
            }

        }

        /// <summary>
        /// Defines the location of the log-files, when the log level is set to file
        /// </summary>
        internal static string FileOutputFolder
        {
            // With no setting, uses a Zenvedex\LogFiles folder under the common application data
            // folder; the folder is created on any read where it is missing.
            get
            {
                string st = staticConfig.GetSystemSetting("Logger", "FileOutputFolder", null);
                if (st == null || st.Equals(""))
                {
                    st = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        "Zenvedex" + "\\LogFiles");
                }

                if (!Directory.Exists(st))
                {
                    Directory.CreateDirectory(st);
                }
                
                return st;
            }
            set
            {
                // Null or empty values are ignored, so the stored folder cannot be reset to the
                // default through this setter.
                if (value == null || value.Equals(""))
                {
                    return;
                }
                staticConfig.SetSystemSetting("Logger", "FileOutputFolder", value, null);
            }
        }


        /// <summary>
        /// Unlike the other getters, the default of 1024 is not saved back to the config; the
        /// setter ignores values below 1.
        /// </summary>
        internal static int MaxFileSizeKB
        {
            get
            {
                string st = staticConfig.GetSystemSetting("Logger", "MaxFileSizeKB", null);
                int res;
                if (!int.TryParse(st, out res)) { res = 1024; }
                return res;
            }
            set
            {
                if (value < 1) { return; }
                staticConfig.SetSystemSetting("Logger", "MaxFileSizeKB", value.ToString(), null);
            }
        }

        /// <summary>
        /// A missing setting means true; any stored value other than "0" also counts as true.
        /// </summary>
        public static bool PrintStackTrace
        {
            get 
            {
                string st = staticConfig.GetSystemSetting("Logger", "PrintStackTrace", null);
                if (st == null) { return true; } else { return (!st.Equals("0")); }
            }
            set 
            {
                if (value) { staticConfig.SetSystemSetting("Logger", "PrintStackTrace", "1", null); }
                else { staticConfig.SetSystemSetting("Logger", "PrintStackTrace", "0", null); }
            }
        }

        const string DateFormat = "ddMMMyy HH:mm:ss";
        const string EventLogName = "Zenvedex";
        #endregion

        #region statics-clones
        static DefaultLogger instance = null;
        /// <summary>
        /// Created when the type is initialized and shared by all the static settings.
        /// </summary>
        static IConfigWrapper staticConfig = Zenvedex.Config.ConfigWrapperFactory.CreateConfigWrapper();
        #endregion

        #region Nested Types

        public class DefaultStackTraceItem : IStackTraceItem
        {
            public string FileName
            {
                get;
                set;
            }

            public string MethodName
            {
                get;
                set;
            }

            public int LineNumber
            {
                get;
                set;
            }

            /// <summary>
            /// Produces a StackItem element holding the file name, method and line number as
            /// attributes.
            /// </summary>
            internal XmlNode SaveToXML(XmlDocument doc)
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, "StackItem", doc.NamespaceURI);

                XmlAttribute curAttr = doc.CreateAttribute("Filename"); curAttr.Value = FileName; node.Attributes.Append(curAttr);
                XmlAttribute curAttr2= doc.CreateAttribute("MethodName"); curAttr2.Value = MethodName; node.Attributes.Append(curAttr2);
                XmlAttribute curAttr3 = doc.CreateAttribute("LineNumber"); curAttr3.Value = LineNumber.ToString(); node.Attributes.Append(curAttr3);

                return node;
            }
        }

        public class DefaultLogItem: ILogItem
        {

            public DefaultLogItem(DateTime d, string src, string msg, LogType lt)
            {
                dt = d; source = src; message = msg; type = lt;
                StackTrace = new List<IStackTraceItem>();
            }

            public DateTime Date
            {
                get
                {
                    return dt;
                }
                set
                {
                    dt = value;
                }
            }

            public string Source
            {
                get
                {
                    return source;
                }
                set
                {
                    source = value;
                }
            }

            public string Message
            {
                get
                {
                    return message;
                }
                set
                {
                    message = value;
                }
            }
            public LogType Type
            {
                get
                {
                    return type;
                }
                set
                {
                    type = value;
                }
            }

            /// <summary>
            /// Produces a LogItem element with date, type and message attributes; the source is not
            /// stored per item because the file and root element already carry it.
            /// </summary>
            public XmlNode SaveToXML(XmlDocument doc)
            {
                XmlNode node = doc.CreateNode(XmlNodeType.Element, "LogItem", doc.NamespaceURI);

                XmlAttribute curAttr = doc.CreateAttribute("DateTime");
                XmlAttribute curAttr2 = doc.CreateAttribute("LogType");
                XmlAttribute curAttr3 = doc.CreateAttribute("Message");

                curAttr.Value = this.Date.ToString(DateFormat);
                curAttr2.Value = Type.ToString();
                curAttr3.Value = Message;

                node.Attributes.Append(curAttr);
                node.Attributes.Append(curAttr2);
                node.Attributes.Append(curAttr3);

                if (DefaultLogger.PrintStackTrace)
                {
                    XmlNode stNode = doc.CreateNode(XmlNodeType.Element, "StackTrace", doc.NamespaceURI);
                    // Each entry is cast to DefaultStackTraceItem, so any other IStackTraceItem in
                    // the list would throw InvalidCastException here.
                    foreach (DefaultStackTraceItem stackTraceItem in this.StackTrace)
                    {
                        stNode.AppendChild(stackTraceItem.SaveToXML(doc));
                    }
                    node.AppendChild(stNode);
                }

                return node;
            }

            public List<IStackTraceItem> StackTrace
            {
                get;
                set;
            }

            private DateTime dt;
            private string source;
            private string message;
            private LogType type;         
        }

        /// <summary>
        /// Bit values that combine in LogOutputFlags; for example, 5 selects both CommandLine and
        /// Xml.
        /// </summary>
        internal enum LogOutput : uint
        {
            CommandLine = 0x01,
            Xml = 0x04,
            EventViewer = 0x08,
        }
        #endregion
    }

}
