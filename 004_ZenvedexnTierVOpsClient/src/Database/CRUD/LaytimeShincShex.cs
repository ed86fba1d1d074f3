using System;
using System.Collections.Generic;
using System.Text;
using System.Data.Common;
using System.Data;
using Zenvedex.nTier.VOps.Client.Database.Tools;
using Zenvedex.nTier.VOps.Client.Runtime;
using Zenvedex.nTier.VOps.Client.Logging;
using ChangedPropertyCollection = Zenvedex.Database.Tools.ChangedPropertyCollection;

namespace Zenvedex.nTier.VOps.Client.Database.CRUD
{
	///<summary>
	///Warning, changes to this class will be overwritten with next release!
	///A "deletesql" method could not be created for this class since the table has not the right structure.
	///Please check the following structure:
	///		Type: PrimaryKey="False", IsNullable="True"
	///		TimeFrom: PrimaryKey="False", IsNullable="True"
	///		DayFrom: PrimaryKey="False", IsNullable="True"
	///		TimeTo: PrimaryKey="False", IsNullable="True"
	///		DayTo: PrimaryKey="False", IsNullable="True"
	///</summary>
	public class LaytimeShincShex:ISqlObject
	{
		private ChangedPropertyCollection cpc;
		
		private string _Type;
		private string _TimeFrom;
		private string _DayFrom;
		private string _TimeTo;
		private string _DayTo;
		private int? _UserEntered;
		private string _Description;
		
		private bool _newObject;
		
		private ILogger logger;
		
				///<summary>
		///Default constructor to initialize with default values/instanciate an object of this type.
		///Check if the object should be added to the sqlobject handler.
		///</summary>
		public LaytimeShincShex(bool addToSqlObjectHandler)
		{
			InitDefaults();
			
			_newObject=true;
			
							// When registered, the object is committed by SqlObjectHandler
							// together with other pending objects, not by the caller.
							if(addToSqlObjectHandler) 
					SqlObjectHandler.Add(this, Tools.SqlObjectHandler.Type.Commit);
		}
		
		///<summary>
		///Default constructor to initialize with default values/instanciate an object of this type
		///</summary>
		public LaytimeShincShex():this(false)
		{
		}
		
				///<summary>
		///Commits the changes of a new object to the database as an insert.
		///</summary>
		public virtual void Commit(DbCommand cmdOrNull)
		{
						
			List<ChangedPropertyCollection.ChangedProperty> changedProps=cpc.GetChangedProperties();
			// Commit does nothing when no property has changed. An object loaded by Search has
			// NewObject false, so changes to it are never written.
			if(changedProps==null||changedProps.Count<=0)
				return;
			
						if(NewObject)
				Insert(cmdOrNull);
		}
		///<summary>
		///Inserts this object into the database as a new row.
		///</summary>
		private void Insert(DbCommand cmdOrNull)
		{
			StringBuilder insertSql=new StringBuilder();
			insertSql.Append("INSERT INTO [LaytimeShincShex] (");
	
			//Get Values to handle
			List<ChangedPropertyCollection.ChangedProperty> changedProps=cpc.GetChangedProperties();
			// The column list and the VALUES list come from the same changedProps list in the same
			// order, so each column lines up with its parameter.
			for(int i=0; i< changedProps.Count; i++)
			{
				ChangedPropertyCollection.ChangedProperty cp= changedProps[i];
				if(i+1 < changedProps.Count)
				{
					insertSql.Append("[" + cp.PropertyName + "], ");
				}
				else
				{
					insertSql.Append("[" + cp.PropertyName + "] ");
				}
			}
			insertSql.Append(")VALUES(");
			
            for (int i = 0; i < changedProps.Count; i++)
            {
                ChangedPropertyCollection.ChangedProperty cp = changedProps[i];
                if (i + 1 < changedProps.Count)
                {
                    insertSql.Append("@" + cp.PropertyName + ",");
                }
                else
                {
                    insertSql.Append("@" + cp.PropertyName);
                }
            }
			insertSql.Append(")");
							
			List<DbParameter> paramList=new List<DbParameter>();
			
						
						
			// A parameter is created only for a property that changed. Any new property needs the
			// same entry here as well as a name in the lists above.
			ChangedPropertyCollection.ChangedProperty changedType=cpc.HasPropertyChanged("Type");
			if(changedType!=null)
			{
				DbParameter paraType=DatabaseFactory.Instance.CreateParameter();
				paraType.ParameterName="@Type"; 
				paraType.Value=Type;
				paramList.Add(paraType);
			}
						
						
			ChangedPropertyCollection.ChangedProperty changedTimeFrom=cpc.HasPropertyChanged("TimeFrom");
			if(changedTimeFrom!=null)
			{
				DbParameter paraTimeFrom=DatabaseFactory.Instance.CreateParameter();
				paraTimeFrom.ParameterName="@TimeFrom"; 
				paraTimeFrom.Value=TimeFrom;
				paramList.Add(paraTimeFrom);
			}
						
						
			ChangedPropertyCollection.ChangedProperty changedDayFrom=cpc.HasPropertyChanged("DayFrom");
			if(changedDayFrom!=null)
			{
				DbParameter paraDayFrom=DatabaseFactory.Instance.CreateParameter();
				paraDayFrom.ParameterName="@DayFrom"; 
				paraDayFrom.Value=DayFrom;
				paramList.Add(paraDayFrom);
			}
						
						
			ChangedPropertyCollection.ChangedProperty changedTimeTo=cpc.HasPropertyChanged("TimeTo");
			if(changedTimeTo!=null)
			{
				DbParameter paraTimeTo=DatabaseFactory.Instance.CreateParameter();
				paraTimeTo.ParameterName="@TimeTo"; 
				paraTimeTo.Value=TimeTo;
				paramList.Add(paraTimeTo);
			}
						
						
			ChangedPropertyCollection.ChangedProperty changedDayTo=cpc.HasPropertyChanged("DayTo");
			if(changedDayTo!=null)
			{
				DbParameter paraDayTo=DatabaseFactory.Instance.CreateParameter();
				paraDayTo.ParameterName="@DayTo"; 
				paraDayTo.Value=DayTo;
				paramList.Add(paraDayTo);
			}
						
						
			ChangedPropertyCollection.ChangedProperty changedUserEntered=cpc.HasPropertyChanged("UserEntered");
			if(changedUserEntered!=null)
			{
				DbParameter paraUserEntered=DatabaseFactory.Instance.CreateParameter();
				paraUserEntered.ParameterName="@UserEntered"; 
				paraUserEntered.Value=UserEntered;
				paramList.Add(paraUserEntered);
			}
						
						
			ChangedPropertyCollection.ChangedProperty changedDescription=cpc.HasPropertyChanged("Description");
			if(changedDescription!=null)
			{
				DbParameter paraDescription=DatabaseFactory.Instance.CreateParameter();
				paraDescription.ParameterName="@Description"; 
				paraDescription.Value=Description;
				paramList.Add(paraDescription);
			}
						DbConnection connection;
			if(cmdOrNull == null)
				connection = DatabaseFactory.Instance.GetSharedConnection();
			else
				connection = cmdOrNull.Connection;
			
			// A command that carries a transaction makes the insert part of that transaction.
			// Otherwise it runs on the command's own connection, or on the shared one when no
			// command is given.
			if(cmdOrNull != null && cmdOrNull.Transaction != null) 
			{
				//Use given DbCommand Object to execute the command -> within transaction
				DatabaseFactory.Instance.CreateSqlHelper()
				                        .ExecuteNonQuery(cmdOrNull.Transaction,
				                                  CommandType.Text, 
				                                  insertSql.ToString(),
				                                  paramList.ToArray());
			}
			else 
			{
				DatabaseFactory.Instance.CreateSqlHelper()
				                        .ExecuteNonQuery(connection, 
				                                  CommandType.Text, 
				                                  insertSql.ToString(),
				                                  paramList.ToArray());
			}
            
			 
        
		// Clearing the changes and the new flag makes a second Commit do nothing, so the same row
		// is not inserted twice.
		cpc.Clear();
		_newObject=false;
		}

				///<summary>
		///Deletion is not supported for this table since it has no primary key.
		///</summary>
		///<exception cref="ZenvedexException">Always thrown.</exception>
        public virtual void Delete(DbCommand cmdOrNull)
        {
            // The table has no key column that could name a single row, so a row cannot be
            // deleted.
            throw new Runtime.ZenvedexException();
        }

		///<summary>
		///Reloading is not supported for this table since it has no primary key.
		///</summary>
		///<exception cref="ZenvedexException">Always thrown.</exception>
		public virtual void ReloadAllData()
		{
           throw new Runtime.ZenvedexException();
		}
				
		///<summary>
		///Wrapping class for the constructors.
		///</summary>
		private void InitDefaults()
		{
		cpc=new ChangedPropertyCollection();
		_Type=null;
		_TimeFrom=null;
		_DayFrom=null;
		_TimeTo=null;
		_DayTo=null;
		_UserEntered=null;
		_Description=null;
			logger=LoggerFactory.Instance.CreateLogger();
		}
		
						
		///<summary>
		///Searches and reads maximum appearence of (not null) rows. If you need to get all rows, just pass an empty List<ColumnComparison>. The search only passes on equal comparisons!
		///</summary>
		public static List<LaytimeShincShex> Search(List<ColumnComparison> ccs)
		{
			return Search(ccs.ToArray());
		}
		
		///<summary>
		///Searches and reads maximum appearence of (not null) rows. If you need to get all rows, just pass an empty ColumnComparison[]. The search only passes on equal comparisons!
		///</summary>
		public static List<LaytimeShincShex> Search(params ColumnComparison[] ccs)
		{
			StringBuilder selectSql = new StringBuilder();
			selectSql.Append("SELECT "); 
			selectSql.Append("[Type],[TimeFrom],[DayFrom],[TimeTo],[DayTo],[UserEntered],[Description] ");
			selectSql.Append("FROM LaytimeShincShex ");
			
			List<DbParameter> paramList= new List<DbParameter>();
			// The conditions are joined with AND. Adding the loop index to each parameter name
			// keeps names distinct when one column appears twice, for example @Type0 and @Type1.
			if(ccs.Length > 0)
			{
				selectSql.Append("WHERE ");
				for(int i=0; i < ccs.Length; i++)
				{
					ColumnComparison columnComparison=ccs[i];
					if(i+1 < ccs.Length)
					{
						// The column name and operator are put into the SQL as they are. Only the
						// value goes in as a parameter.
						selectSql.Append(columnComparison.ColumnName + " "
						+ columnComparison.OperatorString + "@" 
						+ columnComparison.ColumnName + i+" AND ");
					}
					else
					{
						selectSql.Append(columnComparison.ColumnName + " "
						+ columnComparison.OperatorString + "@" 
						+ columnComparison.ColumnName + i);
					}
					
					DbParameter parameter = DatabaseFactory.Instance.CreateParameter();
					parameter.ParameterName = "@" + columnComparison.ColumnName + i;
					parameter.Value = columnComparison.Value; 
					paramList.Add(parameter); 
				}  
			}
			
			
    // The shared connection is not closed here. On success only the reader is closed.
    List<LaytimeShincShex> resultList = new List<LaytimeShincShex>();
    DbConnection connection=null;
    DbDataReader reader=null;
    try   
    {
        connection = DatabaseFactory.Instance.GetSharedConnection(); 
        
        reader = DatabaseFactory.Instance.CreateSqlHelper().ExecuteReader(connection, 
                                                       CommandType.Text,
                                                       selectSql.ToString(),
                                                       paramList.ToArray());
        while (reader.Read())
        {
			object tpeValue=reader["Type"];
			object tmeFromValue=reader["TimeFrom"];
			object dayFromValue=reader["DayFrom"];
			object tmeToValue=reader["TimeTo"];
			object dayToValue=reader["DayTo"];
			object userEnteredValue=reader["UserEntered"];
			object descriptionValue=reader["Description"];
            // The parameterless constructor does not register the row with SqlObjectHandler.
            // Fields are set directly so the loaded values do not show up as changes.
            LaytimeShincShex resultObject = new LaytimeShincShex();
            			if(!tpeValue.Equals(DBNull.Value))
			{
				resultObject._Type = (string)tpeValue;
			} 
            			if(!tmeFromValue.Equals(DBNull.Value))
			{
				resultObject._TimeFrom = (string)tmeFromValue;
			} 
            			if(!dayFromValue.Equals(DBNull.Value))
			{
				resultObject._DayFrom = (string)dayFromValue;
			} 
            			if(!tmeToValue.Equals(DBNull.Value))
			{
				resultObject._TimeTo = (string)tmeToValue;
			} 
            			if(!dayToValue.Equals(DBNull.Value))
			{
				resultObject._DayTo = (string)dayToValue;
			} 
            			if(!userEnteredValue.Equals(DBNull.Value))
			{
				// This cast assumes the column is read back as a 32-bit int.
				resultObject._UserEntered = (int)userEnteredValue;
			} 
            			if(!descriptionValue.Equals(DBNull.Value))
			{
				resultObject._Description = (string)descriptionValue;
			} 
            resultList.Add(resultObject);
        }
        reader.Close(); 
         
    }
    catch(DbException dbException)
    {
        try
        {
            if(reader != null)
                reader.Close();            
        }
        catch{}     
        LoggerFactory.Instance.CreateLogger().Log("GRUD", dbException.Message, LogType.Error);
        throw new Runtime.ZenvedexException("LaytimeShincShex",dbException);
    }

     
        return resultList;
		}
		
				
				///<summary>
		///Gets a changedpropertycollection for this object to determine which properties has been changed since the definition of this object.
		///</summary>
		public ChangedPropertyCollection ChangedProperties
		{
			get { return cpc; }
		}

		///<summary>
		///Gets the name of this table in the database.
		///</summary>
		public virtual string TableName
		{
			get { return "LaytimeShincShex"; }
		}
		
				
						///<summary>
		///Gets and sets the Type's value for this DTO.
		///</summary>
		public virtual string Type
		{
			get
			{
				if(_Type==null)
					return null;
				return _Type;
			}
			set
			{
								// The change is recorded with the old and new values before the
								// value is cut to length. The stored value is then limited to 10
								// chars to match the column.
								cpc.Add("Type", Type, value);
				_Type=value;
				if(value != null && value.Length > 10)
				{
					_Type = _Type.Substring(0,  10);
				}
			}
		}
		
						///<summary>
		///Gets and sets the TimeFrom's value for this DTO.
		///</summary>
		public virtual string TimeFrom
		{
			get
			{
				if(_TimeFrom==null)
					return null;
				return _TimeFrom;
			}
			set
			{
								cpc.Add("TimeFrom", TimeFrom, value);
				_TimeFrom=value;
				// The value is limited to 5 chars, for example "08:00".
				if(value != null && value.Length > 5)
				{
					_TimeFrom = _TimeFrom.Substring(0,  5);
				}
			}
		}
		
						///<summary>
		///Gets and sets the DayFrom's value for this DTO.
		///</summary>
		public virtual string DayFrom
		{
			get
			{
				if(_DayFrom==null)
					return null;
				return _DayFrom;
			}
			set
			{
								cpc.Add("DayFrom", DayFrom, value);
				_DayFrom=value;
				// The value is limited to 3 chars, for example "Sat".
				if(value != null && value.Length > 3)
				{
					_DayFrom = _DayFrom.Substring(0,  3);
				}
			}
		}
		
						///<summary>
		///Gets and sets the TimeTo's value for this DTO.
		///</summary>
		public virtual string TimeTo
		{
			get
			{
				if(_TimeTo==null)
					return null;
				return _TimeTo;
			}
			set
			{
								cpc.Add("TimeTo", TimeTo, value);
				_TimeTo=value;
				if(value != null && value.Length > 5)
				{
					_TimeTo = _TimeTo.Substring(0,  5);
				}
			}
		}
		
						///<summary>
		///Gets and sets the DayTo's value for this DTO.
		///</summary>
		public virtual string DayTo
		{
			get
			{
				if(_DayTo==null)
					return null;
				return _DayTo;
			}
			set
			{
								cpc.Add("DayTo", DayTo, value);
				_DayTo=value;
				if(value != null && value.Length > 3)
				{
					_DayTo = _DayTo.Substring(0,  3);
				}
			}
		}
		
						///<summary>
		///Gets and sets the UserEntered's value for this DTO.
		///</summary>
		public virtual int? UserEntered
		{
			get
			{
				if(!_UserEntered.HasValue)
					return null;
				return _UserEntered;
			}
			set
			{
								cpc.Add("UserEntered", UserEntered, value);
				_UserEntered=value;
			}
		}
		
						///<summary>
		///Gets and sets the Description's value for this DTO.
		///</summary>
		public virtual string Description
		{
			get
			{
				if(_Description==null)
					return null;
				return _Description;
			}
			set
			{
								cpc.Add("Description", Description, value);
				_Description=value;
				// Longer text is cut to 50 chars with no error.
				if(value != null && value.Length > 50)
				{
					_Description = _Description.Substring(0,  50);
				}
			}
		}
		
		
				///<summary>
		///Gets if the current object is new.
		///</summary>
		public bool NewObject
		{
			get { return _newObject; }
		}
	}
}
