/*
 * Loads a code-to-decode list from one database table into a NameValueCollection for a lookup
 * control. Constructors store the table, the code and decode columns, an extra clause, sort
 * columns and three substitution parameters, then call PopulateCodeDecodeList(true). That call
 * opens the connection, sets the security context and application role, builds a SELECT DISTINCT
 * and reads the rows into the list. The string overload adds a LIKE filter on the decode column.
 * The connection comes from SQL_conn, which returns the instance-set connection if there is one
 * and otherwise the shared logon connection. The class is serializable, but the connection is not
 * carried across.
 */
using System;
using System.Text;
using System.Collections.Specialized;
using Zenvedex.nTier.VOps.Client.Database.Logon;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using System.Runtime.Serialization;

namespace Zenvedex.nTier.VOps.Client.Data
{
	[Serializable()]
    public class Lookup : IDeserializationCallback
    {

        /// <summary>
        /// Clears the connection after deserialization, so the restored lookup falls back to the
        /// shared logon connection through SQL_conn.
        /// </summary>
        public void OnDeserialization(Object sender)
        {
            sql_conn = null;
        }

        string			codeColumnName;
        string			decodeColumnName ;
        string			tableName ;
        string			clause ;
        string[]			orderByCols ;
        /// <summary>
        /// When true, every fill starts the list with an empty code mapped to an empty decode.
        /// </summary>
        bool			emptyAllowed ;
        string			parameter1 ;
        string			parameter2 ;
        string			parameter3 ;
        /// <summary>
        /// Read here only to name the control in query error messages.
        /// </summary>
        string			controlName;
        /// <summary>
        /// When not empty, this replaces clause in the query, after the literal tokens
        /// codeColumnName and decodeColumnName are swapped for the real column names.
        /// </summary>
        string			overriddenWhereClause;
        string			sql_user_name ;
        int?			userID ;
        int?			departmentID ;

        /// <summary>
        /// Holds code-to-decode pairs. NameValueCollection.Add with an existing key appends the
        /// value to that entry, comma-joined, so two rows with the same trimmed code but different
        /// decodes end up in one entry.
        /// </summary>
        NameValueCollection	codeDecodeList ;

        /// <summary>
        /// Not serialized. Null means SQL_conn falls back to the shared logon connection.
        /// </summary>
        [NonSerialized]
        SqlConnection	sql_conn ;
        
        /// <summary>
        /// The fallback is evaluated on each read, so a lookup without its own connection always
        /// uses whatever Logon.SqlConnection returns at that moment.
        /// </summary>
        public SqlConnection SQL_conn
        {
            get
            {
                if (sql_conn != null)
                    return sql_conn;
                else
                    return Database.Logon.Logon.SqlConnection;
            }
            set
            {
                sql_conn = value;
            }
        }

        /// <summary>
        /// No query runs here. CreateDeepCopy uses this constructor and then fills every field
        /// itself.
        /// </summary>
        public Lookup()
        {
            tableName		= null;
            codeColumnName	= null;
            decodeColumnName = null;
            clause			= null;
            orderByCols		= null;
        }

        /// <summary>
        /// Code and decode both use codeColumnName, so the SELECT lists that column once and each
        /// entry maps a code to itself. With an empty clause and no sort columns, ORDER BY falls
        /// back to that same column. The query runs immediately.
        /// </summary>
        public Lookup(string tableName, string codeColumnName, bool lemptyAllowed, string lparameter1, string lparameter2, string lparameter3, string lcontrolName)
        {
            this.tableName = tableName;
            this.codeColumnName = codeColumnName;
            this.decodeColumnName = codeColumnName;
            this.clause = "";
            this.emptyAllowed = lemptyAllowed;
            this.parameter1 = lparameter1;
            this.parameter2 = lparameter2;
            this.parameter3 = lparameter3;
            this.controlName = lcontrolName;
            PopulateCodeDecodeList(true);
        }
        public Lookup(string ltableName, string lcodeColumnName, string ldecodeColumnName,
        string landClause, string[] lorderByCols, bool lemptyAllowed, string lparameter1, string lparameter2, string lparameter3, string lcontrolName)
        {
            this.tableName = ltableName;
            this.codeColumnName = lcodeColumnName;
            this.decodeColumnName = ldecodeColumnName;
            this.clause = landClause;
            this.orderByCols = lorderByCols;
            this.emptyAllowed = lemptyAllowed;
            this.parameter1 = lparameter1;
            this.parameter2 = lparameter2;
            this.parameter3 = lparameter3;
            this.controlName = lcontrolName;

            // A null or empty decode column falls back to the code column, making the two equal so
            // the column is selected only once.
            if (string.IsNullOrEmpty(this.decodeColumnName))
                this.decodeColumnName = this.codeColumnName;
            PopulateCodeDecodeList(true);
        }


        public Lookup(int lookupRef, bool lemptyAllowed, string lparameter1, string lparameter2, string lparameter3, string lcontrolName)
        {
            // Table, columns, clause and sort columns come from the definition LookUpCache returns
            // for the reference. Parameters, emptyAllowed and controlName come from this call.
            Lookup l = LookUpCache.GetLookUpInfo(lookupRef, lemptyAllowed,lparameter1,lparameter2,lparameter3,lcontrolName);

            tableName = l.tableName;
            codeColumnName = l.codeColumnName;
            decodeColumnName = l.decodeColumnName;
            clause = l.clause;
            orderByCols = l.orderByCols;
            parameter1 = lparameter1;
            parameter2 = lparameter2;
            parameter3 = lparameter3;
            emptyAllowed = lemptyAllowed;
            controlName = lcontrolName;
			// A non-empty cached list is reused instead of querying. Only the reference is copied,
			// so this lookup and the cached object share the same list instance.
			if (l.codeDecodeList != null && l.codeDecodeList.Count > 0)
			{
				this.codeDecodeList = l.codeDecodeList;
			}
			else
			{
				PopulateCodeDecodeList(true);
			}

        }

        /// <summary>
        /// Shallow copy: the clone shares orderByCols, codeDecodeList and the instance connection
        /// with this object.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        public object Clone(bool Deep)
        {
            if (Deep)
                return CreateDeepCopy();

            else
                return Clone();

        }

        /// <summary>
        /// Copies every field, giving the copy new instances of the sort-column array and the list.
        /// The instance connection is not copied, so the copy uses the shared logon connection. On
        /// any exception it shows a message box and returns null.
        /// </summary>
        private Lookup CreateDeepCopy()
        {
            Lookup tmp;
            try
            {
                tmp = new Lookup();
                tmp.tableName = this.tableName;
                tmp.codeColumnName = this.codeColumnName;
                tmp.decodeColumnName = this.decodeColumnName;
                tmp.clause = this.clause;
                tmp.orderByCols = this.orderByCols != null ? (string[])this.orderByCols.Clone() : null;
                tmp.emptyAllowed = this.emptyAllowed;
                tmp.parameter1 = this.parameter1;
                tmp.parameter2 = this.parameter2;
                tmp.parameter3 = this.parameter3;
                tmp.controlName = this.controlName;
                tmp.overriddenWhereClause = this.overriddenWhereClause;
                tmp.sql_user_name = this.sql_user_name;
                tmp.userID = this.userID;
                tmp.departmentID = this.departmentID;
                tmp.codeDecodeList = this.codeDecodeList != null ? new NameValueCollection(this.codeDecodeList) : null;
                return tmp;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error cloning Lookup Reference: " + ex.Message);
                return null;
            }

        }

		/// <summary>
		/// Re-runs the full query, replacing the list.
		/// </summary>
		public void Initialize()
		{
			PopulateCodeDecodeList(true);
		}

        #region Properties

        public string TableName
        {
            get { return this.tableName; }
            set { this.tableName = value; }
        }

        public string CodeColumnName
        {
            get { return this.codeColumnName; }
            set { this.codeColumnName = value; }
        }

        public string DeCodeColumnName
        {
            get { return this.decodeColumnName; }
            set { this.decodeColumnName = value; }
        }

        public string Clause
        {
            get { return this.clause; }
            set { this.clause = value; }
        }

        public string OrderByCols
        {
            get
            {
                // Joins the stored columns with no separator, so {"Name","Code"} returns
                // "NameCode". The setter only ever stores one column.
                if (this.orderByCols != null)
                {
                    StringBuilder orderBySQL = new StringBuilder();
                    foreach (string orderBy in orderByCols)
                    {
                        orderBySQL.Append(orderBy);
                    }
                    return orderBySQL.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                // only use the first one for now
                string orderByText = value;
                // Keeps only the text before the first comma, untrimmed: "Name, Code" stores
                // {"Name"}. A null value throws at Contains.
                if (orderByText.Contains(","))
                {
                    // only want the first one, so remove anything after the comma!
                    string firstWord = orderByText.Substring(0, orderByText.IndexOf(','));
                    this.orderByCols = new string[1] { firstWord };
                }
                else
                {
                    // must only be one or this fails!
                    this.orderByCols = new string[1] { value };
                }
            }
        }

        public bool EmptyAllowed
        {
            get { return this.emptyAllowed; }
            set { this.emptyAllowed = value; }
        }

        public string OverriddenWhereClause
        {
            set { this.overriddenWhereClause = value; }
            get { return this.overriddenWhereClause; }
        }

        public string SQLUserName
        {
            set { this.sql_user_name = value; }
            get { return this.sql_user_name; }
        }

        public int? UserID
        {
            set { this.userID = value; }
            get { return this.userID; }
        }

        public int? DepartmentID
        {
            set { this.departmentID = value; }
            get { return this.departmentID; }
        }
        
        public string Parameter1
        {
            set { this.parameter1 = value; }
            get { return this.parameter1; }
        }

        public string Parameter2
        {
            set { this.parameter2 = value; }
            get { return this.parameter2; }
        
        }

        public string Parameter3
        {
            set { this.parameter3 = value; }
            get { return this.parameter3; }
        
        }

        public string ControlName
        {
            set { this.controlName = value; }
            get { return this.controlName; }
        
        }

        #endregion

		/// <summary>
		/// Run the query using the supplied string to be "LIKED" against DecodeColumnName
		/// </summary>

		public void PopulateCodeDecodeList(string likeClause)
		{
			// The query runs only when both the like text and the code column are non-empty.
			// Otherwise the list is reset to just the optional empty entry.
			if (!(String.IsNullOrEmpty(likeClause)) && !(String.IsNullOrEmpty(codeColumnName)))
			{
				SqlDataReader	rdr ;
				SqlCommand cmd = new SqlCommand();
				// This local shadows the field, so this.sql_conn further down still means the
				// instance-set connection, which decides how errors are reported. The connection
				// must be closed on entry because Open is called on it.
				SqlConnection sql_conn = SQL_conn;
				string code;
				string decode;

				try
				{
					sql_conn.Open();
					Zenvedex.Database.Tools.SecurityContextManager.SetSecurityContext(sql_conn, Database.Logon.Logon.SecurityContext);

					using (Zenvedex.Database.Tools.ApplicationRoles app_roles = new Zenvedex.Database.Tools.ApplicationRoles(sql_conn))
					{
						cmd.Connection = sql_conn;

						// build the SQL statement from the various components
						StringBuilder		sqlQuery = new StringBuilder();

						sqlQuery.Append("SELECT DISTINCT ");
						sqlQuery.Append("[");
						sqlQuery.Append(tableName);
						sqlQuery.Append("].[");
						sqlQuery.Append(codeColumnName);
						sqlQuery.Append("]");

						// This is a case-sensitive comparison, unlike
						// CodeAndDecodeColumnNamesEqual, so names that differ only in case are
						// selected twice.
						if (!(codeColumnName.Equals(decodeColumnName)))
						{
							sqlQuery.Append(", ");
							sqlQuery.Append("[");
							sqlQuery.Append(tableName);
							sqlQuery.Append("].[");
							sqlQuery.Append(decodeColumnName);
							sqlQuery.Append("]");
						}


						if (this.orderByCols != null)
						{
							// add any addititional orderby columns (that are not already added)
							foreach (string orderByColumn in orderByCols)
							{
								// Sort columns not already selected are added, compared
								// case-insensitively, because with SELECT DISTINCT SQL Server
								// requires every ORDER BY column to appear in the select list.
								if ((!String.IsNullOrEmpty(orderByColumn)) &&
									(String.Compare(orderByColumn, codeColumnName, true, System.Globalization.CultureInfo.InvariantCulture) != 0) &&
									(String.Compare(orderByColumn, decodeColumnName, true, System.Globalization.CultureInfo.InvariantCulture) != 0))
								{
									sqlQuery.Append(", ");
									sqlQuery.Append("[");
									sqlQuery.Append(tableName);
									sqlQuery.Append("].[");
									sqlQuery.Append(orderByColumn);
									sqlQuery.Append("]");
								}
							}
						}

						sqlQuery.Append(" FROM ");
						sqlQuery.Append("[");
						sqlQuery.Append(tableName);
						sqlQuery.Append("]");
						
						sqlQuery.Append(" WHERE ");
						sqlQuery.Append("[");
						sqlQuery.Append(tableName);
						sqlQuery.Append("].[");
						sqlQuery.Append(codeColumnName);
						sqlQuery.Append("]");
						// LIKE '%' on the code column matches every non-null code, so rows whose
						// code is null are excluded.
						sqlQuery.Append(" LIKE '%' AND ");
						sqlQuery.Append("[");
						sqlQuery.Append(tableName);
						sqlQuery.Append("].[");
						sqlQuery.Append(decodeColumnName);
						sqlQuery.Append("]");
						sqlQuery.Append(" LIKE @likeClause");
						// An '=' in the user text becomes the '%' wildcard, so "ab=" becomes "ab%"
						// and matches decodes starting with "ab". The text is sent as a parameter,
						// not spliced into the SQL.
						likeClause = likeClause.Replace('=', '%');
						cmd.Parameters.AddWithValue("@likeClause", likeClause);

						string clauseSQL = this.clause;
						// A non-empty override always takes precedence over clause.
						if (!string.IsNullOrEmpty(this.OverriddenWhereClause))
						{
							clauseSQL = this.OverriddenWhereClause;
							clauseSQL = clauseSQL.Replace("codeColumnName", codeColumnName);
							clauseSQL = clauseSQL.Replace("decodeColumnName", decodeColumnName);
						}

						if (!(String.IsNullOrEmpty(clauseSQL)))
						{
							sqlQuery.Append(" AND ");
							// Substitution order: @v1 to @v3, then the user name if one is set,
							// then a parameterless Replace. The bool overload uses the same order.
							clauseSQL = Obsolete.Parameters.Replace("@v1", clauseSQL, parameter1);
							clauseSQL = Obsolete.Parameters.Replace("@v2", clauseSQL, parameter2);
							clauseSQL = Obsolete.Parameters.Replace("@v3", clauseSQL, parameter3);

							if (!(string.IsNullOrEmpty(sql_user_name)))
							{
								clauseSQL = Obsolete.Parameters.ReplaceUserName(clauseSQL, sql_user_name);
							}

							clauseSQL = Obsolete.Parameters.Replace(clauseSQL);
							sqlQuery.Append(clauseSQL);
						}

						// With sort columns, they are listed in stored order. Otherwise the query
						// orders by the decode column, or by the code column if decode is empty.
						sqlQuery.Append(" ORDER BY ");

						if(this.orderByCols != null)
						{
							// add the orderby columns
							for(int s = 0; s < orderByCols.Length;s++)
							{
								if(s!=0)
									sqlQuery.Append(",");

								sqlQuery.Append("[");
								sqlQuery.Append(tableName);
								sqlQuery.Append("].[");
								sqlQuery.Append(orderByCols[s]);
								sqlQuery.Append("]");
							}
						}
						else
						{
							// order by the decode, or the code if there is none
							sqlQuery.Append("[");
							sqlQuery.Append(tableName);
							sqlQuery.Append("].[");

							if (!String.IsNullOrEmpty(decodeColumnName))
								sqlQuery.Append(decodeColumnName);
							else
								sqlQuery.Append(codeColumnName);
							sqlQuery.Append("]");
						}

						// add the constructed SQL String to the SqlCommand
						cmd.CommandText = sqlQuery.ToString();

						try
						{
							rdr = cmd.ExecuteReader();
						}
						catch(SqlException ex)
						{
							StringBuilder errorMsg = new StringBuilder();
							errorMsg.Append("Error populating the code decode list for control ");
							errorMsg.Append(controlName);
							errorMsg.Append("!");
							errorMsg.Append("\n");
							errorMsg.Append("\n");
							errorMsg.Append(ex.Message);
							errorMsg.Append("\n");
							errorMsg.Append("\n");
							errorMsg.Append("Query: ");
							errorMsg.Append(cmd.CommandText);
							
							// The application role is unset before the exception leaves the using
							// block.
							app_roles.UnsetAppRole();

							// Without an instance connection, the error with the query text is
							// shown to the user and the original SqlException is rethrown. With
							// one, nothing is shown and a plain Exception carrying the message and
							// query is thrown.
							if (this.sql_conn == null)
							{
								MessageBox.Show(errorMsg.ToString(), "Error",   MessageBoxButtons.OK, MessageBoxIcon.Error);
								throw;
							}
							else
							{
								throw new Exception(errorMsg.ToString());
							}
						}

						// The list is replaced only after the reader opens, so a failed query
						// keeps the previous list, which is null if none was built yet.
						codeDecodeList = new NameValueCollection();

						if (emptyAllowed)
						{
							code = "";
							decode = "";
							codeDecodeList.Add(code, decode);
						}

						if (rdr.HasRows)
						{
							while (rdr.Read()) 
							{
								// Values are read by column name and trimmed. A null decode
								// becomes an empty string, because DBNull.ToString returns "".
								code = rdr.GetValue(rdr.GetOrdinal(codeColumnName)).ToString().Trim();
								decode = rdr.GetValue(rdr.GetOrdinal(decodeColumnName)).ToString().Trim();
								codeDecodeList.Add(code, decode);
							}
						}
					}
				}
				finally
				{
					if (cmd.Connection != null)
						cmd.Connection.Close();
				}

			}
			else
			{
				codeDecodeList = new NameValueCollection();

				if (emptyAllowed)
				{
					string code = "";
					string decode = "";
					codeDecodeList.Add(code, decode);
				}
			}
		}



        /// <summary>
        /// Builds the same query as the string overload but without the decode LIKE filter. With
        /// prefill false, no query runs and the list holds only the optional empty entry. On a SQL
        /// error this overload logs and returns instead of throwing.
        /// </summary>
        public void PopulateCodeDecodeList(bool prefill)
        {
            if (prefill)
            {
                SqlCommand				cmd = new SqlCommand();
                SqlConnection sql_conn = SQL_conn;
                SqlDataReader	rdr ;

                try
                {
                    sql_conn.Open();

					Zenvedex.Database.Tools.SecurityContextManager.SetSecurityContext(sql_conn, Database.Logon.Logon.SecurityContext);

					using (Zenvedex.Database.Tools.ApplicationRoles app_roles = new Zenvedex.Database.Tools.ApplicationRoles(sql_conn))
					{
						cmd.Connection = sql_conn;
						string			clauseSQL;
						StringBuilder	sqlQuery = new StringBuilder();		// build the SQL statement from the various components
						sqlQuery.Append("SELECT DISTINCT ");
						sqlQuery.Append("[");
						sqlQuery.Append(tableName);
						sqlQuery.Append("].[");
						sqlQuery.Append(codeColumnName);
						sqlQuery.Append("]");

						if (!codeColumnName.Equals(decodeColumnName))
						{
							sqlQuery.Append(", ");
							sqlQuery.Append("[");
							sqlQuery.Append(tableName);
							sqlQuery.Append("].[");
							sqlQuery.Append(decodeColumnName);
							sqlQuery.Append("]");
						}

						if (this.orderByCols != null)
						{
							// add any addititional orderby columns (that are not already added)
							foreach (string orderByColumn in orderByCols)
							{
								if ((!String.IsNullOrEmpty(orderByColumn)) &&
									(String.Compare(orderByColumn, codeColumnName, true, System.Globalization.CultureInfo.InvariantCulture) != 0) &&
									(String.Compare(orderByColumn, decodeColumnName, true, System.Globalization.CultureInfo.InvariantCulture) != 0))
								{
									sqlQuery.Append(", ");
									sqlQuery.Append("[");
									sqlQuery.Append(tableName);
									sqlQuery.Append("].[");
									sqlQuery.Append(orderByColumn);
									sqlQuery.Append("]");
								}
							}
						}

						sqlQuery.Append(" FROM ");
						sqlQuery.Append("[");
						sqlQuery.Append(tableName);
						sqlQuery.Append("]");
						sqlQuery.Append(" WHERE ");
						sqlQuery.Append("[");
						sqlQuery.Append(tableName);
						sqlQuery.Append("].[");
						sqlQuery.Append(codeColumnName);
						sqlQuery.Append("]");
						sqlQuery.Append(" LIKE '%'");

						clauseSQL = this.clause;
						if (!string.IsNullOrEmpty(this.OverriddenWhereClause))
						{
							clauseSQL = this.OverriddenWhereClause;
							clauseSQL = clauseSQL.Replace("codeColumnName", codeColumnName);
							clauseSQL = clauseSQL.Replace("decodeColumnName", decodeColumnName);
						}

						if (!(String.IsNullOrEmpty(clauseSQL)))
						{

							sqlQuery.Append(" AND ");
							clauseSQL = Obsolete.Parameters.Replace("@v1", clauseSQL, this.parameter1);
							clauseSQL = Obsolete.Parameters.Replace("@v2", clauseSQL, this.parameter2);
							clauseSQL = Obsolete.Parameters.Replace("@v3", clauseSQL, this.parameter3);

							if (!(string.IsNullOrEmpty(sql_user_name)))
							{

								clauseSQL = Obsolete.Parameters.ReplaceUserName(clauseSQL, sql_user_name);
							}

							clauseSQL = Obsolete.Parameters.Replace(clauseSQL);
							sqlQuery.Append(clauseSQL);
						}

						sqlQuery.Append(" ORDER BY ");

						if (this.orderByCols != null)
						{
							// add the orderby columns
							for (int s = 0; s < orderByCols.Length; s++)
							{
								if (s != 0)
									sqlQuery.Append(",");

								sqlQuery.Append("[");
								sqlQuery.Append(tableName);
								sqlQuery.Append("].[");
								sqlQuery.Append(orderByCols[s]);
								sqlQuery.Append("]");
							}
						}
						else
						{
							// order by the decode, or the code if there is none
							sqlQuery.Append("[");
							sqlQuery.Append(tableName);
							sqlQuery.Append("].[");

							if (!string.IsNullOrEmpty(decodeColumnName))
								sqlQuery.Append(decodeColumnName);
							else
								sqlQuery.Append(codeColumnName);
							sqlQuery.Append("]");
						}


						// add the constructed SQL String to the SqlCommand
						cmd.CommandText = sqlQuery.ToString();

						try
						{
							rdr = cmd.ExecuteReader();
						}
						catch (SqlException ex)
						{
							StringBuilder errorMsg = new StringBuilder();
							errorMsg.Append("Error populating the code decode list for control ");
							errorMsg.Append(controlName);
							errorMsg.Append("!");
							errorMsg.Append("\n");
							errorMsg.Append("\n");
							errorMsg.Append(ex.Message);
							errorMsg.Append("\n");
							errorMsg.Append("\n");
							errorMsg.Append("Query: ");
							errorMsg.Append(cmd.CommandText);

							app_roles.UnsetAppRole();

							// Without an instance connection, the error is shown and the original
							// exception is logged. With one, a wrapped exception carrying the
							// query is logged. Either way the role is unset and the method returns
							// without throwing.
							if (this.sql_conn == null)
							{
								MessageBox.Show(errorMsg.ToString(), "Error",   MessageBoxButtons.OK, MessageBoxIcon.Error);
								Logging.LoggerFactory.Instance.CreateLogger().Log("Zenvedex.Data.Lookup", ex, Logging.LogType.Error);
							}
							else
							{
								Logging.LoggerFactory.Instance.CreateLogger().Log("Zenvedex.Data.Lookup", new Exception(errorMsg.ToString()), Logging.LogType.Error);
							}

							return;
						}

						codeDecodeList = new NameValueCollection();
						string code;
						string decode;

						if (emptyAllowed)
						{
							code = "";
							decode = "";
							codeDecodeList.Add(code, decode);
						}

						if (rdr.HasRows)
						{
							while (rdr.Read())
							{
								code = rdr.GetValue(rdr.GetOrdinal(codeColumnName)).ToString().Trim();
								decode = rdr.GetValue(rdr.GetOrdinal(decodeColumnName)).ToString().Trim();
								codeDecodeList.Add(code, decode);
							}
						}
					}
                    // Reached only on success. The reader is closed before the finally block
                    // closes the connection.
                    rdr.Close();
                }
                finally
                {
                    if (cmd.Connection != null)
                        cmd.Connection.Close();
                }
            }
            else
            {
                codeDecodeList = new NameValueCollection();
                if (emptyAllowed)
                {
                    string code = "";
                    string decode = "";
                    codeDecodeList.Add(code, decode);
                }
            }
        }

        /// <summary>
        /// Null until a populate call or assignment has set it, including after a constructor whose
        /// query failed in the bool overload.
        /// </summary>
        public NameValueCollection CodeDecodeList
        {
            get
            {
                return codeDecodeList;
            }
            set
            {
                codeDecodeList = value;
            }
        }

        public bool CodeAndDecodeColumnNamesEqual
        {
            get
            {
                // Compares case-insensitively. Both null gives true, and a null code with a set
                // decode gives false. A set code with a null decode also gives false, because
                // Equals(null, comparison) returns false.
                if (this.codeColumnName == null && decodeColumnName == null)
                {
                    return true;
                }
                else if (this.codeColumnName == null && decodeColumnName != null)
                {
                    return false;
                }
                else
                {
                    return this.codeColumnName.Equals(decodeColumnName, StringComparison.InvariantCultureIgnoreCase);
                }
            }
        }
    }
}
