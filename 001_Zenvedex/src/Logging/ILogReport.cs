/*
 * Collects log items between two dates, filtered by type flags, and exports them as XML.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Zenvedex.Logging
{
    public interface ILogReport
    {
        void RunReport(DateTime from, DateTime to, uint typeFlags);

        XmlDocument SaveToXML();

        List<ILogItem> LogItems {get;}
    }
}
