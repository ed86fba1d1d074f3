/*
 * Maps one row of the CustomError table to an object and back, keyed by a GUID. The GUID
 * constructors read the row at once and throw InvalidLookupException when it is missing, while the
 * other constructors start a new, unsaved object. Property setters record each change in a
 * ChangedPropertyCollection, and Commit writes only those columns, as an INSERT while the object
 * is new or as an UPDATE afterwards, then clears the record. _storedGUID keeps the key the row has
 * in the database, so an UPDATE still finds the row after GUID itself is changed. Search returns
 * loaded objects for the rows matching a list of column comparisons.
 */
using Zenvedex.Database.Tools;
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;
using Zenvedex.Runtime;
using Zenvedex.Logging;

namespace Zenvedex.Database.CRUD
{
    /// <summary>
    /// All database access goes through DatabaseFactory.Instance, which supplies parameters, the
    /// SQL helper and the shared connection.
    /// </summary>
    public abstract class objCustomError : ISqlObject
    {
        #region Instance Variables

        /// <summary>
        /// Holds old and new values of each property set since the object was initialised or last
        /// written; Commit and Insert build their SQL from it.
        /// </summary>
        private ChangedPropertyCollection cpc;
        private DateTime _CreatedDate;
        private Guid _GUID;
        /// <summary>
        /// The key of the row as it is in the database: set on load and after each successful
        /// write, and used as the UPDATE's WHERE key.
        /// </summary>
        private Guid _storedGUID;
        private string _Usr;
        private string _ExtraDebugInfo;
        private string _Msg;
        private string _DBRelease;
        private string _ProgramName;
        private string _ProgramVersion;
        /// <summary>
        /// Set true for new objects and when ReloadAllData finds no row, false after a load or an
        /// Insert; Commit uses it to choose between INSERT and UPDATE.
        /// </summary>
        private bool _newObject;
        protected ILogger logger;

        #endregion

        #region Constructors
        //----------------------------------------------------------------------------------
        /// <summary>
        /// Allows for creation of completely new object
        /// </summary>
        public objCustomError(bool addToSqlObjectHandler)
        {
            // Starts with default values and no recorded changes, so GUID stays Guid.Empty until a
            // caller sets it.
            InitDefaults();
            _newObject = true;
            // Registers the object with SqlObjectHandler under the Commit type only when the
            // caller asks for it.
            if (addToSqlObjectHandler)
            {
                SqlObjectHandler.Add(this, SqlObjectHandler.Type.Commit);
            }
        }
        public objCustomError() : this(false) { }
        //----------------------------------------------------------------------------------
        /// <summary>
        /// Allows for specific item to be loaded from database.
        /// Throws an InvalidLookupException if the item does not exist;
        ///  use the static GetInstance method to get null instead.
        /// </summary>
        public objCustomError(Guid in_GUID, bool bAddToSqlObjectHandler)
        {			
            // InitDefaults runs first so cpc and logger exist and any column read as NULL leaves
            // its field at the default.
            InitDefaults();
            // The key goes into the fields directly rather than through the GUID setter, so
            // loading records no change and a Commit right after load has nothing to write.
            this._GUID = in_GUID;
            _storedGUID = in_GUID;
            // Selects every column except GUID, which is already known.
            string sqlStr = "SELECT [CreatedDate],[Usr],[ExtraDebugInfo],[Msg],[DBRelease],[ProgramName],[ProgramVersion] " +
                            "FROM [CustomError] WHERE [GUID] = @GUID;";
            List<DbParameter> p = new List<DbParameter>();
            DbParameter thisGUID = DatabaseFactory.Instance.CreateParameter();
            thisGUID.ParameterName = "@GUID";
            thisGUID.Value = GUID;
            p.Add(thisGUID);
            DbDataReader rdr = DatabaseFactory.Instance.CreateSqlHelper().ExecuteReader(DatabaseFactory.Instance.GetSharedConnection(),
                                                                          CommandType.Text, sqlStr, thisGUID);
            // Only the first row is read; with no row the reader is closed before the exception is
            // thrown.
            if (rdr.Read())
            {
               // Each column is copied only when it is not NULL; the casts expect a DateTime and
               // strings, and a column of another type would throw InvalidCastException.
               if (!rdr["CreatedDate"].Equals(DBNull.Value))
			   { _CreatedDate = (DateTime)rdr["CreatedDate"]; }
               if (!rdr["Usr"].Equals(DBNull.Value))
			   { _Usr = (string)rdr["Usr"]; }
               if (!rdr["ExtraDebugInfo"].Equals(DBNull.Value))
			   { _ExtraDebugInfo = (string)rdr["ExtraDebugInfo"]; }
               if (!rdr["Msg"].Equals(DBNull.Value))
			   { _Msg = (string)rdr["Msg"]; }
               if (!rdr["DBRelease"].Equals(DBNull.Value))
			   { _DBRelease = (string)rdr["DBRelease"]; }
               if (!rdr["ProgramName"].Equals(DBNull.Value))
			   { _ProgramName = (string)rdr["ProgramName"]; }
               if (!rdr["ProgramVersion"].Equals(DBNull.Value))
			   { _ProgramVersion = (string)rdr["ProgramVersion"]; }
            }
            else
            {
                rdr.Close();
                throw new InvalidLookupException("CustomError");
            }
            rdr.Close();
            // Registration happens only after a successful load, so a missing row never reaches
            // SqlObjectHandler.
            if (bAddToSqlObjectHandler)
            {
                SqlObjectHandler.Add(this, SqlObjectHandler.Type.Commit);
            }
            _newObject = false;
        }
        public objCustomError(Guid in_GUID) : this(in_GUID, false) { }
        /// <summary>
        /// Gets a instance of this object that represents the row retrieved by
        /// the given GUID
        /// </summary>
        public static CustomError GetInstance(Guid in_GUID)
        {
            // Only the missing-row exception is turned into a logged error and a null result; any
            // other exception, such as a database error, still propagates.
            try
            {
                return new CustomError(in_GUID);
            }
            catch (InvalidLookupException e)
            {
                LoggerFactory.Instance.CreateLogger().Log("CRUD",e.Message,LogType.Error);
                return null;
            }
        }
        #endregion
        
        #region SqlObject Functions
        /// <summary>
        /// Commit will push any changes to the database.  If the object is
        /// new then it will do Insert.
        /// </summary>
        public virtual void Commit(DbCommand cmdOrNull)
        {
            //if there are no changes, then return
            List<ChangedPropertyCollection.ChangedProperty> changes = cpc.GetChangedProperties();
            // A new object with no changes is not inserted either; it stays new and unsaved until
            // some property is set.
            if (changes == null) return;
            else if (changes.Count <= 0) return;
            else if (NewObject) { Insert(cmdOrNull); return; }

            StringBuilder strb = new StringBuilder();
            strb.Append("UPDATE [CustomError] SET ");
            // Builds one "[Name] = @Name" pair per change, with a comma after every pair except
            // the last. For example, changes Msg and Usr give "UPDATE [CustomError] SET [Msg] =
            // @Msg,[Usr] = @Usr WHERE [GUID] = @WhereGUID;".
            for(int i = 0; i < changes.Count; i++)
            {
                ChangedPropertyCollection.ChangedProperty cp = changes[i];
                if ((i + 1) < changes.Count)
                    strb.Append("[" + cp.PropertyName + "] = @" + cp.PropertyName + ",");
                else
                    strb.Append("[" + cp.PropertyName + "] = @" + cp.PropertyName + " ");
            }
            strb.Append("WHERE ");
            strb.Append("[GUID] = @WhereGUID;");
            List<DbParameter> paramCol = new List<DbParameter>();
            // Each parameter is added only when its column is in the SET list, so parameters and
            // placeholders stay matched. A changed GUID has no block here; its placeholder takes
            // the @GUID value that is always added below.
            if (cpc.HasPropertyChanged("CreatedDate") != null)
            {
                DbParameter paramCreatedDate = DatabaseFactory.Instance.CreateParameter();
                paramCreatedDate.ParameterName = "@CreatedDate";
                paramCreatedDate.Value = CreatedDate;
                paramCol.Add(paramCreatedDate);
            }
            if (cpc.HasPropertyChanged("Usr") != null)
            {
                DbParameter paramUsr = DatabaseFactory.Instance.CreateParameter();
                paramUsr.ParameterName = "@Usr";
                paramUsr.Value = Usr;
                paramCol.Add(paramUsr);
            }
            if (cpc.HasPropertyChanged("ExtraDebugInfo") != null)
            {
                DbParameter paramExtraDebugInfo = DatabaseFactory.Instance.CreateParameter();
                paramExtraDebugInfo.ParameterName = "@ExtraDebugInfo";
                paramExtraDebugInfo.Value = ExtraDebugInfo;
                paramCol.Add(paramExtraDebugInfo);
            }
            if (cpc.HasPropertyChanged("Msg") != null)
            {
                DbParameter paramMsg = DatabaseFactory.Instance.CreateParameter();
                paramMsg.ParameterName = "@Msg";
                paramMsg.Value = Msg;
                paramCol.Add(paramMsg);
            }
            if (cpc.HasPropertyChanged("DBRelease") != null)
            {
                DbParameter paramDBRelease = DatabaseFactory.Instance.CreateParameter();
                paramDBRelease.ParameterName = "@DBRelease";
                paramDBRelease.Value = DBRelease;
                paramCol.Add(paramDBRelease);
            }
            if (cpc.HasPropertyChanged("ProgramName") != null)
            {
                DbParameter paramProgramName = DatabaseFactory.Instance.CreateParameter();
                paramProgramName.ParameterName = "@ProgramName";
                paramProgramName.Value = ProgramName;
                paramCol.Add(paramProgramName);
            }
            if (cpc.HasPropertyChanged("ProgramVersion") != null)
            {
                DbParameter paramProgramVersion = DatabaseFactory.Instance.CreateParameter();
                paramProgramVersion.ParameterName = "@ProgramVersion";
                paramProgramVersion.Value = ProgramVersion;
                paramCol.Add(paramProgramVersion);
            }
            // Always added. It holds the current GUID value; the WHERE clause uses the stored GUID.
            DbParameter paramGUID = DatabaseFactory.Instance.CreateParameter();
            paramGUID.ParameterName = "@GUID";
            paramGUID.Value = GUID;
            paramCol.Add(paramGUID);
            DbParameter paramWhereGUID = DatabaseFactory.Instance.CreateParameter();
            paramWhereGUID.ParameterName = "@WhereGUID";
            paramWhereGUID.Value = _storedGUID;
            paramCol.Add(paramWhereGUID);

            // The command's transaction is used if it has one, otherwise the command's connection,
            // otherwise the shared connection; passing null runs the update outside any caller's
            // transaction.
            DbConnection conn;
            if (cmdOrNull == null)
            { conn = DatabaseFactory.Instance.GetSharedConnection();  }
            else
            { conn = cmdOrNull.Connection; }
            int rowsAffected = 0;
            if (cmdOrNull != null && cmdOrNull.Transaction != null)
            { rowsAffected = DatabaseFactory.Instance.CreateSqlHelper().ExecuteNonQuery(cmdOrNull.Transaction, CommandType.Text, strb.ToString(), paramCol.ToArray()); }
            else
            { rowsAffected = DatabaseFactory.Instance.CreateSqlHelper().ExecuteNonQuery(conn, CommandType.Text, strb.ToString(), paramCol.ToArray()); }
            // Zero rows means no row currently has _storedGUID as its key; the changes stay
            // recorded so a later Commit can try again. On success _storedGUID follows GUID, so
            // after a GUID change from A to B the next UPDATE looks for B.
            if (rowsAffected == 0) 
            { throw new InvalidLookupException("CustomError"); }
            else
            { cpc.Clear(); _storedGUID = GUID; }
        }
        //----------------------------------------------------------------------------------
        //See Commit(DbCommand cmdOrNull)
        private void Insert(DbCommand cmdOrNull)
        {
            // Lists only the changed columns, in the order GetChangedProperties returns them, with
            // placeholders of the same names; for example, changes to GUID then Msg give "INSERT
            // INTO [CustomError] ([GUID], [Msg] )VALUES(@GUID,@Msg)".
            StringBuilder strb = new StringBuilder();
            strb.Append("INSERT INTO [CustomError] (");
            // Commit calls this only when the list has at least one entry, so the column list is
            // never empty.
            List<ChangedPropertyCollection.ChangedProperty> changes = cpc.GetChangedProperties();
            for (int i = 0; i < changes.Count; i++)
            {
                ChangedPropertyCollection.ChangedProperty cp = changes[i];
                if ((i + 1) < changes.Count)
                    strb.Append("[" + cp.PropertyName + "], ");
                else
                    strb.Append("[" + cp.PropertyName + "] ");
            }
            strb.Append(")VALUES(");
            for (int i = 0; i < changes.Count; i++)
            {
                ChangedPropertyCollection.ChangedProperty cp = changes[i];
                if ((i + 1) < changes.Count)
                    strb.Append("@" + cp.PropertyName + ",");
                else
                    strb.Append("@" + cp.PropertyName);
            }
            strb.Append(")");
            List<DbParameter> paramCol = new List<DbParameter>();
            if (cpc.HasPropertyChanged("CreatedDate") != null)
            {
                DbParameter paramCreatedDate = DatabaseFactory.Instance.CreateParameter();
                paramCreatedDate.ParameterName = "@CreatedDate";
                paramCreatedDate.Value = CreatedDate;
                paramCol.Add(paramCreatedDate);
            }
            // Unlike the UPDATE, GUID gets a parameter only when it was set, so a new object whose
            // GUID was never set leaves the GUID column out of the INSERT.
            if (cpc.HasPropertyChanged("GUID") != null)
            {
                DbParameter paramGUID = DatabaseFactory.Instance.CreateParameter();
                paramGUID.ParameterName = "@GUID";
                paramGUID.Value = GUID;
                paramCol.Add(paramGUID);
            }
            if (cpc.HasPropertyChanged("Usr") != null)
            {
                DbParameter paramUsr = DatabaseFactory.Instance.CreateParameter();
                paramUsr.ParameterName = "@Usr";
                paramUsr.Value = Usr;
                paramCol.Add(paramUsr);
            }
            if (cpc.HasPropertyChanged("ExtraDebugInfo") != null)
            {
                DbParameter paramExtraDebugInfo = DatabaseFactory.Instance.CreateParameter();
                paramExtraDebugInfo.ParameterName = "@ExtraDebugInfo";
                paramExtraDebugInfo.Value = ExtraDebugInfo;
                paramCol.Add(paramExtraDebugInfo);
            }
            if (cpc.HasPropertyChanged("Msg") != null)
            {
                DbParameter paramMsg = DatabaseFactory.Instance.CreateParameter();
                paramMsg.ParameterName = "@Msg";
                paramMsg.Value = Msg;
                paramCol.Add(paramMsg);
            }
            if (cpc.HasPropertyChanged("DBRelease") != null)
            {
                DbParameter paramDBRelease = DatabaseFactory.Instance.CreateParameter();
                paramDBRelease.ParameterName = "@DBRelease";
                paramDBRelease.Value = DBRelease;
                paramCol.Add(paramDBRelease);
            }
            if (cpc.HasPropertyChanged("ProgramName") != null)
            {
                DbParameter paramProgramName = DatabaseFactory.Instance.CreateParameter();
                paramProgramName.ParameterName = "@ProgramName";
                paramProgramName.Value = ProgramName;
                paramCol.Add(paramProgramName);
            }
            if (cpc.HasPropertyChanged("ProgramVersion") != null)
            {
                DbParameter paramProgramVersion = DatabaseFactory.Instance.CreateParameter();
                paramProgramVersion.ParameterName = "@ProgramVersion";
                paramProgramVersion.Value = ProgramVersion;
                paramCol.Add(paramProgramVersion);
            }
            DbConnection conn;
            if (cmdOrNull == null)
            { conn = DatabaseFactory.Instance.GetSharedConnection(); }
            else
            { conn = cmdOrNull.Connection; }
            
            // Unlike the UPDATE and DELETE paths, the affected-row count is not read here.
            if (cmdOrNull != null && cmdOrNull.Transaction != null)
            { DatabaseFactory.Instance.CreateSqlHelper().ExecuteNonQuery(cmdOrNull.Transaction, CommandType.Text, strb.ToString(), paramCol.ToArray()); }
            else
            { DatabaseFactory.Instance.CreateSqlHelper().ExecuteNonQuery(conn, CommandType.Text, strb.ToString(), paramCol.ToArray()); }				
                         
            // From here on the object counts as saved: later changes take the UPDATE path, keyed
            // by the GUID just inserted.
            cpc.Clear();
            _storedGUID = GUID;
            _newObject = false;
        }
        //----------------------------------------------------------------------------------
        /// <summary>
        /// Deletes the current object from the database
        /// </summary>
        public virtual void Delete(DbCommand cmdOrNull)
        {
            // A new object has no row yet, so nothing is sent and no exception is raised.
            if (NewObject) { return; }
            {
                string sqlStr = "DELETE FROM [CustomError] WHERE [GUID] = @GUID;";
                List<DbParameter> p = new List<DbParameter>();
                DbParameter thisGUID = DatabaseFactory.Instance.CreateParameter();
                thisGUID.ParameterName = "@GUID";
                // Matches on the current GUID property rather than _storedGUID; the two differ
                // after a GUID change that has not been committed.
                thisGUID.Value = GUID;
                p.Add(thisGUID);
                DbConnection conn;
                if (cmdOrNull == null)
                { conn = DatabaseFactory.Instance.GetSharedConnection();  }
                else
                { conn = cmdOrNull.Connection; }
                int i = 0;
                
            	if (cmdOrNull != null && cmdOrNull.Transaction != null)
                { i = DatabaseFactory.Instance.CreateSqlHelper().ExecuteNonQuery(cmdOrNull.Transaction, CommandType.Text, sqlStr, p.ToArray()); }
                else
                { i = DatabaseFactory.Instance.CreateSqlHelper().ExecuteNonQuery(conn, CommandType.Text, sqlStr, p.ToArray()); }
                // Zero rows deleted throws; on success recorded changes are discarded, but
                // NewObject stays false, so a later Commit with new changes takes the UPDATE path.
                if (i == 0) { throw new InvalidLookupException("CustomError"); }
                else
                { cpc.Clear(); }
            }
        }
        //----------------------------------------------------------------------------------
        /// <summary>
        /// Will reload all data from the database for this object.
        /// A new object is reset to its defaults instead.  If there is
        /// no information in the database then the object is marked as new.
        /// </summary>
        public virtual void ReloadAllData()
        {
            // For a new object this resets every field, GUID included, and discards all recorded
            // changes.
            if (_newObject) 
			{
			    InitDefaults();
				return;
			}
            try
            {
        		// Reloads by the current GUID value.
        		string sqlStr = "SELECT [CreatedDate],[Usr],[ExtraDebugInfo],[Msg],[DBRelease],[ProgramName],[ProgramVersion] " +
                        	    "FROM [CustomError] WHERE [GUID] = @GUID;";
        		List<DbParameter> p = new List<DbParameter>();
        		DbParameter thisGUID = DatabaseFactory.Instance.CreateParameter();
				thisGUID.ParameterName = "@GUID";
				thisGUID.Value = GUID;
				p.Add(thisGUID);
				DbDataReader rdr = DatabaseFactory.Instance.CreateSqlHelper().ExecuteReader(DatabaseFactory.Instance.GetSharedConnection(),
																			  CommandType.Text, sqlStr, p.ToArray());
				// NULL columns leave the current field values as they are, and cpc is not cleared,
				// so changes recorded before the reload still go to the next Commit, carrying the
				// reloaded values.
				if (rdr.Read())
				{
	               if (!rdr["CreatedDate"].Equals(DBNull.Value))
				   { _CreatedDate = (DateTime)rdr["CreatedDate"]; }
	               if (!rdr["Usr"].Equals(DBNull.Value))
				   { _Usr = (string)rdr["Usr"]; }
	               if (!rdr["ExtraDebugInfo"].Equals(DBNull.Value))
				   { _ExtraDebugInfo = (string)rdr["ExtraDebugInfo"]; }
	               if (!rdr["Msg"].Equals(DBNull.Value))
				   { _Msg = (string)rdr["Msg"]; }
	               if (!rdr["DBRelease"].Equals(DBNull.Value))
				   { _DBRelease = (string)rdr["DBRelease"]; }
	               if (!rdr["ProgramName"].Equals(DBNull.Value))
				   { _ProgramName = (string)rdr["ProgramName"]; }
	               if (!rdr["ProgramVersion"].Equals(DBNull.Value))
				   { _ProgramVersion = (string)rdr["ProgramVersion"]; }
				}
				else
				{
					rdr.Close();
					throw new InvalidLookupException("CustomError");
				}
				rdr.Close();                     
            }
            catch (InvalidLookupException)
            {
                // A missing row turns the object into a new one, so the next Commit with changes
                // runs an INSERT; database errors are not caught here and propagate.
                _newObject = true;
            }
        }
        //----------------------------------------------------------------------------------
        /// <summary>
        /// Initializes all instance variables to their default values
        /// </summary>
        private void InitDefaults()
        {
            // A fresh collection drops every recorded change; _storedGUID and _newObject are left
            // as they are.
            cpc = new ChangedPropertyCollection();
            _CreatedDate = DateTime.MinValue;
            this._GUID = Guid.Empty;
            _Usr = null;
            _ExtraDebugInfo = null;
            _Msg = null;
            _DBRelease = null;
            _ProgramName = null;
            _ProgramVersion = null;
            logger = LoggerFactory.Instance.CreateLogger();
        }
		#endregion
        #region Search
        /// <summary>
        /// Converts the list to an array for the params overload; a null list throws
        /// NullReferenceException.
        /// </summary>
        public static List<CustomError> Search(List<ColumnComparison> ccs) { return Search(ccs.ToArray()); }
        public static List<CustomError> Search(params ColumnComparison[] ccs)
        {
            StringBuilder strb = new StringBuilder();
            strb.Append("SELECT ");
            strb.Append("[GUID] ");
            strb.Append("FROM CustomError ");
            List<DbParameter> paramList = new List<DbParameter>();
            // With no comparisons there is no WHERE clause, so every row in the table is returned.
            if (ccs.Length > 0)
            {
                strb.Append("WHERE ");
                for (int i = 0; i < ccs.Length; i++)
                {
                    ColumnComparison cc = ccs[i];
                    // Comparisons are joined with AND, and each placeholder takes the comparison's
                    // index as a suffix, so two comparisons on Msg become @Msg0 and @Msg1 and do
                    // not clash. The column name and operator text go into the SQL as given.
                    if ((i+1) < ccs.Length)
                    { strb.Append(cc.ColumnName + " " + cc.OperatorString + "@" + cc.ColumnName + i + " AND "); }
                    else
                    { strb.Append(cc.ColumnName + " " + cc.OperatorString + "@" + cc.ColumnName + i); }
                    //write parameter information
                    DbParameter param = DatabaseFactory.Instance.CreateParameter();
                    param.ParameterName = "@" + cc.ColumnName + i;
                    param.Value = cc.Value;
                    paramList.Add(param);
                }
            }
            List<CustomError> retCol = new List<CustomError>();
            DbConnection conn = null;
            try
            {
                conn = DatabaseFactory.Instance.GetSharedConnection();
                // GUIDs are collected first and the reader is disposed before any object is built,
                // because each CustomError constructor opens its own reader on the shared
                // connection.
                List<object[]> GUIDs = new List<object[]>();
                using (DbDataReader rdr = DatabaseFactory.Instance.CreateSqlHelper().ExecuteReader(conn, CommandType.Text, strb.ToString(), paramList.ToArray()))
                {                  
                    while (rdr.Read())
                    {   
                        Guid GUID = (Guid)rdr["GUID"];
                        GUIDs.Add(new object[] { GUID });
                    }
                }
                // Runs one more query per match; if a row vanishes between the two steps, the
                // constructor's InvalidLookupException is not caught here and propagates.
                foreach (object[] os in GUIDs)
                {
                    CustomError thisCustomError = new CustomError((Guid)os[0]);
                    retCol.Add(thisCustomError);
                }
            }
            catch (DbException e)
            {
                // Database errors are logged and then rethrown as a ZenvedexException, with the
                // original exception passed along.
                LoggerFactory.Instance.CreateLogger().Log("CRUD",e.Message,LogType.Error);
                throw new ZenvedexException("CustomError", e);
            }
            
            return retCol;
        }
        
        #endregion
        #region Properties
        /// <summary>
        /// Returns the ChangedPropertyCollection for this object
        /// </summary>
        public ChangedPropertyCollection ChangedProperties { get { return cpc; } }
        public virtual string TableName { get { return "CustomError"; } }
        public virtual DateTime CreatedDate
        {
            get { 
                    if (_CreatedDate == DateTime.MinValue)
                    { return DateTime.MinValue; }
                    return _CreatedDate; 
				}
            // The old value is read through the getter before the field changes, so cpc receives
            // the old and the new value together.
            set { cpc.Add("CreatedDate", CreatedDate, value); _CreatedDate = value; }
        }
        public virtual Guid GUID
        {
            get { if (this._GUID == Guid.Empty) { return Guid.Empty; } return this._GUID; }
            // Changing GUID marks it for the next Commit; for a saved object the UPDATE sets the
            // new key while its WHERE clause still uses _storedGUID.
            set { cpc.Add("GUID", GUID, value); this._GUID = value;}
        }
        public virtual string Usr
        {
            get { 
                    if (_Usr == null) 
                    { return null; }
                    return _Usr;
				}
            set
            {
                // The change is recorded with the full value before truncation, while the field
                // keeps at most 4 characters; Commit reads the property, so the database receives
                // the truncated text, e.g. "ABCDEFG" is stored as "ABCD".
                cpc.Add("Usr", Usr, value);
                _Usr = value;
                if ((value != null) && (value.Length > 4))
		        {
			        _Usr = _Usr.Substring(0, 4);
		        }
            }
        }
        public virtual string ExtraDebugInfo
        {
            get { 
                    if (_ExtraDebugInfo == null) 
                    { return null; }
                    return _ExtraDebugInfo;
				}
            set
            {
                // Cut to 2000 characters after the full value is recorded as the change.
                cpc.Add("ExtraDebugInfo", ExtraDebugInfo, value);
                _ExtraDebugInfo = value;
                if ((value != null) && (value.Length > 2000))
		        {
			        _ExtraDebugInfo = _ExtraDebugInfo.Substring(0, 2000);
		        }
            }
        }
        public virtual string Msg
        {
            get { 
                    if (_Msg == null) 
                    { return null; }
                    return _Msg;
				}
            set
            {
                // Cut to 2000 characters after the full value is recorded as the change.
                cpc.Add("Msg", Msg, value);
                _Msg = value;
                if ((value != null) && (value.Length > 2000))
		        {
			        _Msg = _Msg.Substring(0, 2000);
		        }
            }
        }
        public virtual string DBRelease
        {
            get { 
                    if (_DBRelease == null) 
                    { return null; }
                    return _DBRelease;
				}
            set
            {
                // Cut to 20 characters after the full value is recorded as the change.
                cpc.Add("DBRelease", DBRelease, value);
                _DBRelease = value;
                if ((value != null) && (value.Length > 20))
		        {
			        _DBRelease = _DBRelease.Substring(0, 20);
		        }
            }
        }
        public virtual string ProgramName
        {
            get { 
                    if (_ProgramName == null) 
                    { return null; }
                    return _ProgramName;
				}
            set
            {
                // Cut to 50 characters after the full value is recorded as the change.
                cpc.Add("ProgramName", ProgramName, value);
                _ProgramName = value;
                if ((value != null) && (value.Length > 50))
		        {
			        _ProgramName = _ProgramName.Substring(0, 50);
		        }
            }
        }
        public virtual string ProgramVersion
        {
            get { 
                    if (_ProgramVersion == null) 
                    { return null; }
                    return _ProgramVersion;
				}
            set
            {
                // Cut to 20 characters after the full value is recorded as the change.
                cpc.Add("ProgramVersion", ProgramVersion, value);
                _ProgramVersion = value;
                if ((value != null) && (value.Length > 20))
		        {
			        _ProgramVersion = _ProgramVersion.Substring(0, 20);
		        }
            }
        }

	    /// <summary>
	    /// Read by Commit to choose between INSERT and UPDATE, and by Delete to skip objects that
	    /// have no row.
	    /// </summary>
	    public bool NewObject { get { return _newObject; } }
        #endregion
    }
}
