/*
 * Collects log entries for a date range and a set of log types from the persistent output that
 * DefaultLogger is configured for, keeps them in LogItems and can write them to an XML document.
 * Each RunReport call clears the earlier results before filling the list again. Only XML log files
 * are read. For event viewer output an error is logged and the list stays empty, and with no
 * persistent output the list holds one error item explaining this. SaveToXML serializes whatever
 * the last RunReport left in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;

namespace Zenvedex.nTier.VOps.Client.Logging
{
    public class DefaultLogReport : ILogReport
    {
        /// <summary>
        /// LogItems hands out this same list, so callers see it change on the next RunReport.
        /// </summary>
        private List<ILogItem> logItems;

        public DefaultLogReport()
        {
            logItems = new List<ILogItem>();
        }

        /// <summary>
        /// Returns the entries of every file from the from date to the to date whose type is in
        /// typeFlags.
        /// </summary>
        public void RunReport(DateTime from, DateTime to, uint typeFlags)
        {
            logItems.Clear();

            // CommandLine stands here for "no persistent output"; when Xml and EventViewer are
            // both enabled, Xml wins.
            DefaultLogger.LogOutput output = DefaultLogger.LogOutput.CommandLine;
            if (DefaultLogger.LogToOutput(DefaultLogger.LogOutput.Xml))
            {
                output = DefaultLogger.LogOutput.Xml;
            }
            else if (DefaultLogger.LogToOutput(DefaultLogger.LogOutput.EventViewer))
            {
                output = DefaultLogger.LogOutput.EventViewer;
            }

            if(output == DefaultLogger.LogOutput.CommandLine)
            {
                // The error is put into the report itself rather than logged, so the caller finds
                // it in LogItems.
                DefaultLogger.DefaultLogItem errorItem = new DefaultLogger.DefaultLogItem(DateTime.Now, "DefaultLogReporter", "There is no persistant log output defined. No logs to report on", LogType.Error);
                logItems.Add(errorItem);
                return;
            }

            switch (output)
            {
                case DefaultLogger.LogOutput.Xml:
                    // Only files directly in the folder that end in ".log.xml" are read; this call
                    // is outside the per-file try, so an exception it throws leaves RunReport.
                    string[] files = Directory.GetFiles(DefaultLogger.FileOutputFolder, "*.log.xml");
                    foreach(string file in files)
                    {
                        try
                        {
                            XmlDocument doc = new XmlDocument();
                            doc.Load(file);

                            // The root element's name becomes the source identifier of every item
                            // read from that file.
                            string identifier = doc.FirstChild.Name;

                            // Each child of the root is one entry and must carry DateTime, LogType
                            // and Message attributes; a missing attribute throws, which abandons
                            // the rest of that file but keeps the items already added.
                            foreach(XmlNode node in doc.FirstChild.ChildNodes)
                            {
                                string timestamp = node.Attributes["DateTime"].Value;
                                string logTypeString = node.Attributes["LogType"].Value;
                                string message = node.Attributes["Message"].Value;

                                // DateTime.Parse uses the current culture, and a value it can't
                                // parse also ends the file in the catch below.
                                DateTime dateTime = DateTime.Parse(timestamp);
                                LogType logType;
                                switch(logTypeString)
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
                                    // Unrecognized type names count as Error, so they are reported
                                    // whenever Error is requested.
                                    default:
                                        logType = LogType.Error;
                                        break;
                                }

                                // Both ends of the range are inclusive, and typeFlags is a bit
                                // mask: an entry is kept only if its LogType value shares a set
                                // bit with it.
                                if (dateTime < from || dateTime > to || (typeFlags & (uint)logType) == 0)
                                    continue;

                                DefaultLogger.DefaultLogItem item = new DefaultLogger.DefaultLogItem(dateTime, identifier, message, logType);
                                logItems.Add(item);

                            }
                        }
                        catch(Exception ex)
                        {
                            // A failing file is logged and skipped, and the loop moves on to the
                            // next file.
                            LoggerFactory.Instance.CreateLogger().Log("DefaultLogReport", "Could not report on file:" + file, LogType.Error);
                            LoggerFactory.Instance.CreateLogger().Log("DefaultLogReport", ex, LogType.Error);
                        }

                    }
                    break;
                case DefaultLogger.LogOutput.EventViewer:
                    // The problem is only logged, not added to LogItems, so the report for this
                    // output is empty.
                    LoggerFactory.Instance.CreateLogger().Log("DefaultLogReport", "Cannot yet extract logs from event viewer", LogType.Error);
                    break;
            }


        }

        /// <summary>
        /// Each item builds its node inside xmlDoc, since a node created by another XmlDocument
        /// can't be appended to this one; the result has a root element named DefaultLogReport.
        /// </summary>
        public XmlDocument SaveToXML()
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlNode root = xmlDoc.CreateNode(XmlNodeType.Element, "DefaultLogReport", xmlDoc.NamespaceURI);
            xmlDoc.AppendChild(root);
            foreach (ILogItem item in LogItems)
            {
                root.AppendChild(item.SaveToXML(xmlDoc));
            }
            return xmlDoc;
        }
        public List<ILogItem> LogItems { get { return logItems; } }
    }
}
