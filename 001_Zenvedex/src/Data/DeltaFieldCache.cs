/*
 * Keeps a lazily created, process-wide cache of field definitions in the "deltaField" table of a
 * DataSet, and records in the database which field ids it had to fetch one at a time. When it is
 * constructed with CallingAssembly set, it loads every field that DialogFieldManifest lists under
 * that assembly's name, joined with DeltaField. GetFieldInfo answers from that table and falls
 * back to ReadFieldInfo for ids that are not present; that method adds the row and sets dataRead.
 * SaveCache, run by Release or the finalizer, inserts manifest rows for those added ids so that a
 * later construction preloads them. CallingAssembly is read only when the singleton is built, so
 * it must be set before the first GetFieldInfo call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Xml.Schema;
using Zenvedex.Database.Tools;
using System.Reflection;
using Zenvedex.Database.CRUD;
using System.Globalization;

namespace Zenvedex.Data
{
    public class DeltaFieldCache
    {
        // Singleton itself
        private static DeltaFieldCache self;
        // cached data
        private DataSet fieldinfo;
        // Assembly reference 
        private static Assembly callingassembly;
        // flag to indicate if new data has been read
        private bool dataRead;


        /// <summary>
        /// Gets or sets the current calling assembly.
        /// </summary>
        /// <remarks>
        /// Always set to the executing assembly unless
        /// being run from within a grid or library.
        /// You should ensure this is set appropriately
        /// in those cases.
        /// </remarks>
        public static Assembly CallingAssembly
        {
            get
            {
                return callingassembly;
            }
            set
            {
                callingassembly = value;
            }
        }

        /// <summary>
        /// Reads a field definition from the database and adds
        /// it to the cache.
        /// </summary>
        /// <param name="fieldid">id of field</param>
        private DeltaField ReadFieldInfo(int fieldid)
        {
            // The int id is formatted into the SQL text. Only DeltaField is queried, so the
            // manifest flags and notes never reach the returned object.
            string cmdStr = "SELECT FieldID, FieldSize, FieldDecPlaces, FieldLookUpRef, FieldType FROM DeltaField WHERE FieldID = ";
            cmdStr += fieldid.ToString();
            SqlCommand cmd = new SqlCommand(cmdStr, Zenvedex.Database.Logon.Logon.SqlConnection);

            try
            {
                // Open throws on an already open SqlConnection, so the shared logon connection
                // must be closed when this runs; the finally below closes it again in every case.
                cmd.Connection.Open();
                Zenvedex.Database.Tools.SecurityContextManager.SetSecurityContext(cmd.Connection, Zenvedex.Database.Logon.Logon.SecurityContext);

                // The application role is in effect only inside this using block.
                using (ApplicationRoles _appRole = new ApplicationRoles(cmd.Connection))
                {
                    SqlDataReader dr = cmd.ExecuteReader();

                    // An unknown id leaves the table and dataRead unchanged and returns null to
                    // GetFieldInfo.
                    if (dr.HasRows)
                    {
                        //We shouldn't be getting more than one,
                        //only the first is read
                        dr.Read();

                        DeltaField r = new DeltaField();
                        r.FieldId = fieldid;

                        // Typed getters are used, so FieldSize must come back as smallint,
                        // FieldDecPlaces as tinyint and the other two columns as int; any other
                        // column type makes the getter throw InvalidCastException.
                        if (!dr.IsDBNull(dr.GetOrdinal("FieldSize")))
                            r.FieldSize = dr.GetInt16(dr.GetOrdinal("FieldSize"));

                        if (!dr.IsDBNull(dr.GetOrdinal("FieldDecPlaces")))
                            r.DecimalPlaces = dr.GetByte(dr.GetOrdinal("FieldDecPlaces"));

                        if (!dr.IsDBNull(dr.GetOrdinal("FieldLookUpRef")))
                            r.LookupReference = dr.GetInt32(dr.GetOrdinal("FieldLookupRef"));

                        if (!dr.IsDBNull(dr.GetOrdinal("FieldType")))
                            r.FieldType = dr.GetInt32(dr.GetOrdinal("FieldType"));

                        // Only id, size, decimals, lookup and type are set on the new row, so a
                        // later GetFieldInfo for this id reads the flag and notes columns at
                        // whatever defaults the table defines.
                        DataRow dataRow = fieldinfo.Tables["deltaField"].NewRow();
                        dataRow["id"] = fieldid;
                        dataRow["size"] = r.FieldSize;
                        dataRow["decimals"] = r.DecimalPlaces;
                        dataRow["lookup"] = r.LookupReference;
                        dataRow["type"] = r.FieldType;
                        // Rows.Add marks the row as Added, which is the state SaveCache's adapter
                        // update sends; rows loaded by Fill are already accepted and are skipped.
                        fieldinfo.Tables["deltaField"].Rows.Add(dataRow);

                        _appRole.UnsetAppRole();

                        // Close the connection
                        cmd.Connection.Close();

                        // This flag tells SaveCache that at least one row was added since the last
                        // successful save.
                        dataRead = true;
                        return r;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            finally
            {
                cmd.Connection.Close();
            }
        }

        /// <summary>
        /// Saves deltaField info from cache to Database if needed.
        /// </summary>
        private void SaveCache()
        {
            //Only save if we have read any
            if ((dataRead) && (callingassembly != null) && (fieldinfo != null) && (fieldinfo.Tables["deltaField"].Rows.Count > 0))
            {
                SqlConnection CommandSqlConnection = Zenvedex.Database.Logon.Logon.SqlConnection;

                try
                {
                    //Make sure connection is open
                    if (CommandSqlConnection.State == ConnectionState.Closed)
                    {
                        // The connection is opened only when closed, so a caller that left it open
                        // keeps its session, although the finally below closes it either way.
                        CommandSqlConnection.Open();
                        Zenvedex.Database.Tools.SecurityContextManager.SetSecurityContext(CommandSqlConnection, Zenvedex.Database.Logon.Logon.SecurityContext);
                    }

                    using (ApplicationRoles _appRole = new ApplicationRoles(CommandSqlConnection))
                    {
                        // The adapter runs this statement once per Added row. The IF NOT EXISTS
                        // guard skips ids already listed for this assembly name, so repeated saves
                        // do not duplicate manifest rows.
                        SqlCommand insertCommand = new SqlCommand(
                            "IF NOT EXISTS (SELECT FieldID FROM DialogFieldManifest WHERE NameSpace = @AssemName " +
                            "  AND FieldID = @FieldID) " +
                            "INSERT INTO DialogFieldManifest (NameSpace, FieldID) " +
                            "VALUES (@AssemName, @FieldIDInsert)",
                            CommandSqlConnection);

                        // The key is the assembly's simple name, the same value the constructor
                        // filters on.
                        insertCommand.Parameters.AddWithValue("@AssemName", callingassembly.GetName().Name);

                        // Both parameters take the row's FieldID, which the column mappings below
                        // resolve to the cache's "id" column; two names are needed because the id
                        // appears twice in the statement.
                        insertCommand.Parameters.Add("@FieldID", SqlDbType.Int, 10, "FieldID");
                        insertCommand.Parameters.Add("@FieldIDInsert", SqlDbType.Int, 10, "FieldID");

                        SqlDataAdapter da = new SqlDataAdapter();
                        da.TableMappings.Add("DeltaField", "deltaField");
                        da.TableMappings[0].ColumnMappings.Add("FieldID", "id");
                        da.TableMappings[0].ColumnMappings.Add("FieldSize", "size");
                        da.TableMappings[0].ColumnMappings.Add("FieldDecPlaces", "decimals");
                        da.TableMappings[0].ColumnMappings.Add("FieldLookUpRef", "lookup");
                        da.TableMappings[0].ColumnMappings.Add("FieldType", "type");
                        da.InsertCommand = insertCommand;

                        try
                        {
                            // Update sends only Added rows and accepts them on success. For
                            // example, with 40 preloaded rows and 2 fetched by ReadFieldInfo,
                            // exactly two insert statements run.
                            da.Update(fieldinfo.Tables["deltaField"]);
                            // The flag is reset only after success, so a failed save leaves the
                            // flag set and the rows still Added for a later attempt.
                            dataRead = false;
                        }
                        catch (Exception e)
                        {
                            // Any failure is rewrapped as DataException, keeping only the inner
                            // message text.
                            throw new DataException("Error saving Delta Field manifest. Error is \"" + e.Message + "\"");
                        }
                    }
                }
                finally
                {
                    CommandSqlConnection.Close();
                }
            }
        }

        public DeltaFieldCache()
        {

            // no need to load schema. Schema is build into the code
            fieldinfo = new DataSet();
            fieldinfo.Locale = CultureInfo.InvariantCulture;
            try
            {
                // The typed set supplies the "deltaField" table and its columns. If it throws one
                // of the two exceptions caught below, fieldinfo stays the plain DataSet created
                // above.
                fieldinfo = new Zenvedex.Data.Resources.deltaFieldInfoSet();
            }
            catch (System.IO.FileNotFoundException)
            {
                // Schema does not need to be loaded. 
            }
            catch (XmlSchemaException)
            {
                // Schema info cannot be loaded. This should not cause loading to fail
            }

            // Without a CallingAssembly the cache starts empty, and every id is then read
            // individually through ReadFieldInfo.
            if (callingassembly != null)
            {
                SqlConnection CommandSqlConnection = Zenvedex.Database.Logon.Logon.SqlConnection;

                try
                {
                    //Even if spurious should be safe anyway as arc servers
                    //are singletons
                    CommandSqlConnection.Open();
                    Zenvedex.Database.Tools.SecurityContextManager.SetSecurityContext(CommandSqlConnection, Zenvedex.Database.Logon.Logon.SecurityContext);

                    using (ApplicationRoles _appRole = new ApplicationRoles(CommandSqlConnection))
                    {
                        // This is an inner join, so only fields that exist in DeltaField and are
                        // listed in the manifest for this assembly name are preloaded.
                        SqlCommand selectCommand =
                            new SqlCommand("SELECT DeltaField.FieldID, DeltaField.FieldSize, DeltaField.FieldDecPlaces, DeltaField.FieldLookUpRef, DeltaField.FieldType, DialogFieldManifest.SystemMandatory, " +
                                                "DialogFieldManifest.UserMandatory, DialogFieldManifest.SystemDisabled, DialogFieldManifest.UserDisabled, DialogFieldManifest.Notes " +
                                            "FROM DeltaField " +
                                                "JOIN DialogFieldManifest ON DialogFieldManifest.FieldID = DeltaField.FieldID " +
                                            "WHERE DialogFieldManifest.NameSpace = @AssemName",
                            CommandSqlConnection);


                        selectCommand.Parameters.AddWithValue("@AssemName", callingassembly.GetName().Name);

                        SqlDataAdapter da = new SqlDataAdapter(selectCommand);

                        // These mappings rename the database columns to the cache's column names,
                        // so Fill writes into id, size, decimals, lookup, type, the four flags and
                        // notes.
                        da.TableMappings.Add("DeltaField", "deltaField");
                        da.TableMappings[0].ColumnMappings.Add("FieldID", "id");
                        da.TableMappings[0].ColumnMappings.Add("FieldSize", "size");
                        da.TableMappings[0].ColumnMappings.Add("FieldDecPlaces", "decimals");
                        da.TableMappings[0].ColumnMappings.Add("FieldLookUpRef", "lookup");
                        da.TableMappings[0].ColumnMappings.Add("FieldType", "type");
                        da.TableMappings[0].ColumnMappings.Add("SystemMandatory", "systemMandatory");
                        da.TableMappings[0].ColumnMappings.Add("UserMandatory", "userMandatory");
                        da.TableMappings[0].ColumnMappings.Add("SystemDisabled", "systemDisabled");
                        da.TableMappings[0].ColumnMappings.Add("UserDisabled", "userDisabled");
                        da.TableMappings[0].ColumnMappings.Add("Notes", "notes");

                        // AddWithKey lets Fill add any missing columns together with primary-key
                        // information taken from the query.
                        da.MissingSchemaAction = MissingSchemaAction.AddWithKey;

                        da.Fill(fieldinfo.Tables["deltaField"]);


                    }
                }
                finally
                {
                    CommandSqlConnection.Close();
                }
            }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~DeltaFieldCache()
        {
            // This runs on the finalizer thread at a time the garbage collector chooses; Release
            // is the call that saves at a known point.
            try
            {
                SaveCache();
            }
            catch (Exception)
            {
                // nothing can be reported from the finalizer thread; the rows stay unsaved.
            }
        }

        public static DeltaField GetFieldInfo(int fieldid)
        {
            // The singleton is created on the first call; no lock is taken around this check.
            if (self == null)
            {
                self = new DeltaFieldCache();
            }

            // The row filter is built as text; for example, id 42 gives "id = 42" over the current
            // rows.
            using (DataView dv = new DataView(self.fieldinfo.Tables["deltaField"], "id = " + fieldid.ToString(), String.Empty, DataViewRowState.CurrentRows))
            {
                if (dv.Count == 1)
                {
                    System.Collections.IEnumerator i = dv.GetEnumerator();
                    i.MoveNext();

                    DeltaField r = new DeltaField();
                    // Each value is unboxed with (int), so these columns must hold Int32; DBNull
                    // leaves the DeltaField default in place.
                    object temp = ((DataRowView)i.Current).Row["id"];
                    if (temp != System.DBNull.Value)
                    {
                        r.FieldId = (int)temp;
                    }
                    temp = ((DataRowView)i.Current).Row["size"];
                    if (temp != System.DBNull.Value)
                    {
                        r.FieldSize = (int)temp;
                    }
                    temp = ((DataRowView)i.Current).Row["decimals"];
                    if (temp != System.DBNull.Value)
                    {
                        r.DecimalPlaces = (int)temp;
                    }
                    temp = ((DataRowView)i.Current).Row["lookup"];
                    if (temp != System.DBNull.Value)
                    {
                        r.LookupReference = (int)temp;
                    }
                    temp = ((DataRowView)i.Current).Row["type"];
                    if (temp != System.DBNull.Value)
                    {
                        r.FieldType = (int)temp;
                    }
                    // A flag is true only when the stored value is exactly 1; DBNull or any other
                    // number gives false. Because the flags are set in this order, a field that is
                    // both mandatory and disabled triggers the warning while the disabled flags
                    // are assigned.
                    temp = ((DataRowView)i.Current).Row["systemMandatory"];
                    //Default to false
                    r.SystemMandatory = ((temp != System.DBNull.Value) && ((int)temp == 1));
                    temp = ((DataRowView)i.Current).Row["userMandatory"];
                    r.UserMandatory = ((temp != System.DBNull.Value) && ((int)temp == 1));
                    temp = ((DataRowView)i.Current).Row["systemDisabled"];
                    r.SystemDisabled = ((temp != System.DBNull.Value) && ((int)temp == 1));
                    temp = ((DataRowView)i.Current).Row["userDisabled"];
                    r.UserDisabled = ((temp != System.DBNull.Value) && ((int)temp == 1));
                    temp = ((DataRowView)i.Current).Row["notes"];
                    if (temp != System.DBNull.Value)
                    {
                        r.Notes = temp.ToString();
                    }
                    return r;
                }
                else
                {
                    // Zero matches falls through to a database read; more than one match is
                    // treated as corrupt cache data.
                    if (dv.Count > 1)
                    {
                        throw new DataException("Found multiple entries for field id " + fieldid.ToString());
                    }
                    //attempt to read from database but no harm done if null
                    return self.ReadFieldInfo(fieldid);
                }
            }
        }

        /// <summary>
        /// Destroys cache to release memory, saving contents if needed
        /// </summary>
        public static void Release()
        {
            // Pending rows are saved first, then the singleton is dropped; the next GetFieldInfo
            // builds a new cache, reads CallingAssembly again and reloads from the database.
            if (self != null)
            {
                self.SaveCache();
            }
            self = null;
        }
    }
}
