/*
 * Keeps a process-wide, in-memory cache of field metadata for the assembly named by
 * CallingAssembly and answers lookups by field id. The metadata covers size, decimals, lookup,
 * type, mandatory and disabled flags, and notes. The first GetFieldInfo call builds the one shared
 * instance. Its constructor starts from the bundled deltaFieldInfoSet and, when CallingAssembly is
 * already set, fills it from DeltaField joined to DialogFieldManifest for that assembly's name. A
 * cache miss falls through to ReadFieldInfo, which caches the row and marks it pending, and
 * SaveCache, run by Release or the finalizer, records each pending field id in
 * DialogFieldManifest.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using Zenvedex.nTier.VOps.Client.Database.Logon;
using Zenvedex.nTier.VOps.Client.Database.Tools;
using SecurityContextManager = Zenvedex.Database.Tools.SecurityContextManager;
using ApplicationRoles = Zenvedex.Database.Tools.ApplicationRoles;

namespace Zenvedex.nTier.VOps.Client.Data
{
    public class DeltaFieldCache
    {
        /// <summary>
        /// Shared instance behind every static call; null until the first GetFieldInfo and again
        /// after Release.
        /// </summary>
        private static DeltaFieldCache self;
        /// <summary>
        /// Holds the "deltaField" table every lookup reads, with columns id, size, decimals,
        /// lookup, type, systemMandatory, userMandatory, systemDisabled, userDisabled and notes.
        /// </summary>
        private DataSet fieldinfo;
        private static Assembly callingassembly;
        /// <summary>
        /// Set when ReadFieldInfo adds a row from the database and cleared only after a successful
        /// save; SaveCache does nothing while it is false.
        /// </summary>
        private bool dataRead;

        public DeltaFieldCache()
        {
            // This empty invariant-culture DataSet stays in place if loading the bundled set below
            // throws one of the two caught exceptions.
            fieldinfo = new DataSet();
            fieldinfo.Locale = System.Globalization.CultureInfo.InvariantCulture;
            try
            {
                fieldinfo = new Zenvedex.Data.Resources.deltaFieldInfoSet();
            }
            catch (System.IO.FileNotFoundException)
            {
                // its not critical if we dont have a cache (just means a starting fresh one).
            }
            catch (System.Xml.Schema.XmlSchemaException) 
            {
            }

            // Without a calling assembly there is no namespace to filter on, so the cache keeps
            // only what the bundled set holds.
            if (CallingAssembly != null)
            {
                // assembly has been set. Go get data
                SqlConnection con = Logon.SqlConnection;
                try
                {
                    con.Open();

                    // set ourselves up as the vops client - we has select permission
                    SecurityContextManager.SetSecurityContext(con, Logon.SecurityContext);

                    using (ApplicationRoles approle = new ApplicationRoles(con))
                    {
                        StringBuilder sb = new StringBuilder("SELECT DeltaField.FieldID, ");
                        sb.Append("DeltaField.FieldSize, DeltaField.FieldDecPlaces, ");
                        sb.Append("DeltaField.FieldLookUpRef, ");
                        sb.Append("DeltaField.FieldType, ");
                        sb.Append("DialogFieldManifest.SystemMandatory, ");
                        sb.Append("DialogFieldManifest.UserMandatory, ");
                        sb.Append("DialogFieldManifest.SystemDisabled, ");
                        sb.Append("DialogFieldManifest.UserDisabled, ");
                        sb.Append("DialogFieldManifest.Notes ");
                        sb.Append("FROM DeltaField ");
                        sb.Append("JOIN DialogFieldManifest ON ");
                        sb.Append("DialogFieldManifest.FieldID = DeltaField.FieldID ");
                        // Only manifest rows whose NameSpace equals the assembly's simple name are
                        // loaded, so each assembly gets its own flags and notes for a field.
                        sb.Append("WHERE DialogFieldManifest.NameSpace = @AssemName");
                        SqlCommand cmd = new SqlCommand(sb.ToString(), con);
                        cmd.Parameters.AddWithValue("@AssemName", CallingAssembly.GetName().Name);
                        
                        SqlDataAdapter sqlda = new SqlDataAdapter(cmd);
                        // The mappings rename the query's columns to the cached table's names so
                        // Fill writes into the existing columns.
                        sqlda.TableMappings.Add("DeltaField", "deltaField");
                        sqlda.TableMappings[0].ColumnMappings.Add("FieldID", "id");
                        sqlda.TableMappings[0].ColumnMappings.Add("FieldSize", "size");
                        sqlda.TableMappings[0].ColumnMappings.Add("FieldDecPlaces", "decimals");
                        sqlda.TableMappings[0].ColumnMappings.Add("FieldLookUpRef", "lookup");
                        sqlda.TableMappings[0].ColumnMappings.Add("FieldType", "type");
                        sqlda.TableMappings[0].ColumnMappings.Add("SystemMandatory", "systemMandatory");
                        sqlda.TableMappings[0].ColumnMappings.Add("UserMandatory", "userMandatory");
                        sqlda.TableMappings[0].ColumnMappings.Add("SystemDisabled", "systemDisabled");
                        sqlda.TableMappings[0].ColumnMappings.Add("UserDisabled", "userDisabled");
                        sqlda.TableMappings[0].ColumnMappings.Add("Notes", "notes");
                        // AddWithKey lets Fill add any column and primary key information the
                        // cached table lacks, taken from the result schema.
                        sqlda.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                        // if it returns records we are all good.
                        sqlda.Fill(fieldinfo.Tables["deltaField"]);
                    }
                }
                finally
                {
                    // Runs even when Fill throws; the exception still leaves the constructor, so
                    // GetFieldInfo never assigns self and the next call tries again.
                    con.Close();
                }
            }
       }

        /// <summary>
        /// Last chance to write pending rows when Release was never called.
        /// </summary>
        ~DeltaFieldCache()
        {
            try
            {
                SaveCache();
            }
            catch (Exception)
            {
                // nothing can be reported from the finalizer thread; the rows stay unsaved.
            }
        }

        /// <summary>
        /// A save failure throws before self is cleared; on success the next GetFieldInfo builds a
        /// new instance and reloads from the bundled set and the database.
        /// </summary>
        public static void Release()
        {
            if (DeltaFieldCache.self != null)
            {
                // before releasing the cache, save stored data
                DeltaFieldCache.self.SaveCache();
            }
            DeltaFieldCache.self = null;
        }

        /// <summary>
        /// Read by the constructor and by SaveCache; setting it after the instance exists changes
        /// where rows are saved but not which rows were loaded, until Release.
        /// </summary>
        public static Assembly CallingAssembly
        {
            get { return DeltaFieldCache.callingassembly; }
            set { DeltaFieldCache.callingassembly = value; }
        }

        public static DeltaField GetFieldInfo(int fieldid)
        {
            if (self == null)
            {
                self = new DeltaFieldCache();
            }

            // Matches current rows only, which include rows ReadFieldInfo added that are not yet
            // saved.
            using (DataView dv = new DataView(self.fieldinfo.Tables["deltaField"], "id = " + fieldid.ToString(),
                string.Empty, DataViewRowState.CurrentRows))
            {
                // With exactly one match, a DBNull column leaves that DeltaField property at
                // whatever value a new DeltaField holds.
                if (dv.Count == 1)
                {
                    IEnumerator ie = dv.GetEnumerator();
                    ie.MoveNext();
                    DeltaField df = new DeltaField();

                    object o = ((DataRowView)ie.Current).Row["id"];
                    if (o != System.DBNull.Value)
                    {
                        df.FieldId = (int)o;
                    }

                    o = ((DataRowView)ie.Current).Row["size"];
                    if (o != System.DBNull.Value)
                    {
                        df.FieldSize = (int)o;
                    }

                    o = ((DataRowView)ie.Current).Row["decimals"];
                    if (o != System.DBNull.Value)
                    {
                        df.DecimalPlaces = (int)o;
                    }

                    o = ((DataRowView)ie.Current).Row["lookup"];
                    if (o != System.DBNull.Value)
                    {
                        df.LookupReference = (int)o;
                    }

                    o = ((DataRowView)ie.Current).Row["type"];
                    if (o != System.DBNull.Value)
                    {
                        df.FieldType = (int)o;
                    }

                    o = ((DataRowView)ie.Current).Row["systemMandatory"];
                    // A flag is true only when the stored value is exactly 1, so DBNull, 0 or 2
                    // all give false; rows added by ReadFieldInfo never set these columns and
                    // therefore always read as false.
                    df.SystemMandatory = (o != System.DBNull.Value) && ((int)o == 1);
                    o = ((DataRowView)ie.Current).Row["userMandatory"];
                    df.UserMandatory = (o != System.DBNull.Value) && ((int)o == 1);
                    o = ((DataRowView)ie.Current).Row["systemDisabled"];
                    df.SystemDisabled = (o != System.DBNull.Value) && ((int)o == 1);
                    o = ((DataRowView)ie.Current).Row["userDisabled"];
                    df.UserDisabled = (o != System.DBNull.Value) && ((int)o == 1);

                    o = ((DataRowView)ie.Current).Row["notes"];
                    if (o != System.DBNull.Value)
                    {
                        df.Notes = o.ToString();
                    }

                    return df;
                }
                else if (dv.Count > 1)
                {
                    throw new DataException("Found multiple entries for field id " + fieldid.ToString());
                }
                else
                {
                    // read it from the database.
                    return self.ReadFieldInfo(fieldid);
                }
            }
        }

        /// <summary>
        /// Reads only the DeltaField columns, not manifest flags or notes. An unknown id returns
        /// null without caching, so each later lookup of that id queries the database again.
        /// </summary>
        private DeltaField ReadFieldInfo(int fieldid)
        {
            StringBuilder sb = new StringBuilder("SELECT FieldID, FieldSize, ");
            sb.Append("FieldDecPlaces, ");
            sb.Append("FieldLookUpRef, ");
            sb.Append("FieldType ");
            sb.Append("FROM DeltaField WHERE FieldID = @FieldID");
            SqlCommand cmd = new SqlCommand(sb.ToString(), Logon.SqlConnection);
            cmd.Parameters.AddWithValue("@FieldID", fieldid);
            SqlConnection con = cmd.Connection;
            try
            {
                con.Open();

                // set ourselves up as the vops client - we has select permission
                SecurityContextManager.SetSecurityContext(con, Logon.SecurityContext);
                
                using (ApplicationRoles approle = new ApplicationRoles(con))
                {
                    SqlDataReader sqlr = cmd.ExecuteReader();
                    if (sqlr.HasRows)
                    {
                        sqlr.Read();

                        DeltaField dfi = new DeltaField();
                        dfi.FieldId = fieldid;

                        // all these field could be null, so use the nulls!
                        if (!sqlr.IsDBNull(sqlr.GetOrdinal("FieldSize")))
                        {
                            // Size is read as a 16-bit value and decimal places as a byte,
                            // matching how the reader exposes those columns, then assigned to the
                            // DeltaField properties.
                            dfi.FieldSize = sqlr.GetInt16(sqlr.GetOrdinal("FieldSize"));
                        }
                        if (!sqlr.IsDBNull(sqlr.GetOrdinal("FieldDecPlaces")))
                        {
                            dfi.DecimalPlaces = sqlr.GetByte(sqlr.GetOrdinal("FieldDecPlaces"));
                        }
                        if (!sqlr.IsDBNull(sqlr.GetOrdinal("FieldLookUpRef")))
                        {
                            dfi.LookupReference = sqlr.GetInt32(sqlr.GetOrdinal("FieldLookupRef"));
                        }
                        if (!sqlr.IsDBNull(sqlr.GetOrdinal("FieldType")))
                        {
                            dfi.FieldType = sqlr.GetInt32(sqlr.GetOrdinal("FieldType"));
                        }
                        // store in local memory

                        DataRow r = fieldinfo.Tables["deltaField"].NewRow();
                        // Values come from dfi, not the reader, so a null database column is
                        // stored as the DeltaField's value rather than DBNull.
                        r["id"] = fieldid;
                        r["size"] = dfi.FieldSize;
                        r["decimals"] = dfi.DecimalPlaces;
                        r["lookup"] = dfi.LookupReference;
                        r["type"] = dfi.FieldType;
                        // Rows.Add leaves the row in the Added state, which is what makes
                        // SaveCache's adapter insert it later.
                        fieldinfo.Tables["deltaField"].Rows.Add(r);

                        // The role is unset and the connection closed before returning; the
                        // finally block closes again, which does nothing on a closed connection.
                        approle.UnsetAppRole();
                        cmd.Connection.Close();

                        dataRead = true;

                        // and return it.
                        return dfi;
                    }
                    else
                    {
                        // bad fieldid. return null.
                        return null;
                    }
                }
            }
            finally
            {
                cmd.Connection.Close();
            }
        }

        // you can only cache data versus an assembly.
        private void SaveCache()
        {
            // if we have read any logs, then re-save the cache
            if (dataRead && (DeltaFieldCache.callingassembly != null) &&
                (fieldinfo != null) && (fieldinfo.Tables["deltaField"].Rows.Count > 0))
            {
                SqlConnection con = Logon.SqlConnection;
                try
                {
                    // SaveCache may run while the connection is already open; the security context
                    // is set only when this method opens it.
                    if (con.State == System.Data.ConnectionState.Closed)
                    {
                        con.Open();
                        SecurityContextManager.SetSecurityContext(con, Logon.SecurityContext);
                    }
                    using (ApplicationRoles approle = new ApplicationRoles(con))
                    {
                        // test for the existence first
                        SqlCommand cmd = new SqlCommand("IF NOT EXISTS (SELECT FieldID " +
                            "FROM DialogFieldManifest WHERE NameSpace = @AssemName " + 
                            "  AND FieldID = @FieldID) " +
                            "INSERT INTO DialogFieldManifest (NameSpace, FieldID) VALUES " +
                            "(@AssemName, @FieldIDInsert)", con);
                        // The IF NOT EXISTS guard skips ids already listed for this namespace. The
                        // id is bound twice because the statement names two parameters, both taken
                        // from each row's FieldID, which the mapping below resolves to the id
                        // column.
                        cmd.Parameters.AddWithValue("@AssemName", CallingAssembly.GetName().Name);
                        cmd.Parameters.Add("@FieldID", System.Data.SqlDbType.Int, 10, "FieldID");
                        cmd.Parameters.Add("@FieldIDInsert", System.Data.SqlDbType.Int, 10, "FieldID");
                        SqlDataAdapter sqlda = new SqlDataAdapter();
                        sqlda.TableMappings.Add("DeltaField", "deltaField");
                        sqlda.TableMappings[0].ColumnMappings.Add("FieldID", "id");
                        sqlda.TableMappings[0].ColumnMappings.Add("FieldSize", "size");
                        sqlda.TableMappings[0].ColumnMappings.Add("FieldDecPlaces", "decimals");
                        sqlda.TableMappings[0].ColumnMappings.Add("FieldLookUpRef", "lookup");
                        sqlda.TableMappings[0].ColumnMappings.Add("FieldType", "type");
                        // With only InsertCommand set, Update sends just the Added rows, meaning
                        // those from ReadFieldInfo. The Unchanged rows Fill loaded are not sent.
                        sqlda.InsertCommand = cmd;

                        try
                        {
                            // Update accepts each inserted row, so a later save does not resend
                            // it.
                            sqlda.Update(fieldinfo.Tables["deltaField"]);

                            dataRead = false;
                        }
                        catch (Exception ex)
                        {
                            // Only the original message is kept, and dataRead stays true, so a
                            // later Release or the finalizer tries again.
                            throw new DataException("Error saving Delta Field manifest. Error is \"" + ex.Message + "\"");
                        }
                    }
                }
                finally
                {
                    con.Close();
                }
            }
        }
    }
}
