/*
 * Declares a report that gathers log items in a date range, filtered by LogType flags, and exports
 * them as XML.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Zenvedex.nTier.VOps.Client.Logging
{
    public interface ILogReport
    {
        void RunReport(DateTime from, DateTime to, uint typeFlags);
        XmlDocument SaveToXML();

        List<ILogItem> LogItems { get; }

    }
}
