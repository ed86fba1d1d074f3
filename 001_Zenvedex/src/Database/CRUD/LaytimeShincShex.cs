/*
 * Maps rows of the LaytimeShincShex table to objects, with inserts driven by a
 * ChangedPropertyCollection that every setter feeds. Commit turns the recorded property names into
 * an INSERT that lists only those columns and binds their current values. Search builds a SELECT
 * with one AND-joined condition per ColumnComparison and loads each row straight into the fields,
 * so loaded objects are not new and carry no recorded changes. Delete and ReloadAllData throw, and
 * Commit does nothing for an object that is not new, so through this class rows are only added and
 * read.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Collections.Generic;
using System.Text;
using Zenvedex.Database.Tools;
using Zenvedex.Runtime;

using Zenvedex.Logging;

namespace Zenvedex.Database.CRUD
{
	public class LaytimeShincShex : ISqlObject, ISqlRelational
	{
		/// <summary>
		/// This collection records each setter call; Insert takes both its column list and its
		/// parameter choice from it.
		/// </summary>
		private ChangedPropertyCollection cpc;
		private string _Type;
		private string _TimeFrom;
		private string _DayFrom;
		private string _TimeTo;
		private string _DayTo;
		private int? _UserEntered;
		private string _Description;

		/// <summary>
		/// True until a successful Insert; Search marks the objects it builds as not new.
		/// </summary>
		private bool _newObject;

		#region LOGGER

		/// <summary>
		/// Created in InitDefaults; Search, being static, logs through a logger of its own.
		/// </summary>
		private ILogger logger;

		#endregion


		/// <summary>
		/// Passing true registers the new object with SqlObjectHandler under the Commit type.
		/// </summary>
		public LaytimeShincShex(bool addToSqlObjectHandler)
		{
			InitDefaults();
			_newObject = true;

			if (addToSqlObjectHandler)
			{
				SqlObjectHandler.Add(this, SqlObjectHandler.Type.Commit);
			}
		}


		public LaytimeShincShex()
			: this(false)
		{
		}

		#region ISqlObject Members

		/// <summary>
		/// Returns without touching the database when no property was set. Only new objects reach
		/// Insert, so an object loaded by Search and then changed is left unsaved here.
		/// </summary>
		public virtual void Commit(System.Data.Common.DbCommand cmdOrNull)
		{			

			List<ChangedPropertyCollection.ChangedProperty> changedProperties = cpc.GetChangedProperties();
			if (changedProperties == null || changedProperties.Count <= 0)
				return;

			if (NewObject)
			{
				Insert(cmdOrNull);
			}
		}

		private void Insert(System.Data.Common.DbCommand cmdOrNull)
		{


			StringBuilder sbSql = new StringBuilder();
			sbSql.Append("INSERT INTO [LaytimeShincShex] (");
			List<ChangedPropertyCollection.ChangedProperty> changedProperties = cpc.GetChangedProperties();
			// For example, with Type and DayFrom set, this loop and the next one build "INSERT
			// INTO [LaytimeShincShex] ([Type], [DayFrom] )VALUES(@Type,@DayFrom)".
			for (int i = 0; i < changedProperties.Count; i++)
			{
				ChangedPropertyCollection.ChangedProperty changedProperty = changedProperties[i];
				if (i + 1 < changedProperties.Count)
				{
					sbSql.Append("[" + changedProperty.PropertyName + "], ");
				}
				else
				{
					sbSql.Append("[" + changedProperty.PropertyName + "] ");
				}
			}

			sbSql.Append(")VALUES(");
			for (int i = 0; i < changedProperties.Count; i++)
			{
				ChangedPropertyCollection.ChangedProperty changedProperty = changedProperties[i];
				if (i + 1 < changedProperties.Count)
				{
					sbSql.Append("@" + changedProperty.PropertyName + ",");
				}
				else
				{
					sbSql.Append("@" + changedProperty.PropertyName);
				}
			}

			sbSql.Append(")");


			List<DbParameter> parameterList = new List<DbParameter>();

			// Each bound value is the property's current value, already truncated by its setter,
			// not the value recorded in cpc.
			ChangedPropertyCollection.ChangedProperty cpType = cpc.HasPropertyChanged("Type");
            if (cpType != null)
            {
                DbParameter paramType = DatabaseFactory.Instance.CreateParameter();
                paramType.ParameterName = "@Type";
                paramType.Value = Type;
                parameterList.Add(paramType);
            }

            ChangedPropertyCollection.ChangedProperty cpTimeFrom = cpc.HasPropertyChanged("TimeFrom");
            if (cpTimeFrom != null)
            {
                DbParameter paramTimeFrom = DatabaseFactory.Instance.CreateParameter();
                paramTimeFrom.ParameterName = "@TimeFrom";
                paramTimeFrom.Value = TimeFrom;
                parameterList.Add(paramTimeFrom);
            }

            ChangedPropertyCollection.ChangedProperty cpDayFrom = cpc.HasPropertyChanged("DayFrom");
            if (cpDayFrom != null)
            {
                DbParameter paramDayFrom = DatabaseFactory.Instance.CreateParameter();
                paramDayFrom.ParameterName = "@DayFrom";
                paramDayFrom.Value = DayFrom;
                parameterList.Add(paramDayFrom);
            }

            ChangedPropertyCollection.ChangedProperty cpTimeTo = cpc.HasPropertyChanged("TimeTo");
            if (cpTimeTo != null)
            {
                DbParameter paramTimeTo = DatabaseFactory.Instance.CreateParameter();
                paramTimeTo.ParameterName = "@TimeTo";
                paramTimeTo.Value = TimeTo;
                parameterList.Add(paramTimeTo);
            }

            ChangedPropertyCollection.ChangedProperty cpDayTo = cpc.HasPropertyChanged("DayTo");
            if (cpDayTo != null)
            {
                DbParameter paramDayTo = DatabaseFactory.Instance.CreateParameter();
                paramDayTo.ParameterName = "@DayTo";
                paramDayTo.Value = DayTo;
                parameterList.Add(paramDayTo);
            }

            ChangedPropertyCollection.ChangedProperty cpUserEntered = cpc.HasPropertyChanged("UserEntered");
            if (cpUserEntered != null)
            {
                DbParameter paramUserEntered = DatabaseFactory.Instance.CreateParameter();
                paramUserEntered.ParameterName = "@UserEntered";
                paramUserEntered.Value = UserEntered;
                parameterList.Add(paramUserEntered);
            }

            ChangedPropertyCollection.ChangedProperty cpDescription = cpc.HasPropertyChanged("Description");
            if (cpDescription != null)
            {
                DbParameter paramDescription = DatabaseFactory.Instance.CreateParameter();
                paramDescription.ParameterName = "@Description";
                paramDescription.Value = Description;
                parameterList.Add(paramDescription);
            }

            DbConnection conn;
            if (cmdOrNull == null)
            {
                conn = DatabaseFactory.Instance.GetSharedConnection();
            }
            else
            {
                conn = cmdOrNull.Connection;
            }

            // With a transaction on the command, the insert runs inside it; otherwise it runs on
            // the command's connection, or on the shared connection when no command is given.
            if (cmdOrNull != null && cmdOrNull.Transaction != null)
            {
                DatabaseFactory.Instance.CreateSqlHelper().ExecuteNonQuery(cmdOrNull.Transaction, CommandType.Text, sbSql.ToString(), parameterList.ToArray());
            }
            else
            {
                DatabaseFactory.Instance.CreateSqlHelper().ExecuteNonQuery(conn, CommandType.Text, sbSql.ToString(), parameterList.ToArray());
            }
            // The changes are cleared only after the insert returns, so if ExecuteNonQuery throws,
            // the recorded changes and the new flag stay in place.
            cpc.Clear();
            _newObject = false;
		}


		public virtual void Delete(System.Data.Common.DbCommand cmdOrNull)
		{
			// Always throws.
			throw new ZenvedexException();
		}

		public virtual void ReloadAllData()
		{
			throw new ZenvedexException();
		}
		#endregion

		private void InitDefaults()
		{
			cpc = new ChangedPropertyCollection();
			_Type = null;
			_TimeFrom = null;
			_DayFrom = null;
			_TimeTo = null;
			_DayTo = null;
			_UserEntered = null;
			_Description = null;

			// Each instance gets its own change collection and logger; all data fields start as
			// null.
			logger = LoggerFactory.Instance.CreateLogger();
		}


		public static List<LaytimeShincShex> Search(List<ColumnComparison> ccs)
		{
			return Search(ccs.ToArray());
		}

		public static List<LaytimeShincShex> Search(params ColumnComparison[] ccs)
		{
			StringBuilder sbSql = new StringBuilder();
			sbSql.Append("SELECT ");
			sbSql.Append("[Type],[TimeFrom],[DayFrom],[TimeTo],[DayTo],[UserEntered],[Description] ");
			sbSql.Append("FROM LaytimeShincShex ");


			List<DbParameter> parameterList = new List<DbParameter>();
			// An empty comparison list leaves out the WHERE clause and returns every row.
			if (ccs.Length > 0)
			{
				sbSql.Append("WHERE ");
				for (int i = 0; i < ccs.Length; i++)
				{
					ColumnComparison cc = ccs[i];
					if (i + 1 < ccs.Length)
					{
						// For example, comparisons on Type and then DayTo give "Type <op>@Type0
						// AND DayTo <op>@DayTo1". The index suffix keeps parameter names distinct
						// when one column appears twice, and the column names go into the SQL text
						// as given.
						sbSql.Append(cc.ColumnName + " " + cc.OperatorString + "@" + cc.ColumnName + i + " AND ");
					}
					else
					{
						sbSql.Append(cc.ColumnName + " " + cc.OperatorString + "@" + cc.ColumnName + i);
					}

					DbParameter param = DatabaseFactory.Instance.CreateParameter();
					param.ParameterName = "@" + cc.ColumnName + i;
					param.Value = cc.Value;
					parameterList.Add(param);
				}
			}


			List<LaytimeShincShex> lst = new List<LaytimeShincShex>();

			DbConnection conn = null;
			DbDataReader reader = null;
			try
			{
				conn = DatabaseFactory.Instance.GetSharedConnection();
				reader = DatabaseFactory.Instance.CreateSqlHelper().ExecuteReader(conn, CommandType.Text, sbSql.ToString(), parameterList.ToArray());

				while (reader.Read())
				{
					object o_Type = reader["Type"];
					object o_TimeFrom = reader["TimeFrom"];
					object o_DayFrom = reader["DayFrom"];
					object o_TimeTo = reader["TimeTo"];
					object o_DayTo = reader["DayTo"];
					object o_UserEntered = reader["UserEntered"];
					object o_Description = reader["Description"];

					LaytimeShincShex a = new LaytimeShincShex();
					// The fields are set directly rather than through the setters, so cpc stays
					// empty and no length limit is applied.
					a._newObject = false;
					if (!(o_Type.Equals(DBNull.Value)))
						a._Type = (string)o_Type;

					if (!(o_TimeFrom.Equals(DBNull.Value)))
						a._TimeFrom = (string)o_TimeFrom;

					if (!(o_DayFrom.Equals(DBNull.Value)))
						a._DayFrom = (string)o_DayFrom;

					if (!(o_TimeTo.Equals(DBNull.Value)))
						a._TimeTo = (string)o_TimeTo;

					if (!(o_DayTo.Equals(DBNull.Value)))
						a._DayTo = (string)o_DayTo;

					// UserEntered is the only nullable value column; DBNull becomes null rather
					// than being skipped.
					if (o_UserEntered.Equals(DBNull.Value))
						a._UserEntered = null;
					else
						a._UserEntered = (int)o_UserEntered;

					if (!(o_Description.Equals(DBNull.Value)))
						a._Description = (string)o_Description;

					lst.Add(a);
				}

				reader.Close();
			}
			catch (DbException dbException)
			{
				// Only DbException is handled here. The reader is closed and errors from closing
				// it are ignored, then the message is logged under "GRUD" and rethrown wrapped
				// with the table name.
				try
				{
					if (reader != null)
						reader.Close();
				}
				catch { }

				// Database errors are logged and rethrown as ZenvedexException carrying the table
				// name.
				LoggerFactory.Instance.CreateLogger().Log("GRUD", dbException.Message, LogType.Error);
				throw new ZenvedexException("LaytimeShincShex",dbException);
			}

			return lst;
		}



		#region Properties
		public ChangedPropertyCollection ChangedProperties
		{
			get
			{
				return cpc;
			}
		}

		public virtual string TableName
		{
			get
			{
				return "LaytimeShincShex";
			}
		}

		public virtual string Type
		{
			get
			{
				if (_Type == null)
					return null;

				return _Type;
			}
			set
			{
				// The old value is read through the getter before the assignment. The change
				// record gets the value as passed, while the field keeps at most 10 characters;
				// for example, "ABCDEFGHIJKL" is stored as "ABCDEFGHIJ".
				cpc.Add("Type", Type, value);
				_Type = value;
				if (value != null && value.Length > 10)
				{
					_Type = _Type.Substring(0, 10);
				}
			}
		}

		public virtual string TimeFrom
		{
			get
			{
				if (_TimeFrom == null)
					return null;

				return _TimeFrom;
			}
			set
			{
				cpc.Add("TimeFrom", TimeFrom, value);
				_TimeFrom = value;
				// TimeFrom and TimeTo keep at most 5 characters, DayFrom and DayTo at most 3.
				if (value != null && value.Length > 5)
				{
					_TimeFrom = _TimeFrom.Substring(0, 5);
				}
			}
		}

		public virtual string DayFrom
		{
			get
			{
				if (_DayFrom == null)
					return null;

				return _DayFrom;
			}
			set
			{
				cpc.Add("DayFrom", DayFrom, value);
				_DayFrom = value;
				if (value != null && value.Length > 3)
				{
					_DayFrom = _DayFrom.Substring(0, 3);
				}
			}
		}

		public virtual string TimeTo
		{
			get
			{
				if (_TimeTo == null)
					return null;

				return _TimeTo;
			}
			set
			{
				cpc.Add("TimeTo", TimeTo, value);
				_TimeTo = value;
				if (value != null && value.Length > 5)
				{
					_TimeTo = _TimeTo.Substring(0, 5);
				}
			}
		}

		public virtual string DayTo
		{
			get
			{
				if (_DayTo == null)
					return null;

				return _DayTo;
			}
			set
			{
				cpc.Add("DayTo", DayTo, value);
				_DayTo = value;
				if (value != null && value.Length > 3)
				{
					_DayTo = _DayTo.Substring(0, 3);
				}
			}
		}

		public virtual int? UserEntered
		{
			get
			{
				if (!_UserEntered.HasValue)
					return null;

				return _UserEntered;
			}
			set
			{
				cpc.Add("UserEntered", UserEntered, value);
				_UserEntered = value;
			}
		}

		public virtual string Description
		{
			get
			{
				if (_Description == null)
					return null;

				return _Description;
			}
			set
			{
				cpc.Add("Description", Description, value);
				_Description = value;
				// Description keeps at most 50 characters.
				if (value != null && value.Length > 50)
				{
					_Description = _Description.Substring(0, 50);
				}
			}
		}

		public bool NewObject
		{
			get
			{
				return _newObject;
			}
		}

		/// <summary>
		/// Both arrays are empty, so no related types are declared for this table.
		/// </summary>
		public System.Type[] Children { get { return new System.Type[0]; } }
		public System.Type[] Parents { get { return new System.Type[0]; } }
		#endregion 
	}
}
