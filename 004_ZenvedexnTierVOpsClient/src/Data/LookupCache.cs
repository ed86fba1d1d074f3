/*
 * Keeps one lazily created instance holding lookup reference definitions: the table, code and
 * decode columns, clause and order columns of each id. It holds them in two places. One is the
 * DataSet table lookUpRef, filled at construction with the ids that DialogLookUpManifest records
 * for CallingAssembly. The other is an OrderedDictionary of built Lookup objects keyed by the id
 * as a string. GetLookUpInfo tries the dictionary, then the table, and the first overload then
 * reads the LookupRef row from the database. The Refresh overloads read the database whenever
 * prefill is true. When the instance is finalized after such a read, the newly read ids are
 * inserted into DialogLookUpManifest for the calling assembly, so a later construction preloads
 * them.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using Zenvedex.Data.Resources;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using Zenvedex.Database.Tools;
using Zenvedex.Database.Logon;

namespace Zenvedex.nTier.VOps.Client.Data
{
    /// <summary>
    /// Zenvedex.Data.LookUpCache, for this namespace's Lookup: that one makes Zenvedex.Data.Lookup,
    /// which this namespace's Lookup and ComboBox cannot take. The overloads they call, on
    /// Zenvedex.Data.Resources.lookUpInfoSet and SQL roles.
    /// </summary>
    public class LookUpCache
    {
        /// <summary>
        /// The one instance that the static methods create on first call and then share. Its
        /// dictionary and DataSet are the cache.
        /// </summary>
        private static LookUpCache self;
        /// <summary>
        /// Holds built Lookup objects keyed by the id as a string; for example, id 42 is stored
        /// under "42".
        /// </summary>
        private OrderedDictionary lookupdictionary;
        /// <summary>
        /// Holds the lookUpRef table: rows preloaded for the calling assembly, plus rows added one
        /// by one by ReadLookUpRefInfo.
        /// </summary>
        private DataSet lookupset;
        /// <summary>
        /// Set once ReadLookUpRefInfo finds a row. The finalizer writes to the database only when
        /// it is set.
        /// </summary>
        private bool dataRead;
        /// <summary>
        /// Static, so it is shared by all instances. When it is null the constructor preloads
        /// nothing and the finalizer writes nothing.
        /// </summary>
        private static Assembly callingassembly;

        private SqlConnection sql_conn;
        /// <summary>
        /// Falls back to Logon.SqlConnection when no connection was assigned. Each method here
        /// opens whatever this returns and closes it in a finally.
        /// </summary>
        public SqlConnection SQL_conn
        {
            get
            {
                if (sql_conn != null)
                    return sql_conn;
                else
                    return Logon.SqlConnection;
            }
            set
            {
                sql_conn = value;
            }
        }

        /// <summary>
        /// Reads one LookupRef row by id, builds a Lookup from it and stores it in both the DataSet
        /// and the dictionary, replacing earlier entries for that id. Returns null when no row
        /// exists. The connection runs with the logon security context and application roles while
        /// it is open.
        /// </summary>
        private Lookup ReadLookUpRefInfo(int id)
        {
            SqlConnection conn = SQL_conn;
            try
            {
                conn.Open();
                SecurityContextManager.SetSecurityContext(conn, Logon.SecurityContext);
                using (ApplicationRoles applicationRoles = new ApplicationRoles(conn))
                {
                    // The id is passed as a parameter, not concatenated into the SQL text.
                    SqlCommand comm = new SqlCommand("SELECT ColumnName, DecodeColumnName, TableName, Clause, OrderByCol FROM LookupRef WHERE ID = @id", conn);
                    comm.Parameters.AddWithValue("@id", id);
                    SqlDataReader dr = comm.ExecuteReader();
                    if (dr.HasRows)
                    {
                        dataRead = true;
                        // Only the first row is read; any further rows for the id are ignored.
                        dr.Read();
                        Lookup retVal = new Lookup();
                        if (!dr.IsDBNull(dr.GetOrdinal("TableName")))
                        {
                            retVal.TableName = dr.GetString(dr.GetOrdinal("TableName")).Trim();
                        }
                        if (!dr.IsDBNull(dr.GetOrdinal("ColumnName")))
                        {
                            retVal.CodeColumnName = dr.GetString(dr.GetOrdinal("ColumnName")).Trim();
                        }
                        if (!dr.IsDBNull(dr.GetOrdinal("DeCodeColumnName")))
                        {
                            // A null decode column falls back to the code column, so both names
                            // refer to the same column.
                            retVal.DeCodeColumnName = dr.GetString(dr.GetOrdinal("DecodeColumnName")).Trim();
                        }
                        else
                        {
                            retVal.DeCodeColumnName = retVal.CodeColumnName;
                        }
                        if (!dr.IsDBNull(dr.GetOrdinal("Clause")))
                        {
                            retVal.Clause = dr.GetString(dr.GetOrdinal("Clause")).Trim();
                        }
                        if (!dr.IsDBNull(dr.GetOrdinal("OrderByCol")))
                        {
                            retVal.OrderByCols = dr.GetString(dr.GetOrdinal("OrderByCol")).Trim();
                        }

                        DataRow newrow = lookupset.Tables["lookUpRef"].NewRow();
                        newrow["id"] = id;
                        newrow["tableName"] = retVal.TableName;
                        newrow["columnName"] = retVal.CodeColumnName;
                        newrow["deCodeColumnName"] = retVal.DeCodeColumnName;
                        newrow["clause"] = retVal.Clause;
                        // An empty order string is stored as DBNull, which GetLookUpInfo treats as
                        // having no order columns.
                        newrow["orderBy"] = (!string.IsNullOrEmpty(retVal.OrderByCols)) ? (object)retVal.OrderByCols : DBNull.Value; 
                        // The id is the table's key, so a row already held for it, preloaded or read
                        // before, is replaced.
                        DataRow cachedRow = lookupset.Tables["lookUpRef"].Rows.Find(id);
                        if (cachedRow != null)
                        {
                            lookupset.Tables["lookUpRef"].Rows.Remove(cachedRow);
                        }
                        lookupset.Tables["lookUpRef"].Rows.Add(newrow);
                        // OrderedDictionary.Add throws on a duplicate key, so any existing entry
                        // for the id is removed first.
                        if (lookupdictionary.Contains(id.ToString()))
                        {
                            lookupdictionary.Remove(id.ToString());
                        }
                        lookupdictionary.Add(id.ToString(), retVal);

                        return retVal;
                    }
                    else
                    {
                        // With no row for the id nothing is cached or flagged, and the caller gets
                        // null.
                        return null;
                    }
                }
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Starts with an untyped DataSet and replaces it with the typed lookUpInfoSet when that
        /// can be created. The two catches keep the untyped set when a file or schema for the typed
        /// set cannot be loaded.
        /// </summary>
        public LookUpCache()
        {
            lookupdictionary = new OrderedDictionary();
            lookupset = new DataSet();
            try
            {
                lookupset = new lookUpInfoSet();
            }
            catch (System.IO.FileNotFoundException) { }
            catch (System.Xml.Schema.XmlSchemaException) { }
            // Preloading happens only when CallingAssembly is set before the instance is made.
            if (callingassembly != null)
            {
                SqlConnection conn = SQL_conn;
                try
                {
                    conn.Open();
                    SecurityContextManager.SetSecurityContext(conn, Logon.SecurityContext);
                    using (ApplicationRoles applicationRoles = new ApplicationRoles(conn))
                    {
                        SqlCommand readAssignedLkups = new SqlCommand(
                            "SELECT LookUpRef.ID, LookUpRef.TableName, LookUpRef.ColumnName, LookUpRef.DeCodeColumnName, LookUpRef.Clause ,LookupRef.OrderByCol " +
                            "FROM LookUpRef JOIN DialogLookUpManifest " +
                            "ON DialogLookUpManifest.LookUpID = LookUpRef.ID " +
                            "WHERE DialogLookUpManifest.NameSpace = @AssmName", conn);

                        // The assembly's simple name is the NameSpace value looked up in
                        // DialogLookUpManifest.
                        readAssignedLkups.Parameters.AddWithValue("AssmName", callingassembly.GetName().Name);
                        SqlDataAdapter da = new SqlDataAdapter(readAssignedLkups);
                        // These mappings pair the query's column names with the lower-case column
                        // names that the rest of this class reads.
                        da.TableMappings.Add("LookUpRef", "lookUpRef");
                        da.TableMappings[0].ColumnMappings.Add("ID", "id");
                        da.TableMappings[0].ColumnMappings.Add("TableName", "tableName");
                        da.TableMappings[0].ColumnMappings.Add("ColumnName", "columnName");
                        da.TableMappings[0].ColumnMappings.Add("DeCodeColumnName", "deCodeColumnName");
                        da.TableMappings[0].ColumnMappings.Add("Clause", "clause");
                        da.TableMappings[0].ColumnMappings.Add("OrderByCol", "orderBy");
                        // AddWithKey adds any missing columns together with key information to the
                        // target table.
                        da.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                        // Fill accepts the loaded rows, so they are not in Added state and the
                        // finalizer's insert does not send them again.
                        da.Fill(lookupset.Tables["lookUpRef"]);
                    }
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Runs on the finalizer thread when the instance is collected, and only if a row was read
        /// from the database during its life. Rows added by ReadLookUpRefInfo are in Added state
        /// and are passed to the insert command.
        /// </summary>
        ~LookUpCache()
        {
            if (dataRead && callingassembly != null && lookupset != null && lookupset.Tables["lookUpRef"].Rows.Count > 0)
            {
                SqlConnection conn = SQL_conn;
                try
                {
                    try
                    {
                        conn.Open();
                        SecurityContextManager.SetSecurityContext(conn, Logon.SecurityContext);
                        using (ApplicationRoles applicationRoles = new ApplicationRoles(conn))
                        {
                            // The IF NOT EXISTS guard skips ids already recorded for the assembly,
                            // so repeated runs add no duplicate manifest rows.
                            SqlCommand insertAssignedLkups = new SqlCommand(
                                "IF NOT EXISTS (SELECT LookUpID FROM DialogLookUpManifest " +
                                "WHERE NameSpace = @AssmName   " +
                                "AND LookUpID = @LookUpID) " +
                                "INSERT INTO DialogLookUpManifest (NameSpace, LookUpID) " +
                                "VALUES (@AssmName, @LookUpIDInsert)", conn);

                            insertAssignedLkups.Parameters.AddWithValue("AssmName", callingassembly.GetName().Name);
                            // Both id parameters take their value from the ID source column of the
                            // row being inserted; the SQL names the id twice, so it needs two
                            // parameters.
                            insertAssignedLkups.Parameters.Add("@LookUpID", SqlDbType.Int, 10, "ID");
                            insertAssignedLkups.Parameters.Add("@LookUpIDInsert", SqlDbType.Int, 10, "ID");

                            SqlDataAdapter da = new SqlDataAdapter();
                            da.TableMappings.Add("LookUpRef", "lookUpRef");
                            da.TableMappings[0].ColumnMappings.Add("ID", "id");
                            da.TableMappings[0].ColumnMappings.Add("TableName", "tableName");
                            da.TableMappings[0].ColumnMappings.Add("ColumnName", "columnName");
                            da.TableMappings[0].ColumnMappings.Add("DeCodeColumnName", "deCodeColumnName");
                            da.TableMappings[0].ColumnMappings.Add("Clause", "clause");
                            da.TableMappings[0].ColumnMappings.Add("OrderByCol", "orderBy");
                            da.InsertCommand = insertAssignedLkups;
                            try
                            {
                                // Update runs the insert command once for each row in Added state.
                                da.Update(lookupset.Tables["lookUpRef"]);
                            }
                            catch (InvalidOperationException ioexc)
                            {
                                // An InvalidOperationException with exactly this message is
                                // ignored; any other shows a message box.
                                if (ioexc.Message != "Handle is not initialized.")
                                {
                                    MessageBox.Show("Zenvedex.Data.Lookup - LookupCache Error");
                                }
                            }
                        }
                    }
                    catch (InvalidOperationException ioexc)
                    {
                        if (ioexc.Message != "Handle is not initialized.")
                        {
                            MessageBox.Show("Zenvedex.Data.Lookup - LookupCache Error");
                        }
                    }
                    catch (Exception)
                    {
                        // nothing can be reported from the finalizer thread; the ids stay unrecorded.
                    }
                }
                finally
                {
                    // Closes the connection whether the write succeeded, failed or was skipped by
                    // an exception.
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Has its full effect only if set before the first static Get call. The finalizer reads it
        /// at finalization time, so a later change affects which assembly name the write-back uses.
        /// </summary>
        public static Assembly CallingAssembly
        {
            get { return callingassembly; }
            set { callingassembly = value; }
        }

        /// <summary>
        /// Gets Lookup information from data store.
        /// </summary>

        public static Lookup GetLookUpInfoRefresh(int id, bool emptyAllowed, string param1, string param2, string param3, string controlname, bool prefill)
        {
            // Creates the shared instance on first use, which runs the preload if CallingAssembly
            // is set.
            if (self == null)
            {
                self = new LookUpCache();
            }
            Lookup retVal;
            // With prefill, the definition is read from the database on every call, replacing what
            // is cached. Without it, an empty Lookup is used and no database row is needed.
            if (prefill)
            {
                retVal = self.ReadLookUpRefInfo(id);
            }
            else
            {
                retVal = new Lookup();
            }
            if (retVal != null)
            {
                // Populates the code/decode list when it is empty or when any parameter differs
                // from those it was built for. For example, a Lookup built with param1 "A" is
                // rebuilt when "B" is asked for.
                if (retVal.CodeDecodeList == null || retVal.CodeDecodeList.Count == 0 ||
                    retVal.Parameter1 != param1 || retVal.Parameter2 != param2 || retVal.Parameter3 != param3)
                {
                    retVal.EmptyAllowed = emptyAllowed;
                    retVal.Parameter1 = param1;
                    retVal.Parameter2 = param2;
                    retVal.Parameter3 = param3;
                    retVal.ControlName = controlname;
                    // The prefill flag is passed on to PopulateCodeDecodeList.
                    retVal.PopulateCodeDecodeList(prefill);
                }
                return retVal;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Works like the overload above, except that the list is populated from the like text
        /// instead of the prefill flag.
        /// </summary>
        public static Lookup GetLookUpInfoRefresh(int id, bool emptyAllowed, string param1, string param2, string param3, string controlname, string like, bool prefill)
        {
            if (self == null)
            {
                self = new LookUpCache();
            }
            Lookup retVal;
            if (prefill)
            {
                retVal = self.ReadLookUpRefInfo(id);
            }
            else
            {
                retVal = new Lookup();
            }
            if (retVal != null)
            {
                if (retVal.CodeDecodeList == null || retVal.CodeDecodeList.Count == 0 ||
                    retVal.Parameter1 != param1 || retVal.Parameter2 != param2 || retVal.Parameter3 != param3)
                {
                    retVal.EmptyAllowed = emptyAllowed;
                    retVal.Parameter1 = param1;
                    retVal.Parameter2 = param2;
                    retVal.Parameter3 = param3;
                    retVal.ControlName = controlname;
                    retVal.PopulateCodeDecodeList(like);
                }
                return retVal;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Looks for the definition in the dictionary, then in the lookUpRef table, then in the
        /// database. A definition found in the table is added to the dictionary, so later calls for
        /// that id take the first path.
        /// </summary>
        public static Lookup GetLookUpInfo(int id, bool emptyAllowed, string param1, string param2, string param3, string controlname)
        {
            if (self == null)
            {
                self = new LookUpCache();
            }
            Lookup retVal;
            if (self.lookupdictionary.Contains(id.ToString()))
            {
                retVal = self.lookupdictionary[(id.ToString())] as Lookup;
                // Callers get the result of Clone(true), not the dictionary entry itself.
                retVal = (Lookup)retVal.Clone(true);
            }
            else
            {
                StringBuilder filter = new StringBuilder("id = ");
                filter.Append(id.ToString());
                // The filter for id 42 reads "id = 42" and covers current rows only, so deleted
                // rows are not matched.
                DataView tables = new DataView(self.lookupset.Tables["lookUpRef"], filter.ToString(), string.Empty, DataViewRowState.CurrentRows);
                System.Collections.IEnumerator rows;
                if (tables.Count == 1)
                {
                    retVal = new Lookup();
                    rows = tables.GetEnumerator();
                    rows.MoveNext();
                    object tableName = ((DataRowView)rows.Current)["tableName"];
                    if (tableName != System.DBNull.Value)
                    {
                        retVal.TableName = tableName.ToString().Trim();
                    }
                    object colName = ((DataRowView)rows.Current)["columnName"];
                    if (colName != System.DBNull.Value)
                    {
                        retVal.CodeColumnName = colName.ToString().Trim();
                    }
                    colName = ((DataRowView)rows.Current)["deCodeColumnName"];
                    if (colName != System.DBNull.Value)
                    {
                        retVal.DeCodeColumnName = colName.ToString().Trim();
                    }
                    else
                    {
                        retVal.DeCodeColumnName = retVal.CodeColumnName;
                    }
                    object clause = ((DataRowView)rows.Current)["clause"];
                    if (clause != System.DBNull.Value)
                    {
                        retVal.Clause = clause.ToString().Trim();
                    }
                    object orderByCols = ((DataRowView)rows.Current)["orderBy"];
                    if (orderByCols != System.DBNull.Value)
                    {
                        retVal.OrderByCols = orderByCols.ToString().Trim();
                    }
                    // The Lookup stored here is the same object returned, so the parameters and
                    // list set below also land in the cache.
                    self.lookupdictionary.Add(id.ToString(), retVal);
                }
                else if (tables.Count > 1)
                {
                    // More than one definition row for an id is treated as an error.
                    throw new DataException("Found multiple entries for lookup reference " + id.ToString());
                }
                else
                {
                    // The id was neither preloaded nor cached, so it is read from the database,
                    // which also caches it. The result is null when the id is unknown.
                    retVal = self.ReadLookUpRefInfo(id);
                }
            }
            if (retVal != null)
            {
                if (retVal.CodeDecodeList == null || retVal.CodeDecodeList.Count == 0 ||
                    retVal.Parameter1 != param1 || retVal.Parameter2 != param2 || retVal.Parameter3 != param3)
                {
                    retVal.EmptyAllowed = emptyAllowed;
                    retVal.Parameter1 = param1;
                    retVal.Parameter2 = param2;
                    retVal.Parameter3 = param3;
                    retVal.ControlName = controlname;
                    // This overload always populates with prefill true.
                    retVal.PopulateCodeDecodeList(true);
                }
                return retVal;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Works like the overload above but populates the list from the like text. When the id is
        /// in neither the dictionary nor the table, no database read happens.
        /// </summary>
        public static Lookup GetLookUpInfo(int id, bool emptyAllowed, string param1, string param2, string param3, string controlname, string like)
        {
            if (self == null)
            {
                self = new LookUpCache();
            }
            Lookup retVal;
            if (self.lookupdictionary.Contains(id.ToString()))
            {
                retVal = self.lookupdictionary[(id.ToString())] as Lookup;
                retVal = (Lookup)retVal.Clone(true);
            }
            else
            {
                // Created before the table search, so an id found nowhere still yields an empty
                // Lookup, not null.
                retVal = new Lookup();
                StringBuilder filter = new StringBuilder("id = ");
                filter.Append(id.ToString());
                DataView tables = new DataView(self.lookupset.Tables["lookUpRef"], filter.ToString(), string.Empty, DataViewRowState.CurrentRows);
                System.Collections.IEnumerator rows;
                if (tables.Count == 1)
                {
                    rows = tables.GetEnumerator();
                    rows.MoveNext();
                    object tableName = ((DataRowView)rows.Current)["tableName"];
                    if (tableName != System.DBNull.Value)
                    {
                        retVal.TableName = tableName.ToString().Trim();
                    }
                    object colName = ((DataRowView)rows.Current)["columnName"];
                    if (colName != System.DBNull.Value)
                    {
                        retVal.CodeColumnName = colName.ToString().Trim();
                    }
                    colName = ((DataRowView)rows.Current)["deCodeColumnName"];
                    if (colName != System.DBNull.Value)
                    {
                        retVal.DeCodeColumnName = colName.ToString().Trim();
                    }
                    else
                    {
                        retVal.DeCodeColumnName = retVal.CodeColumnName;
                    }
                    object clause = ((DataRowView)rows.Current)["clause"];
                    if (clause != System.DBNull.Value)
                    {
                        retVal.Clause = clause.ToString().Trim();
                    }
                    object orderByCols = ((DataRowView)rows.Current)["orderBy"];
                    if (orderByCols != System.DBNull.Value)
                    {
                        retVal.OrderByCols = orderByCols.ToString().Trim();
                    }
                    // As in the other overload, the cached object is the one returned, so the
                    // changes below are cached too.
                    self.lookupdictionary.Add(id.ToString(), retVal);
                }
                else if (tables.Count > 1)
                {
                    throw new DataException("Found multiple entries for lookup reference " + id.ToString());
                }
            }
            if (retVal != null)
            {
                if (retVal.CodeDecodeList == null || retVal.CodeDecodeList.Count == 0 ||
                    retVal.Parameter1 != param1 || retVal.Parameter2 != param2 || retVal.Parameter3 != param3)
                {
                    retVal.EmptyAllowed = emptyAllowed;
                    retVal.Parameter1 = param1;
                    retVal.Parameter2 = param2;
                    retVal.Parameter3 = param3;
                    retVal.ControlName = controlname;
                    // Populates the list from the like text instead of a prefill flag.
                    retVal.PopulateCodeDecodeList(like);
                }
                return retVal;
            }
            else
            {
                return null;
            }
        }
    }
}
