/*
 * Exposes the Zenvedex.Logging singleton logger through this namespace's ILogger. One private
 * instance forwards Log calls, report creation and static output queries to it, casting LogType
 * and LogOutput across by their numeric values. The constructor subscribes once to the inner
 * logger's OnLogArrived and raises each entry again on this class's own event. DefaultLogItem
 * wraps an inner item and passes every property and the XML save through to it, except StackTrace.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Zenvedex.nTier.VOps.Client.Logging
{
    /// <summary>
    /// The logger of Zenvedex.nTier.VOps.Client. Like its Logon, it hands everything on to
    /// Zenvedex.Logging.DefaultLogger, which writes each entry where its settings say.
    /// </summary>
    public class DefaultLogger : ILogger
    {
        private static readonly DefaultLogger instance = new DefaultLogger();
        /// <summary>
        /// Field initializers run before the constructor body, so this is set when the constructor
        /// subscribes to it.
        /// </summary>
        private readonly Zenvedex.Logging.ILogger logger = Zenvedex.Logging.DefaultLogger.Instance;

        private DefaultLogger()
        {
            logger.OnLogArrived += delegate(DateTime now, string source, string msg, Zenvedex.Logging.LogType type)
            {
                // The local copy stops the call from hitting null if the last handler is removed
                // between the test and the call.
                OnLogArrivedDelegate handler = OnLogArrived;
                // The cast keeps the number, so it relies on both LogType enums using the same
                // values.
                if (handler != null)
                    handler(now, source, msg, (LogType)type);
            };
        }

        internal static DefaultLogger Instance
        {
            get { return instance; }
        }

        public event OnLogArrivedDelegate OnLogArrived;

        public void Log(string source, string msg, LogType type)
        {
            logger.Log(source, msg, (Zenvedex.Logging.LogType)type);
        }

        public void Log(string source, Exception ex, LogType type)
        {
            logger.Log(source, ex, (Zenvedex.Logging.LogType)type);
        }

        /// <summary>A report of every entry, as Zenvedex.Logging.DefaultLogger gives.</summary>
        public ILogReport CreateLogReport()
        {
            DefaultLogReport report = new DefaultLogReport();
            // The bounds span every DateTime, and the last argument is the largest value a uint
            // holds.
            report.RunReport(DateTime.MinValue, DateTime.MaxValue, UInt32.MaxValue);
            return report;
        }

        internal static bool LogToOutput(LogOutput output)
        {
            return Zenvedex.Logging.DefaultLogger.LogToOutput((Zenvedex.Logging.DefaultLogger.LogOutput)output);
        }

        internal static string FileOutputFolder
        {
            get { return Zenvedex.Logging.DefaultLogger.FileOutputFolder; }
        }

        internal enum LogOutput : uint
        {
            /// <summary>
            /// Each member copies the inner enum's value, so the cast in LogToOutput maps them one
            /// to one.
            /// </summary>
            CommandLine = Zenvedex.Logging.DefaultLogger.LogOutput.CommandLine,
            Xml = Zenvedex.Logging.DefaultLogger.LogOutput.Xml,
            EventViewer = Zenvedex.Logging.DefaultLogger.LogOutput.EventViewer,
        }

        /// <summary>An entry of the log: Zenvedex.Logging's, seen through this namespace's ILogItem.</summary>
        public class DefaultLogItem : ILogItem
        {
            private readonly Zenvedex.Logging.DefaultLogger.DefaultLogItem item;

            public DefaultLogItem(DateTime d, string src, string msg, LogType lt)
            {
                item = new Zenvedex.Logging.DefaultLogger.DefaultLogItem(d, src, msg, (Zenvedex.Logging.LogType)lt);
                // StackTrace lives only on this wrapper and is never handed to the inner item.
                StackTrace = new List<IStackTraceItem>();
            }

            public DateTime Date
            {
                get { return item.Date; }
                set { item.Date = value; }
            }

            public string Source
            {
                get { return item.Source; }
                set { item.Source = value; }
            }

            public string Message
            {
                get { return item.Message; }
                set { item.Message = value; }
            }

            public LogType Type
            {
                // Both directions convert by number, as the Log methods do.
                get { return (LogType)item.Type; }
                set { item.Type = (Zenvedex.Logging.LogType)value; }
            }

            public List<IStackTraceItem> StackTrace { get; set; }

            public XmlNode SaveToXML(XmlDocument doc)
            {
                return item.SaveToXML(doc);
            }
        }
    }
}
