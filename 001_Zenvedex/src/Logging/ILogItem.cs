/*
 * Describes one log entry with its time, source, message, LogType and stack frames, and writes it
 * as an XmlNode.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Zenvedex.Logging
{
    public interface ILogItem
    {
        DateTime Date {get; set;}
        string Source {get; set;}
        string Message {get; set;}
        LogType Type {get; set;}

        XmlNode SaveToXML(XmlDocument parent);

        List<IStackTraceItem> StackTrace {get; set;}
    }
}
