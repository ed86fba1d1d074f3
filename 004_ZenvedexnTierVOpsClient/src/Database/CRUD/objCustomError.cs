/*
 * Maps one row of the CustomError table to an object that tracks its own edits and writes them
 * back. The GUID constructor loads a row through the shared connection, and the other constructors
 * start an unsaved object. Both paths call InitDefaults first, which creates the change collection
 * that every property setter writes into. Commit reads that collection and sends only the changed
 * columns: an INSERT through Insert while NewObject is true, otherwise an UPDATE keyed on the last
 * saved GUID. It then clears the collection. Delete and ReloadAllData work by GUID, and the static
 * Search returns one loaded CustomError per matching row.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using Zenvedex.nTier.VOps.Client.Logging;
using Zenvedex.nTier.VOps.Client.Runtime;
using Zenvedex.nTier.VOps.Client.Database.Tools;
using ChangedPropertyCollection = Zenvedex.Database.Tools.ChangedPropertyCollection;

namespace Zenvedex.nTier.VOps.Client.Database.CRUD
{
	public abstract class objCustomError : ISqlObject
	{
	
		#region Private members
		/// <summary>
		/// Records each property write as a name with its old and new values; Commit and Insert
		/// build their column lists from it, so a field assigned directly rather than through its
		/// property is never written.
		/// </summary>
		private ChangedPropertyCollection cpc;
		private DateTime		_CreatedDate;
		/// <summary>
		/// Current key, which may be edited through the GUID property before a commit.
		/// </summary>
		private Guid		_GUID;
		/// <summary>
		/// Key of the row as last read or written, used in the UPDATE's WHERE clause so that a
		/// changed GUID can still find its row.
		/// </summary>
		private Guid		_storedGUID;
		private string		_Usr;
		private string		_ExtraDebugInfo;
		private string		_Msg;
		private string		_DBRelease;
		private string		_ProgramName;
		private string		_ProgramVersion;
		/// <summary>
		/// Chooses INSERT over UPDATE in Commit and makes Delete do nothing while true.
		/// </summary>
		private bool _newObject;
		
		protected ILogger	logger;
		#endregion
		
		#region Constructors
		/// <summary>
		/// Constructor used to create a new object.
		/// </summary>
		/// <param name="addToSqlObjectHandler">If true then the object will automatically save/delete itself in a transaction</param>
		public objCustomError( bool addToSqlObjectHandler )
		{
			// InitDefaults must run before anything else, because it creates the change collection
			// that setters and Commit use.
			InitDefaults();
			_newObject = true;
			// Registration with SqlObjectHandler happens after the defaults are set, so the
			// handler receives a fully initialised object.
			if( addToSqlObjectHandler )
				SqlObjectHandler.Add( this, SqlObjectHandler.Type.Commit );
		}
		/// <summary>
		/// Constructor used to create a new object.
		/// The object will not automatically save/delete itself in a transsaction.
		/// </summary>
		public objCustomError() : this( false )
		{
		}

		/// <summary>
		/// Constructor used to retrieve an existing object.
		/// </summary>
		/// <param name="in_GUID"></param>
		/// <param name="bAddToSqlObjectHandler">If true then the object will automatically save/delete itself in a transaction</param>
		public objCustomError( Guid in_GUID, bool bAddToSqlObjectHandler )
		{
			InitDefaults();
			// The key fields are set directly rather than through GUID, so loading records no
			// change and a freshly loaded object has nothing to commit.
			this._GUID = in_GUID ;
			_storedGUID = in_GUID;

			string strQuery = "SELECT [CreatedDate],[Usr],[ExtraDebugInfo],[Msg],[DBRelease],[ProgramName],[ProgramVersion] FROM [CustomError] WHERE [GUID] = @GUID;";
			List<DbParameter> parameters = new List<DbParameter>();
			DbParameter p = DatabaseFactory.Instance.CreateParameter();
			p.ParameterName = "@GUID";
			p.Value = GUID;
			parameters.Add( p );
		
			// Only p is passed to the helper, and the query runs on the shared connection.
			DbDataReader reader = DatabaseFactory.Instance.CreateSqlHelper().ExecuteReader( DatabaseFactory.Instance.GetSharedConnection(), CommandType.Text, strQuery, p );
			
			// Only the first row is read; GUID is expected to identify at most one row.
			if( reader.Read() )
			{
				// A NULL column leaves the default set by InitDefaults, for example
				// DateTime.MinValue for CreatedDate or null for the strings.
				if( !reader["CreatedDate"].Equals(DBNull.Value) )
					_CreatedDate = (System.DateTime)reader["CreatedDate"]; 
				if( !reader["Usr"].Equals(DBNull.Value) )
					_Usr = (string)reader["Usr"]; 
				if( !reader["ExtraDebugInfo"].Equals(DBNull.Value) )
					_ExtraDebugInfo = (string)reader["ExtraDebugInfo"]; 
				if( !reader["Msg"].Equals(DBNull.Value) )
					_Msg = (string)reader["Msg"]; 
				if( !reader["DBRelease"].Equals(DBNull.Value) )
					_DBRelease = (string)reader["DBRelease"]; 
				if( !reader["ProgramName"].Equals(DBNull.Value) )
					_ProgramName = (string)reader["ProgramName"]; 
				if( !reader["ProgramVersion"].Equals(DBNull.Value) )
					_ProgramVersion = (string)reader["ProgramVersion"]; 
			}
			else
			{
				// The reader is closed before throwing so the shared connection is not left with
				// an open reader.
				reader.Close();
				throw new InvalidLookupException( "CustomError" );
			}

			reader.Close();

			if( bAddToSqlObjectHandler )
				SqlObjectHandler.Add( this, SqlObjectHandler.Type.Commit );

			// Set last, so an object only counts as existing once its row has been read.
			_newObject = false;
		}
		/// <summary>
		/// Constructor used to retrieve an already existing object.
		/// The object will not automatically save/delete itself in a transsaction.
		/// </summary>
		public objCustomError( Guid in_GUID ) : this( in_GUID, false)
		{ }

		/// <summary>
		/// Turns a missing row into a null result: the InvalidLookupException from the GUID
		/// constructor is logged under "CRUD" and swallowed, while other exceptions still
		/// propagate.
		/// </summary>
		public static CustomError GetInstance( Guid in_GUID )
		{
			try { return new Zenvedex.nTier.VOps.Client.Database.CRUD.CustomError( in_GUID ); }
			catch( InvalidLookupException ex )
			{ 
				LoggerFactory.Instance.CreateLogger().Log( "CRUD", ex.Message, LogType.Error );
				return null; 
			}
		}
		#endregion
		
		#region Main methods

		/// <summary>
		/// Saves the object to the database.
		/// </summary>
		public virtual void Commit( DbCommand cmdOrNull )
		{
			// A null or empty list means nothing was set since the last load or commit, so the
			// method returns without touching the database, even for a new object.
			List<ChangedPropertyCollection.ChangedProperty> cpcl = cpc.GetChangedProperties();
			// Commit any changes?
			if( cpcl == null || cpcl.Count <= 0 )
				return;

			// New object?
			if( NewObject ) 
			{
				// A new object goes to Insert, which also clears the change collection and ends
				// the new state.
				Insert( cmdOrNull );
				return;
			}

			StringBuilder sb = new StringBuilder();
			sb.Append("UPDATE [CustomError] SET ");

			// Create fields
			for( int i=0; i<cpcl.Count; ++i )
			{
				ChangedPropertyCollection.ChangedProperty cp = cpcl[i];
				
				// Commas separate the assignments and a space follows the last one, for example
				// CreatedDate and Msg give "UPDATE [CustomError] SET [CreatedDate] =
				// @CreatedDate,[Msg] = @Msg WHERE [GUID] = @WhereGUID;".
				if( i+1 < cpcl.Count )
					sb.Append("["+cp.PropertyName+"] = @"+cp.PropertyName+ ","); 
				else
					sb.Append("["+cp.PropertyName+"] = @"+cp.PropertyName+ " "); 
			}

			sb.Append("WHERE ");
			sb.Append("[GUID] = @WhereGUID;");

			List<DbParameter> parameters = new List<DbParameter>();
			
			// One parameter is created per changed column, so the names match the placeholders
			// produced by the loop above.
			ChangedPropertyCollection.ChangedProperty cp_CreatedDate = cpc.HasPropertyChanged("CreatedDate");
			if( cp_CreatedDate != null )
			{
				DbParameter CreatedDate = DatabaseFactory.Instance.CreateParameter();
				CreatedDate.ParameterName = "@CreatedDate";
				CreatedDate.Value = this.CreatedDate;
				parameters.Add( CreatedDate );
			}
			ChangedPropertyCollection.ChangedProperty cp_Usr = cpc.HasPropertyChanged("Usr");
			if( cp_Usr != null )
			{
				DbParameter Usr = DatabaseFactory.Instance.CreateParameter();
				Usr.ParameterName = "@Usr";
				Usr.Value = this.Usr;
				parameters.Add( Usr );
			}
			ChangedPropertyCollection.ChangedProperty cp_ExtraDebugInfo = cpc.HasPropertyChanged("ExtraDebugInfo");
			if( cp_ExtraDebugInfo != null )
			{
				DbParameter ExtraDebugInfo = DatabaseFactory.Instance.CreateParameter();
				ExtraDebugInfo.ParameterName = "@ExtraDebugInfo";
				ExtraDebugInfo.Value = this.ExtraDebugInfo;
				parameters.Add( ExtraDebugInfo );
			}
			ChangedPropertyCollection.ChangedProperty cp_Msg = cpc.HasPropertyChanged("Msg");
			if( cp_Msg != null )
			{
				DbParameter Msg = DatabaseFactory.Instance.CreateParameter();
				Msg.ParameterName = "@Msg";
				Msg.Value = this.Msg;
				parameters.Add( Msg );
			}
			ChangedPropertyCollection.ChangedProperty cp_DBRelease = cpc.HasPropertyChanged("DBRelease");
			if( cp_DBRelease != null )
			{
				DbParameter DBRelease = DatabaseFactory.Instance.CreateParameter();
				DBRelease.ParameterName = "@DBRelease";
				DBRelease.Value = this.DBRelease;
				parameters.Add( DBRelease );
			}
			ChangedPropertyCollection.ChangedProperty cp_ProgramName = cpc.HasPropertyChanged("ProgramName");
			if( cp_ProgramName != null )
			{
				DbParameter ProgramName = DatabaseFactory.Instance.CreateParameter();
				ProgramName.ParameterName = "@ProgramName";
				ProgramName.Value = this.ProgramName;
				parameters.Add( ProgramName );
			}
			ChangedPropertyCollection.ChangedProperty cp_ProgramVersion = cpc.HasPropertyChanged("ProgramVersion");
			if( cp_ProgramVersion != null )
			{
				DbParameter ProgramVersion = DatabaseFactory.Instance.CreateParameter();
				ProgramVersion.ParameterName = "@ProgramVersion";
				ProgramVersion.Value = this.ProgramVersion;
				parameters.Add( ProgramVersion );
			}

			// @GUID is always added, which covers the case where GUID itself is among the changed
			// columns.
			DbParameter pkGUID = DatabaseFactory.Instance.CreateParameter();
			pkGUID.ParameterName = "@GUID";
			pkGUID.Value = GUID;
			parameters.Add( pkGUID );
			DbParameter whereGUID = DatabaseFactory.Instance.CreateParameter();
			whereGUID.ParameterName = "@WhereGUID";
			// The WHERE clause uses the stored key, not the current one, so an edited GUID updates
			// the existing row instead of missing it.
			whereGUID.Value = _storedGUID;
			parameters.Add( whereGUID );

			DbConnection cn;

			// A supplied command only lends its connection; with no command the shared connection
			// is used.
			if( cmdOrNull == null )
				cn = DatabaseFactory.Instance.GetSharedConnection();
			else
				cn = cmdOrNull.Connection;

			int success = 0;

			// Execute update
			if( cmdOrNull != null && cmdOrNull.Transaction != null )
				success = DatabaseFactory.Instance.CreateSqlHelper().ExecuteNonQuery( cmdOrNull.Transaction, CommandType.Text, sb.ToString(), parameters.ToArray() );
			else
				success = DatabaseFactory.Instance.CreateSqlHelper().ExecuteNonQuery( cn, CommandType.Text, sb.ToString(), parameters.ToArray() );

			// Zero affected rows means no row still has the stored key, for example because it was
			// deleted elsewhere; the changes stay recorded in that case because the exception
			// comes before the clear.
			if( success == 0 )
				throw new InvalidLookupException("CustomError");
			// Reset state
			cpc.Clear();
			// After a successful update the current key becomes the stored key, so later updates
			// find the row under its new GUID.
			_storedGUID = GUID;
		}

		// Insert new object
		void Insert( DbCommand cmdOrNull )
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("INSERT INTO [CustomError] (");

			// The column list and the VALUES list both iterate over this same list, so their
			// positions line up.
			List<ChangedPropertyCollection.ChangedProperty> cpl = cpc.GetChangedProperties();

			for( int i=0; i<cpl.Count; ++i )
			{
				ChangedPropertyCollection.ChangedProperty cp = cpl[i];
				
				// With Usr and Msg changed in that order, the loops produce "INSERT INTO
				// [CustomError] ([Usr], [Msg] )VALUES(@Usr,@Msg)".
				if( i+1 < cpl.Count )
					sb.Append("["+cp.PropertyName+"], "); 
				else
					sb.Append("["+cp.PropertyName+"] "); 
			}

			sb.Append(")VALUES(");
			
			for( int i=0; i<cpl.Count; ++i )
			{
				ChangedPropertyCollection.ChangedProperty cp = cpl[i];
				
				if( i+1 < cpl.Count )
					sb.Append("@"+cp.PropertyName+","); 
				else
					sb.Append("@"+cp.PropertyName); 
			}

			sb.Append(")");

			List<DbParameter> parameters = new List<DbParameter>();

			ChangedPropertyCollection.ChangedProperty cp_CreatedDate = cpc.HasPropertyChanged("CreatedDate");
			if( cp_CreatedDate != null )
			{
				DbParameter CreatedDate = DatabaseFactory.Instance.CreateParameter();
				CreatedDate.ParameterName = "@CreatedDate";
				CreatedDate.Value = this.CreatedDate;
				parameters.Add( CreatedDate );
			}
			// GUID is written only if it was set through its property; a new object whose key was
			// never assigned sends no GUID column.
			ChangedPropertyCollection.ChangedProperty cp_GUID = cpc.HasPropertyChanged("GUID");
			if( cp_GUID != null )
			{
				DbParameter GUID = DatabaseFactory.Instance.CreateParameter();
				GUID.ParameterName = "@GUID";
				GUID.Value = this.GUID;
				parameters.Add( GUID );
			}
			ChangedPropertyCollection.ChangedProperty cp_Usr = cpc.HasPropertyChanged("Usr");
			if( cp_Usr != null )
			{
				DbParameter Usr = DatabaseFactory.Instance.CreateParameter();
				Usr.ParameterName = "@Usr";
				Usr.Value = this.Usr;
				parameters.Add( Usr );
			}
			ChangedPropertyCollection.ChangedProperty cp_ExtraDebugInfo = cpc.HasPropertyChanged("ExtraDebugInfo");
			if( cp_ExtraDebugInfo != null )
			{
				DbParameter ExtraDebugInfo = DatabaseFactory.Instance.CreateParameter();
				ExtraDebugInfo.ParameterName = "@ExtraDebugInfo";
				ExtraDebugInfo.Value = this.ExtraDebugInfo;
				parameters.Add( ExtraDebugInfo );
			}
			ChangedPropertyCollection.ChangedProperty cp_Msg = cpc.HasPropertyChanged("Msg");
			if( cp_Msg != null )
			{
				DbParameter Msg = DatabaseFactory.Instance.CreateParameter();
				Msg.ParameterName = "@Msg";
				Msg.Value = this.Msg;
				parameters.Add( Msg );
			}
			ChangedPropertyCollection.ChangedProperty cp_DBRelease = cpc.HasPropertyChanged("DBRelease");
			if( cp_DBRelease != null )
			{
				DbParameter DBRelease = DatabaseFactory.Instance.CreateParameter();
				DBRelease.ParameterName = "@DBRelease";
				DBRelease.Value = this.DBRelease;
				parameters.Add( DBRelease );
			}
			ChangedPropertyCollection.ChangedProperty cp_ProgramName = cpc.HasPropertyChanged("ProgramName");
			if( cp_ProgramName != null )
			{
				DbParameter ProgramName = DatabaseFactory.Instance.CreateParameter();
				ProgramName.ParameterName = "@ProgramName";
				ProgramName.Value = this.ProgramName;
				parameters.Add( ProgramName );
			}
			ChangedPropertyCollection.ChangedProperty cp_ProgramVersion = cpc.HasPropertyChanged("ProgramVersion");
			if( cp_ProgramVersion != null )
			{
				DbParameter ProgramVersion = DatabaseFactory.Instance.CreateParameter();
				ProgramVersion.ParameterName = "@ProgramVersion";
				ProgramVersion.Value = this.ProgramVersion;
				parameters.Add( ProgramVersion );
			}

			DbConnection cn;

			if( cmdOrNull == null )
				cn = DatabaseFactory.Instance.GetSharedConnection();
			else
				cn = cmdOrNull.Connection;

			// Execute insert
			if( cmdOrNull != null && cmdOrNull.Transaction != null )
				DatabaseFactory.Instance.CreateSqlHelper().ExecuteNonQuery( cmdOrNull.Transaction, CommandType.Text, sb.ToString(), parameters.ToArray() );
			else
				DatabaseFactory.Instance.CreateSqlHelper().ExecuteNonQuery( cn, CommandType.Text, sb.ToString(), parameters.ToArray() );

			// Reset state
			cpc.Clear();
			// Stores the inserted key so that the next Commit, now an UPDATE, targets this row.
			_storedGUID = GUID;

			// Cleared last, so later commits update instead of inserting again.
			_newObject = false;
		}
		/// <summary>
		/// Deletes a specific object from the database. Not if you create an object and then ask to delete it, it won't find it in the database.
		/// </summary>
		public virtual void Delete( DbCommand cmdOrNull )
		{
			// An unsaved object has no row, so there is nothing to delete and no exception is
			// raised.
			if( NewObject )
				return;

			// The delete uses the current GUID, not the stored one.
			string strQuery = "DELETE FROM [CustomError] WHERE [GUID] = @GUID;";
			List<DbParameter> parameters = new List<DbParameter>();
			DbParameter p = DatabaseFactory.Instance.CreateParameter();
			p.ParameterName = "@GUID";
			p.Value = GUID;
			parameters.Add( p );

			DbConnection cn;

			if( cmdOrNull == null )
				cn = DatabaseFactory.Instance.GetSharedConnection();
			else
				cn = cmdOrNull.Connection;

			int success = 0;

			// Execute delete
			if( cmdOrNull != null && cmdOrNull.Transaction != null )
				success = DatabaseFactory.Instance.CreateSqlHelper().ExecuteNonQuery( cmdOrNull.Transaction, CommandType.Text, strQuery, parameters.ToArray() );
			else
				success = DatabaseFactory.Instance.CreateSqlHelper().ExecuteNonQuery( cn, CommandType.Text, strQuery, parameters.ToArray() );

			// Zero affected rows is reported the same way as a failed lookup.
			if( success == 0 )
				throw new InvalidLookupException("CustomError");
			// Reset state
			cpc.Clear();
		}

		/// <summary>
		/// Reloads the object from the database.
		/// </summary>
		public virtual void ReloadAllData()
		{
			// Reload all data from the database.
				
			if( _newObject )
			{
				// An unsaved object is reset to its defaults, which also replaces the change
				// collection and so discards pending edits.
				InitDefaults();
				return;
			}

			try
			{
				// The lookup uses the current GUID; a NULL column leaves that field's in-memory
				// value unchanged, because defaults are not re-applied here.
				string strQuery = "SELECT [CreatedDate],[Usr],[ExtraDebugInfo],[Msg],[DBRelease],[ProgramName],[ProgramVersion] FROM [CustomError] WHERE [GUID] = @GUID;";
				List<DbParameter> parameters = new List<DbParameter>();
				DbParameter p = DatabaseFactory.Instance.CreateParameter();
				p.ParameterName = "@GUID";
				p.Value = GUID;
				parameters.Add( p );
		
				DbDataReader reader = DatabaseFactory.Instance.CreateSqlHelper().ExecuteReader( DatabaseFactory.Instance.GetSharedConnection(), CommandType.Text, strQuery, p );
				
				if( reader.Read() )
				{
					if( !reader["CreatedDate"].Equals(DBNull.Value) )
						_CreatedDate = (System.DateTime)reader["CreatedDate"]; 
					if( !reader["Usr"].Equals(DBNull.Value) )
						_Usr = (string)reader["Usr"]; 
					if( !reader["ExtraDebugInfo"].Equals(DBNull.Value) )
						_ExtraDebugInfo = (string)reader["ExtraDebugInfo"]; 
					if( !reader["Msg"].Equals(DBNull.Value) )
						_Msg = (string)reader["Msg"]; 
					if( !reader["DBRelease"].Equals(DBNull.Value) )
						_DBRelease = (string)reader["DBRelease"]; 
					if( !reader["ProgramName"].Equals(DBNull.Value) )
						_ProgramName = (string)reader["ProgramName"]; 
					if( !reader["ProgramVersion"].Equals(DBNull.Value) )
						_ProgramVersion = (string)reader["ProgramVersion"]; 
				}
				else
				{
					reader.Close();
					// The exception is caught just below, so a missing row marks the object as new
					// and the next Commit inserts it.
					throw new InvalidLookupException( "CustomError" );
				}

				reader.Close();
			}
			catch( InvalidLookupException ) { _newObject = true; }
		}
		#endregion
	
		#region Support methods
		/// <summary>
		/// This method is internal and must only be relied on by the inherited class Construct.
		/// It creates the necessary objects to let the regular constructors to their work.
		/// Don't mess with the objects that this method creates since that may crash the object.
		/// </summary>
		private void InitDefaults()
		{
			// Init change handler 
			cpc = new Zenvedex.Database.Tools.ChangedPropertyCollection();

			// DateTime.MinValue, Guid.Empty and null are the "not set" values that the property
			// getters compare against.
			_CreatedDate = DateTime.MinValue;
			this._GUID = Guid.Empty;
			_Usr = null;
			_ExtraDebugInfo = null;
			_Msg = null;
			_DBRelease = null;
			_ProgramName = null;
			_ProgramVersion = null;

			// Every instance gets its own logger from the factory.
			logger = LoggerFactory.Instance.CreateLogger();
		}
		/// <summary>
		/// Searches the database and retruns an array of objects that satisfy the search criteras.
		/// </summary>
		/// <param name="ccs">The criteras used for the search.</param>
		/// <returns></returns>
		public static List<Zenvedex.nTier.VOps.Client.Database.CRUD.CustomError> Search( List<ColumnComparison> ccs )
		{
			// Delegates to the params overload, so an empty list searches without a WHERE clause.
			return Search( ccs.ToArray() );
		}

		/// <summary>
		/// Searches the database and returns an array of objects that satisfy the search criteras.
		/// </summary>
		/// <param name="ccs">The criteras used for the search.</param>
		/// <example>This searches the database for a specific object. <br />If you miss a parameter (if you have three columns and only pass two ccs) then you will probably not get the result you desire.<code>
		/// ColumnComparison cc = new ColumnComparison( "Username", Operator.Type.Equal, user );
		/// ColumnComparison cc2 = new ColumnComparison( "Password", Operator.Type.Equal, pass );
		/// Customer[] customers = Customer.Search( cc, cc2 );
		/// if( customers.Length == 0 )
		///		MessageBox.Show( "Wrong username or password!" );
		/// else
		///		this.customer = customers[0];
		/// </code></example>
		/// <returns></returns>
		public static List<Zenvedex.nTier.VOps.Client.Database.CRUD.CustomError> Search( params ColumnComparison[] ccs )
		{

			// Only the keys are selected; each object is then loaded through its own query by the
			// GUID constructor.
			StringBuilder sb = new StringBuilder();
			
			sb.Append("SELECT ");
			sb.Append ("[GUID] ");
			sb.Append("FROM CustomError ");

			List<DbParameter> parameters = new List<DbParameter>();
			
			// Add any search criterias nessecary
			if( ccs.Length > 0 )
				sb.Append("WHERE ");

			for( int i=0; i<ccs.Length; ++i )
			{
				ColumnComparison cc = ccs[i];

				// Each parameter name ends with the comparison's index, so two conditions on one
				// column stay distinct, for example Msg twice gives @Msg0 and @Msg1, joined with
				// AND.
				if( i+1 < ccs.Length ) // Quick hack to make sure to insert AND between the matches.
					sb.Append( cc.ColumnName + " " + cc.OperatorString + "@" + cc.ColumnName + i + " AND " );
				else
					sb.Append( cc.ColumnName + " " + cc.OperatorString + "@" + cc.ColumnName + i );

				DbParameter p = DatabaseFactory.Instance.CreateParameter();
				p.ParameterName = "@"+cc.ColumnName+i;
				p.Value = cc.Value;
				parameters.Add( p );
			}
			

			List<Zenvedex.nTier.VOps.Client.Database.CRUD.CustomError> list = new List<Zenvedex.nTier.VOps.Client.Database.CRUD.CustomError>();
			
			DbConnection cn = null;

			try
			{
				cn = DatabaseFactory.Instance.GetSharedConnection();
				// The keys are collected first and the reader is disposed before any object is
				// built, because each constructor runs its own reader on the same shared
				// connection.
				List<object[]> guids = new List<object[]>();
				using( DbDataReader reader = DatabaseFactory.Instance.CreateSqlHelper().ExecuteReader( cn, CommandType.Text, sb.ToString(), parameters.ToArray() ) )
				{
					while( reader.Read() )
					{
						Guid GUID = (Guid)reader["GUID"];
			guids.Add( new object[] { GUID } );
					}
				}
				foreach( object[] fk in guids )
				{
					// A row deleted between the two steps makes this constructor throw
					// InvalidLookupException, which is not caught here.
					CustomError o = new CustomError( (Guid)fk[0] );
					list.Add( o );
				}
			}
			catch( DbException dbe ) 
			{ 
				// Database errors are logged under "CRUD" and rethrown wrapped in a
				// ZenvedexException with the original as its inner exception.
				LoggerFactory.Instance.CreateLogger().Log( "CRUD", dbe.Message, LogType.Error ); 
				throw new ZenvedexException( "CustomError", dbe ); 
			}

			return list;
		}
		#endregion
		
		#region Properties

		/// <summary>
		/// Exposes the live collection, not a copy, so outside changes to it alter what Commit
		/// writes.
		/// </summary>
		public ChangedPropertyCollection ChangedProperties { get { return cpc; } }

		public virtual String TableName { get { return "CustomError"; } }

		
		public virtual DateTime CreatedDate
		{
			get
			{ 
				// Both branches return the field's value, DateTime.MinValue standing for "not
				// set".
				if( _CreatedDate == DateTime.MinValue )
					return DateTime.MinValue; 

				return _CreatedDate; 
			}
			set
			{
				// The old value is read through the getter before the assignment, so the
				// collection holds both the previous and the new value.
				cpc.Add("CreatedDate" , CreatedDate , value); // Save the changes!

				_CreatedDate = value;
			}
		}
		
		public virtual Guid GUID
		{
			get
			{ 
				if( this._GUID == Guid.Empty )
					return Guid.Empty; 

				return this._GUID; 
			}
			set
			{
				// Changing GUID makes the next UPDATE set a new key while still matching the row
				// by the stored key.
				cpc.Add("GUID" , GUID , value); // Save the changes!

				this._GUID = value;
			}
		}
		
		public virtual string Usr
		{
			get
			{ 
				if( _Usr == null )
					return null; 

				return _Usr; 
			}
			set
			{
				// The change is recorded with the value as given, while the field keeps at most 4
				// characters.
				cpc.Add("Usr" , Usr , value); // Save the changes!

				_Usr = value;
				// Cuts to 4 characters, for example "ABCDEF" is stored as "ABCD"; null and shorter
				// strings are kept unchanged.
				if( value != null && value.Length > 4)
					_Usr = _Usr.Substring( 0,  4  );
			}
		}
		
		public virtual string ExtraDebugInfo
		{
			get
			{ 
				if( _ExtraDebugInfo == null )
					return null; 

				return _ExtraDebugInfo; 
			}
			set
			{
				cpc.Add("ExtraDebugInfo" , ExtraDebugInfo , value); // Save the changes!

				_ExtraDebugInfo = value;
				// Values longer than 2000 characters keep only their first 2000.
				if( value != null && value.Length > 2000)
					_ExtraDebugInfo = _ExtraDebugInfo.Substring( 0,  2000  );
			}
		}
		
		public virtual string Msg
		{
			get
			{ 
				if( _Msg == null )
					return null; 

				return _Msg; 
			}
			set
			{
				cpc.Add("Msg" , Msg , value); // Save the changes!

				_Msg = value;
				// Same 2000-character limit as ExtraDebugInfo; the collection still records the
				// untruncated value.
				if( value != null && value.Length > 2000)
					_Msg = _Msg.Substring( 0,  2000  );
			}
		}
		
		public virtual string DBRelease
		{
			get
			{ 
				if( _DBRelease == null )
					return null; 

				return _DBRelease; 
			}
			set
			{
				cpc.Add("DBRelease" , DBRelease , value); // Save the changes!

				_DBRelease = value;
				// Limit of 20 characters; a 25-character release string keeps its first 20.
				if( value != null && value.Length > 20)
					_DBRelease = _DBRelease.Substring( 0,  20  );
			}
		}
		
		public virtual string ProgramName
		{
			get
			{ 
				if( _ProgramName == null )
					return null; 

				return _ProgramName; 
			}
			set
			{
				cpc.Add("ProgramName" , ProgramName , value); // Save the changes!

				_ProgramName = value;
				// Limit of 50 characters; a 60-character name is stored as its first 50.
				if( value != null && value.Length > 50)
					_ProgramName = _ProgramName.Substring( 0,  50  );
			}
		}
		
		public virtual string ProgramVersion
		{
			get
			{ 
				if( _ProgramVersion == null )
					return null; 

				return _ProgramVersion; 
			}
			set
			{
				cpc.Add("ProgramVersion" , ProgramVersion , value); // Save the changes!

				_ProgramVersion = value;
				// Limit of 20 characters, the same as DBRelease.
				if( value != null && value.Length > 20)
					_ProgramVersion = _ProgramVersion.Substring( 0,  20  );
			}
		}
		
		/// <summary>
		/// True from the creating constructors until Insert succeeds, and again after ReloadAllData
		/// finds no row.
		/// </summary>
		public bool NewObject { get { return _newObject; } }

		#endregion
	}
}
