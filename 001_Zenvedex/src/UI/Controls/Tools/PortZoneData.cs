/*
 * Fills a sorted list that maps position names to tank zones for a search pattern. The tanker
 * implementation picks a stored procedure from the wildcard table. It runs the procedure on the
 * given connection or the shared logon one, after applying the security context and under an
 * application-roles scope. Position rows are filtered by a leading underscore and a trailing '='
 * rule. If the position procedure returns nothing, a zone procedure runs on the same open
 * connection instead. Cleanup closes the reader, and the connection only when it came from Logon.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Zenvedex.Data;
using Zenvedex.Database.Logon;
using Zenvedex.Database.Tools;
using static Zenvedex.UI.Controls.Initial.PortZone;

namespace Zenvedex.UI.Controls.Tools {

	abstract class PortZoneData {
        /// <summary>
        /// The list is cleared and then refilled. A null externalConnection means the shared logon
        /// connection is used.
        /// </summary>
        public abstract void GetPositionAndZone(string searchPattern, SortedList positionAndZoneList, WildCardTable wildCardTable, SqlConnection externalConnection);
    }

    class TankerPortZoneData : PortZoneData {
        public override void GetPositionAndZone(string searchPattern, SortedList positionAndZoneList, WildCardTable wildCardTable, SqlConnection externalConnection) {

            // Select both position and tank zone.
            SqlConnection cn = null;
            SqlCommand command = new SqlCommand();
            SqlDataReader reader = null;

            if (externalConnection == null)
                cn = Logon.SqlConnection;
            else
                cn = externalConnection;

            try {
                command.Connection = cn;

                // Clearing first keeps results from earlier calls out of this one.
                positionAndZoneList.Clear();

                if (wildCardTable == WildCardTable.VesselPort) {
                    command.CommandText = "execute ssl_TankGetAutoPosVesselPort @pattern";
                    command.Parameters.AddWithValue("@pattern", searchPattern.Trim());
                    command.Connection.Open();
                    SecurityContextManager.SetSecurityContext(command.Connection, Logon.SecurityContext);
                    using (new ApplicationRoles(command.Connection)) {
                        reader = command.ExecuteReader(CommandBehavior.SingleResult);
                    }
                } else {
                    command.CommandText = "execute ssl_TankGetAutoPosition @pattern";
                    command.Parameters.AddWithValue("@pattern", searchPattern.Trim());
                    command.Connection.Open();
                    SecurityContextManager.SetSecurityContext(command.Connection, Logon.SecurityContext);
                    using (new ApplicationRoles(command.Connection)) {
                        reader = command.ExecuteReader(CommandBehavior.SingleResult);
                    }
                }

                String posName;
                String posZone;

                if (reader.HasRows) {
                    while (reader.Read()) {
                        // The vessel-port procedure names its column Name; the position procedure
                        // uses Decode.
                        if (wildCardTable == WildCardTable.VesselPort)
                            posName = reader.GetString(reader.GetOrdinal("Name")).Trim();
                        else
                            posName = reader.GetString(reader.GetOrdinal("Decode")).Trim();

                        // Names starting with '_' are left out of the results.
                        if (posName[0] != '_') {
                            int countEqual = 0;

                            // The '=' count decides whether the prefix filter below applies.
                            for (int i = 0; i < searchPattern.Length; i++)
                                if (searchPattern[i] == '=')
                                    countEqual++;

                            string tempPattern = searchPattern.Replace("=", "");

                            // A row is kept if the pattern has zero or several '=', or a single
                            // '=' that is not at the end. With one trailing '=', only names
                            // starting with the pattern minus '=' are kept, ignoring case. For
                            // example, "ROT=" keeps "Rotterdam" and drops "Antwerp", while "ROT=="
                            // keeps both.
                            if (countEqual != 1 || (countEqual == 1 && !searchPattern.EndsWith("=")) || (searchPattern.EndsWith("=") && posName.StartsWith(tempPattern, StringComparison.OrdinalIgnoreCase))) {
                                // A null TankZone is stored as an empty string, so every kept name
                                // has a non-null value.
                                if (!reader.IsDBNull(reader.GetOrdinal("TankZone"))) {
                                    posZone = reader.GetString(reader.GetOrdinal("TankZone")).Trim();
                                    // SortedList.Add throws on a key already present, so a name
                                    // returned twice by the procedure raises an ArgumentException.
                                    positionAndZoneList.Add(posName, posZone);
                                } else {
                                    positionAndZoneList.Add(posName, string.Empty);
                                }
                            }

                        }
                    }
                } else {
                    // does not contain zone code, close the reader, run another stored proc for a zone code
                    reader.Close();
                    // The earlier reader is closed above so the same connection can run this
                    // command. The security context set earlier still applies, so it is not set
                    // again.
                    command.CommandText = "execute ssl_TankGetAutoZone @patternone";
                    command.Parameters.AddWithValue("@patternone", searchPattern.Trim());
                    using (new ApplicationRoles(command.Connection)) {
                        reader = command.ExecuteReader(CommandBehavior.SingleResult);
                    }

                    if (reader.HasRows) {
                        while (reader.Read()) {
                            // Fallback rows are not filtered by the underscore or '=' rules.
                            posName = reader.GetString(reader.GetOrdinal("Decode")).Trim();
                            if (!reader.IsDBNull(reader.GetOrdinal("TankZone"))) {
                                posZone = reader.GetString(reader.GetOrdinal("TankZone")).Trim();
                                positionAndZoneList.Add(posName, posZone);
                            } else {
                                positionAndZoneList.Add(posName, string.Empty);
                            }
                        }
                    }
                }

            } finally {
                if (reader != null)
                    reader.Close();
                // Only the logon connection is closed; a connection passed in stays under the
                // caller's control.
                if (externalConnection == null)
                    cn.Close();
            }
        }
    }
}
