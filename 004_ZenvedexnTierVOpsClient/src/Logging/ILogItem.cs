/*
 * Declares one log entry: its date, source, message, type and stack trace, plus writing itself as
 * an XML node of a given document.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Zenvedex.nTier.VOps.Client.Logging
{
    public interface ILogItem
    {
        DateTime Date { get; set; }
        string Source { get; set; }
        string Message { get; set; }
        LogType Type { get; set; }

        XmlNode SaveToXML(XmlDocument parent);
        List<IStackTraceItem> StackTrace { get; set; }
    }
}
