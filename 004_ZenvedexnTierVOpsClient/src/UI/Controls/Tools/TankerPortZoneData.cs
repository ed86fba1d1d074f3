/*
 * Fills a sorted list that maps position or port names to tank zones for an auto-complete search
 * pattern. The connection comes from the caller or, when none is given, from Logon, and only a
 * Logon connection is closed afterwards. One of two stored procedures is chosen by the wildcard
 * table and run under the logon security context and an ApplicationRoles scope. Its rows are
 * filtered and added, and if it returns no rows a zone procedure is run on the same command
 * instead.
 */
using ApplicationRoles = Zenvedex.Database.Tools.ApplicationRoles;
using SecurityContextManager = Zenvedex.Database.Tools.SecurityContextManager;
namespace Zenvedex.nTier.VOps.Client.UI.Controls.Tools
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.SqlClient;
  using System.Text;
  using Zenvedex.nTier.VOps.Client.Database.Logon;
  using Zenvedex.nTier.VOps.Client.Database.Tools;
  using static Zenvedex.nTier.VOps.Client.UI.Controls.Initial.PortZone;

  internal class TankerPortZoneData : PortZoneData
  {
    /// <summary>
    /// The list is cleared first, so on return it holds only this search's results, with trimmed
    /// keys and an empty string wherever TankZone is null.
    /// </summary>
    public override void GetPositionAndZone(string searchPattern, SortedList positionAndZoneList, WildCardTable wildCardTable, SqlConnection externalConnection)
    {
      SqlConnection actualConnection;
      SqlCommand cmd = new SqlCommand();
      SqlDataReader dataReader = null;

      if (externalConnection == null)
      {
        actualConnection = Logon.SqlConnection;
      }
      else
      {
        actualConnection = externalConnection;
      }

      try
      {
        cmd.Connection = actualConnection;
        positionAndZoneList.Clear();

        if (wildCardTable == WildCardTable.VesselPort)
        {
          cmd.CommandText = "execute ssl_TankGetAutoPosVesselPort @pattern";
          cmd.Parameters.AddWithValue("@pattern", searchPattern.Trim());
          cmd.Connection.Open();
          // The security context is set right after opening, before any query runs on the
          // connection.
          SecurityContextManager.SetSecurityContext(cmd.Connection, Logon.SecurityContext);

          // Only the reader's creation happens inside the ApplicationRoles scope; its rows are
          // read after the scope has ended.
          using (new ApplicationRoles(cmd.Connection))
          {
            dataReader = cmd.ExecuteReader(CommandBehavior.SingleResult);
          }
        }
        else
        {
          cmd.CommandText = "execute ssl_TankGetAutoPosition @pattern";
          cmd.Parameters.AddWithValue("@pattern", searchPattern.Trim());
          cmd.Connection.Open();
          SecurityContextManager.SetSecurityContext(cmd.Connection, Logon.SecurityContext);

          using (new ApplicationRoles(cmd.Connection))
          {
            dataReader = cmd.ExecuteReader(CommandBehavior.SingleResult);
          }
        }

        if (dataReader.HasRows)
        {
          while (dataReader.Read())
          {
            string key;
            string val;
            // Vessel-port rows are keyed by Name, position rows by Decode.
            if (wildCardTable == WildCardTable.VesselPort)
            {
              key = dataReader.GetString(dataReader.GetOrdinal("Name")).Trim();
            }
            else
            {
              key = dataReader.GetString(dataReader.GetOrdinal("Decode")).Trim();
            }

            // Keys starting with an underscore are left out of the list.
            if (key[0] != '_')
            {
              int numberOfEqualsignInSearchPattern = 0;
              for (int x = 0; x < searchPattern.Length; x++)
              {
                if (searchPattern[x] == '=')
                {
                  numberOfEqualsignInSearchPattern++;
                }
              }

              string tempSearchPattern = searchPattern.Replace("=", "");
              // A row is skipped only when the pattern has exactly one '=' as its last character
              // and the key does not start, ignoring case, with the pattern minus '='; for pattern
              // "ab=", "Abc" is kept and "Xab" is skipped.
              if (!(numberOfEqualsignInSearchPattern != 1 ||
                (
                (numberOfEqualsignInSearchPattern == 1 && !searchPattern.EndsWith("=")) ||
                (searchPattern.EndsWith("=") && key.StartsWith(tempSearchPattern, StringComparison.OrdinalIgnoreCase)
                )
                )))
              {
                continue;
              }

              if (!dataReader.IsDBNull(dataReader.GetOrdinal("TankZone")))
              {
                val = dataReader.GetString(dataReader.GetOrdinal("TankZone")).Trim();
                // SortedList.Add throws on a key already present, so a repeated name in the
                // results ends the call with an exception.
                positionAndZoneList.Add(key, val);
              }
              else
              {
                positionAndZoneList.Add(key, string.Empty);
              }
            }
          }
        }
        else
        {
          // With no rows, the first reader is closed before the same command, still holding
          // @pattern, is reused for the zone procedure; this fallback runs for either table kind.
          dataReader.Close();
          cmd.CommandText = "execute ssl_TankGetAutoZone @patternone";
          cmd.Parameters.AddWithValue("@patternone", searchPattern.Trim());
          using (new ApplicationRoles(cmd.Connection))
          {
            dataReader = cmd.ExecuteReader(CommandBehavior.SingleResult);
          }

          if (dataReader.HasRows)
          {
            while (dataReader.Read())
            {
              string key;
              string val;

              // Fallback rows get no underscore or '=' filtering.
              key = dataReader.GetString(dataReader.GetOrdinal("Decode")).Trim();

              if (!dataReader.IsDBNull(dataReader.GetOrdinal("TankZone")))
              {
                val = dataReader.GetString(dataReader.GetOrdinal("TankZone")).Trim();
                positionAndZoneList.Add(key, val);
              }
              else
              {
                positionAndZoneList.Add(key, string.Empty);
              }
            }
          }
        }
      }
      finally
      {
        if (dataReader != null)
        {
          dataReader.Close();
        }

        // A caller-supplied connection is left for the caller to close.
        if (externalConnection == null)
        {
          actualConnection.Close();
        }
      }
    }
  }
}
