/*
 * Declares one abstract lookup that subclasses implement for a search pattern. It returns void, so
 * results can reach the caller only through its arguments, such as the SortedList, or through side
 * effects.
 */
using System;
using System.Data.SqlClient;
using System.Collections;


namespace Zenvedex.nTier.VOps.Client.UI.Controls.Tools
{
  abstract class PortZoneData
  {
    public abstract void GetPositionAndZone ( String searchPattern,
                                              SortedList positionAndZoneList,
                                              Initial.PortZone.WildCardTable wildCardTable,
                                              SqlConnection externalConnection );
  }
}
