/*
 * Builds a report of log entries by reading back what the default logger persisted. RunReport
 * picks a persistent output from DefaultLogger's settings. It then loads the matching entries into
 * an internal list, filtered by time range and a type bitmask. LogItems and SaveToXML only read
 * that list, so RunReport must run first.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

#endregion

namespace Zenvedex.Logging
{
    public class DefaultLogReport : ILogReport
    {
        /// <summary>
        /// Cleared at the start of RunReport, so it holds only the latest run's results; LogItems
        /// hands out this same list rather than a copy.
        /// </summary>
        private List<ILogItem> logItems;

        public DefaultLogReport()
        {
            logItems = new List<ILogItem>();
        }

        #region ILogReport Members

        /// <summary>
        /// Returns the entries of every file from the from date to the to date whose type is in
        /// typeFlags.
        /// </summary>
        public void RunReport(DateTime from, DateTime to, uint typeFlags)
        {
            logItems.Clear();

            // Xml wins over EventViewer when both are enabled; CommandLine remains only when
            // neither persistent output is on.
            DefaultLogger.LogOutput output = DefaultLogger.LogOutput.CommandLine;
            if (DefaultLogger.LogToOutput(DefaultLogger.LogOutput.Xml))
            {
                output = DefaultLogger.LogOutput.Xml;
            }
            else if (DefaultLogger.LogToOutput(DefaultLogger.LogOutput.EventViewer))
            {
                output = DefaultLogger.LogOutput.EventViewer;
            }

            // Console output leaves nothing to read back, so the report becomes a single Error
            // item explaining that, and no files are read.
            if (output == DefaultLogger.LogOutput.CommandLine)
            {
                DefaultLogger.DefaultLogItem t = new DefaultLogger.DefaultLogItem(DateTime.Now, "DefaultLogReporter", "There is no persistant log output defined. No logs to report on", LogType.Error);
                logItems.Add(t);
                return;
            }

            switch (output)
            {
                case DefaultLogger.LogOutput.Xml:
                    {
                        // Every file ending in .log.xml in the logger's output folder is read; a
                        // failure in one file is logged by the catch below and the loop moves on
                        // to the next file.
                        string[] files = Directory.GetFiles(DefaultLogger.FileOutputFolder, "*.log.xml");
                        foreach (string file in files)
                        {
                            try
                            {
                                XmlDocument doc = new XmlDocument();
                                // With no resolver, loading does not fetch DTDs or other external
                                // resources the file refers to.
                                doc.XmlResolver = null;
                                doc.Load(file);

                                // The root element's name becomes the source of every entry read
                                // from that file.
                                string source = doc.FirstChild.Name;

                                foreach (XmlNode node in doc.FirstChild.ChildNodes)
                                {
                                    string datetimeStr = node.Attributes["DateTime"].Value;
                                    string logTypeStr = node.Attributes["LogType"].Value;
                                    string message = node.Attributes["Message"].Value;

                                    DateTime datetime = DateTime.Parse(datetimeStr);

                                    LogType logType;
                                    // Any type name other than these three is reported as Error,
                                    // so such entries pass the filter whenever the Error bit is
                                    // set.
                                    switch (logTypeStr)
                                    {
                                        case "Debug":
                                            logType = LogType.Debug;
                                            break;
                                        case "Error":
                                            logType = LogType.Error;
                                            break;
                                        case "Warning":
                                            logType = LogType.Warning;
                                            break;
                                        default:
                                            logType = LogType.Error;
                                            break;
                                    }

                                    // Both ends of the time range are inclusive; typeFlags is a
                                    // bitmask tested against the type's value, so an entry is kept
                                    // only if its bit is set, and flags of 0 keep nothing.
                                    if (datetime < from || datetime > to || (typeFlags & (uint)logType) == 0)
                                    {
                                        continue;
                                    }

                                    DefaultLogger.DefaultLogItem logItem = new DefaultLogger.DefaultLogItem(datetime, source, message, logType);
                                    logItems.Add(logItem);
                                }
                            }
                            catch (Exception ex)
                            {
                                // A missing attribute or an unparsable date aborts the rest of
                                // this file, but entries already added from it stay in the list.
                                LoggerFactory.Instance.CreateLogger().Log("DefaultLogReport", "Could not report on file:" + file, LogType.Error);
                                LoggerFactory.Instance.CreateLogger().Log("DefaultLogReport", ex, LogType.Error);
                            }
                        }
                        break;
                    }
                case DefaultLogger.LogOutput.EventViewer:
                    // This branch only logs an error and leaves the report empty.
                    LoggerFactory.Instance.CreateLogger().Log("DefaultLogReport", "Cannot yet extract logs from event viewer", LogType.Error);
                    break;
            }
        }

        public List<ILogItem> LogItems
        {
            get { return logItems; }
        }

        public XmlDocument SaveToXML()
        {
            XmlDocument doc = new XmlDocument();
            // Each item builds its node with this same document, because a node can only be
            // appended to the document that created it.
            XmlNode root = doc.CreateNode(XmlNodeType.Element, "DefaultLogReport", doc.NamespaceURI);
            doc.AppendChild(root);

            foreach (ILogItem logItem in LogItems)
            {
                root.AppendChild(logItem.SaveToXML(doc));
            }

            return doc;
        }

        #endregion
    }
}
