/*
 * Loads a list of code and decode pairs from one database table into a NameValueCollection. It
 * builds a SELECT DISTINCT query from the table name, the code and decode columns, an optional
 * extra filter clause with @v1 to @v3 substitution and the order-by columns. The query runs on
 * either a connection set on the object or the shared Logon connection, with the security context
 * and application roles applied. Both PopulateCodeDecodeList overloads rebuild the list and can
 * put an empty entry first. The string overload also filters decodes by a pattern and throws on
 * SQL errors; the bool overload logs them and returns. The connection is excluded from
 * serialization and cleared after deserialization.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;
using System.Collections.Specialized;
using Zenvedex.Database;
using Zenvedex.Database.Logon;
using Zenvedex.Database.Tools;
using Zenvedex.Logging;
using Zenvedex.Data.Obsolete;


namespace Zenvedex.Data
{
    [Serializable]
    public class Lookup: IDeserializationCallback
    {
        /// <summary>
        /// When true, every rebuilt list starts with an empty "" to "" entry, ahead of any database
        /// rows.
        /// </summary>
        private bool emptyAllowed;
        private string parameter1;
        private string parameter2;
        private string parameter3;
        private string controlName;
        /// <summary>
        /// When non-empty, this replaces clause entirely in both query builders.
        /// </summary>
        private string overriddenWhereClause;
        /// <summary>
        /// When non-empty, it is passed to Parameters.ReplaceUserName while the extra clause is
        /// being expanded.
        /// </summary>
        private string sql_user_name;
        private int? userID;
        private int? departmentID;
        private string codeColumnName;
        private string decodeColumnName;
        private string tableName;
        /// <summary>
        /// Extra SQL condition that is appended after " AND " as text once its placeholders are
        /// expanded; null or empty adds no condition.
        /// </summary>
        private string clause;
        /// <summary>
        /// Columns for ORDER BY, in this order. Any that differ from the code and decode columns
        /// are also added to the SELECT list.
        /// </summary>
        private string[] orderByCols;
        /// <summary>
        /// Keyed by code text, with the decode text as value. It stays null until a constructor or
        /// a populate method builds it.
        /// </summary>
        private NameValueCollection codeDecodeList;
        /// <summary>
        /// The connection is not serialized, so a deserialized object falls back to the shared
        /// Logon connection.
        /// </summary>
        [NonSerialized]
        private SqlConnection sql_conn;

        /// <summary>
        /// Clears any connection, so SQL_conn returns Logon.SqlConnection until a new one is
        /// assigned.
        /// </summary>
        public void OnDeserialization(object sender)
        {
            this.sql_conn = null;
        }
        /// <summary>
        /// Both populate methods read this getter for the connection they open. They also check the
        /// raw field to choose between a dialog and an exception or log entry when the query fails.
        /// </summary>
        public SqlConnection SQL_conn
        {
            get { return (this.sql_conn != null) ? this.sql_conn : Zenvedex.Database.Logon.Logon.SqlConnection; }
            set { this.sql_conn = value; }
        }


        /// <summary>
        /// Runs no query, so CodeDecodeList stays null until Initialize or a populate method is
        /// called after the table and columns are set.
        /// </summary>
        public Lookup()
        {
            this.tableName = null;
            this.codeColumnName = null;
            this.decodeColumnName = null;
            this.clause = null;
            this.orderByCols = null;
        }
        /// <summary>
        /// Uses one column for both code and decode, so the query selects a single column. With no
        /// order-by columns it sorts by that column, and the database is queried at once.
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
            this.PopulateCodeDecodeList(true);
        }
        /// <summary>
        /// Takes a full configuration and queries the database at once through the prefill path.
        /// </summary>
        public Lookup(string ltableName, string lcodeColumnName, string ldecodeColumnName, string landClause, string[] lorderByCols, bool lemptyAllowed,
                            string lparameter1, string lparameter2, string lparameter3, string lcontrolName)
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

            // A null or empty decode column falls back to the code column, so the query never
            // selects or sorts by an empty name.
            if (string.IsNullOrEmpty(decodeColumnName))
                this.decodeColumnName = this.codeColumnName;

            this.PopulateCodeDecodeList(true);
        }
        /// <summary>
        /// Copies the table, columns, clause and ordering from the entry returned by
        /// LookUpCache.GetLookUpInfo, but takes the parameters, empty flag and control name from
        /// the arguments. The overridden clause and user name are not copied.
        /// </summary>
        public Lookup(int lookupRef, bool lemptyAllowed, string lparameter1, string lparameter2, string lparameter3, string lcontrolName)
        {
            Lookup cached = Zenvedex.Data.LookUpCache.GetLookUpInfo(lookupRef, lemptyAllowed, lparameter1, lparameter2, lparameter3, lcontrolName);
            this.tableName = cached.tableName;
            this.codeColumnName = cached.codeColumnName;
            this.decodeColumnName = cached.decodeColumnName;
            this.clause = cached.clause;
            this.orderByCols = cached.orderByCols;
            this.parameter1 = lparameter1;
            this.parameter2 = lparameter2;
            this.parameter3 = lparameter3;
            this.emptyAllowed = lemptyAllowed;
            this.controlName = lcontrolName;

            // A non-empty cached list is reused as the same object, so later changes to either
            // list show in both. An empty or null cached list triggers a fresh query.
            if ((cached.codeDecodeList != null) && (cached.codeDecodeList.Count > 0))
            {
                this.codeDecodeList = cached.codeDecodeList;
            }
            else
            {
                this.PopulateCodeDecodeList(true);
            }
        }

        /// <summary>
        /// Shallow copy: the order-by array, the code/decode list and any assigned connection are
        /// shared with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        public object Clone(bool Deep)
        {
            if (Deep)
                return this.CreateDeepCopy();

            return this.Clone();
        }

        /// <summary>
        /// Gives the copy its own order-by array and its own list with the same entries. Its
        /// connection is cleared, so it uses the shared Logon connection until one is assigned.
        /// </summary>
        private Lookup CreateDeepCopy()
        {
            Lookup lRetval;

            try
            {
                lRetval = (Lookup)this.MemberwiseClone();
                lRetval.sql_conn = null;

                if (this.orderByCols != null)
                    lRetval.orderByCols = (string[])this.orderByCols.Clone();

                if (this.codeDecodeList != null)
                    lRetval.codeDecodeList = new NameValueCollection(this.codeDecodeList);

                return lRetval;
            }
            catch (System.Exception exc)
            {
                // On failure the user sees a dialog and the method returns null, so callers of
                // Clone(true) must handle a null result.
                MessageBox.Show("Error cloning Lookup Reference: " + exc.Message);
                return null;
            }
        }

        public void Initialize()
        {
            this.PopulateCodeDecodeList(true);
        }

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
        /// <summary>
        /// The getter joins the columns with no separator, so ["Name","Code"] reads back as
        /// "NameCode". The setter keeps only the text before the first comma, so "Name,Code" stores
        /// ["Name"]. A null value throws NullReferenceException at Contains.
        /// </summary>
        public string OrderByCols
        {
            get
            {
                if (this.orderByCols != null)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (string lcol in this.orderByCols)
                        sb.Append(lcol);

                    return sb.ToString();
                }
                return string.Empty;
            }
            set 
            {
                string ordercols = value;
                if (ordercols.Contains(","))
                {
                    string s =ordercols.Substring(0, ordercols.IndexOf(','));
                    this.orderByCols = new string[] {s};
                }
                else
                {
                    this.orderByCols = new string[] { value };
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
            get { return overriddenWhereClause; }
            set { overriddenWhereClause = value; }
        }
        public string SQLUserName
        {
            get { return sql_user_name; }
            set {sql_user_name = value;}
        }
        public int? UserID
        {
            get { return userID; }
            set { userID = value; }
        }
        public int? DepartmentID
        {
            get { return departmentID; }
            set { departmentID = value; }
        }
        public string Parameter1
        {
            get { return this.parameter1; }
            set { this.parameter1 = value; }
        }
        public string Parameter2
        {
            get { return this.parameter2; }
            set { this.parameter2 = value; }
        }
        public string Parameter3
        {
            get { return this.parameter3; }
            set { this.parameter3 = value; }
        }
        public string ControlName
        {
            get { return this.controlName; }
            set { this.controlName = value; }
        }


        /// <summary>
        /// Rebuilds the list from rows whose decode matches the given pattern, where '=' acts as a
        /// wildcard. An empty pattern or an empty code column name skips the query and leaves only
        /// the optional empty entry.
        /// </summary>
        public void PopulateCodeDecodeList(string likeClause)
        {
            SqlDataReader dr;
            SqlCommand comm = new SqlCommand();
            SqlConnection conn = this.SQL_conn;

            if ((!string.IsNullOrEmpty(likeClause)) && (!string.IsNullOrEmpty(codeColumnName)))
            {
                try
                {
                    // The security context is set on the open connection before the
                    // ApplicationRoles object is created on it. The using block disposes the roles
                    // object once the list is built.
                    conn.Open();

                    SecurityContextManager.SetSecurityContext(conn, Logon.SecurityContext);

                    using (ApplicationRoles roles = new ApplicationRoles(conn))
                    {
                        comm.Connection = conn;

                        StringBuilder sb = new StringBuilder();
                        sb.Append("SELECT DISTINCT ");
                        sb.Append("[");
                        sb.Append(this.tableName);
                        sb.Append("].[");
                        sb.Append(this.codeColumnName);
                        sb.Append("]");

                        // This comparison is case-sensitive, so "Code" and "CODE" select two
                        // columns even though CodeAndDecodeColumnNamesEqual reports them as equal.
                        if (!this.codeColumnName.Equals(this.decodeColumnName))
                        {
                            sb.Append(", ");
                            sb.Append("[");
                            sb.Append(this.tableName);
                            sb.Append("].[");
                            sb.Append(this.decodeColumnName);
                            sb.Append("]");
                        }

                        if (this.orderByCols != null)
                        {
                            foreach (string ordByCol in this.orderByCols)
                            {
                                // SQL Server requires ORDER BY items to appear in the select list
                                // when SELECT DISTINCT is used, so order columns that are not
                                // already selected are added here. This check ignores case.
                                if ((!string.IsNullOrEmpty(ordByCol)) && (string.Compare(ordByCol, this.codeColumnName, true, CultureInfo.InvariantCulture) != 0) && (string.Compare(ordByCol, this.decodeColumnName, true, CultureInfo.InvariantCulture) != 0))
                                {
                                    sb.Append(", ");
                                    sb.Append("[");
                                    sb.Append(this.tableName);
                                    sb.Append("].[");
                                    sb.Append(ordByCol);
                                    sb.Append("]");
                                }
                            }
                        }
                        sb.Append(" FROM ");
                        sb.Append("[");
                        sb.Append(this.tableName);
                        sb.Append("]");
                        sb.Append(" WHERE ");
                        sb.Append("[");
                        sb.Append(this.tableName);
                        sb.Append("].[");
                        sb.Append(this.codeColumnName);
                        sb.Append("]");
                        // LIKE '%' matches any non-null code, so rows whose code is NULL are left
                        // out.
                        sb.Append(" LIKE '%' AND ");
                        sb.Append("[");
                        sb.Append(this.tableName);
                        sb.Append("].[");
                        sb.Append(this.decodeColumnName);
                        sb.Append("]");
                        sb.Append(" LIKE @likeClause");
                        // Every '=' becomes a '%' wildcard, so "ab=" becomes "ab%" and matches
                        // decodes that start with "ab". The pattern goes in as a parameter, not as
                        // SQL text.
                        likeClause = likeClause.Replace('=', '%');
                        comm.Parameters.AddWithValue("@likeClause", likeClause);

                        string lClause = this.clause;

                        if (!string.IsNullOrEmpty(this.OverriddenWhereClause))
                        {
                            lClause = this.OverriddenWhereClause;
                            // Each occurrence of the text codeColumnName in the override becomes
                            // the real column name. For example, "codeColumnName IS NOT NULL" with
                            // column Code becomes "Code IS NOT NULL".
                            lClause = lClause.Replace("codeColumnName", codeColumnName);
                            lClause = lClause.Replace("decodeColumnName", decodeColumnName);
                        }

                        if (!string.IsNullOrEmpty(lClause))
                        {
                            sb.Append(" AND ");
                            // The placeholders @v1, @v2 and @v3 go to Parameters.Replace with
                            // parameter1 to parameter3, in that order. The user-name step and a
                            // final single-argument Replace pass follow.
                            lClause = Parameters.Replace("@v1", lClause, this.parameter1);
                            lClause = Parameters.Replace("@v2", lClause, this.parameter2);
                            lClause = Parameters.Replace("@v3", lClause, this.parameter3);

                            if (!string.IsNullOrEmpty(sql_user_name))
                            {
                                lClause = Parameters.ReplaceUserName(lClause, sql_user_name);
                            }

                            lClause = Parameters.Replace(lClause);

                            // The expanded clause is inserted into the SQL text directly, not
                            // bound as a parameter.
                            sb.Append(lClause);
                        }

                        //ORDER BY
                        sb.Append(" ORDER BY ");
                        // The configured columns are used in their given order. Without them the
                        // query sorts by the decode column, or by the code column if the decode
                        // name is empty.
                        if (this.orderByCols != null)
                        {
                            for (int i = 0; i < this.orderByCols.Length; i++)
                            {
                                if (i != 0)
                                    sb.Append(",");
                                sb.Append("[");
                                sb.Append(this.tableName);
                                sb.Append("].[");
                                sb.Append(this.orderByCols[i]);
                                sb.Append("]");
                            }
                        }
                        else
                        {
                            sb.Append("[");
                            sb.Append(this.tableName);
                            sb.Append("].[");
                            if (!string.IsNullOrEmpty(this.decodeColumnName))
                            {
                                sb.Append(this.decodeColumnName);
                            }
                            else
                            {
                                sb.Append(this.codeColumnName);
                            }
                            sb.Append("]");
                        }

                        comm.CommandText = sb.ToString();

                        try
                        {
                            dr = comm.ExecuteReader();
                        }
                        catch (SqlException exc)
                        {
                            StringBuilder sbe = new StringBuilder();
                            sbe.Append("Error populating the code decode list for control ");
                            sbe.Append(this.controlName);
                            sbe.Append("!");
                            sbe.Append("\n");
                            sbe.Append("\n");
                            sbe.Append(exc.Message);
                            sbe.Append("\n");
                            sbe.Append("\n");
                            sbe.Append("Query: ");
                            sbe.Append(comm.CommandText);

                            // The application role is unset before the error leaves the method.
                            // The finally block below still closes the connection.
                            roles.UnsetAppRole();

                            // With the shared connection, the user sees a dialog and the original
                            // SqlException is rethrown. With an assigned connection, no dialog is
                            // shown and a plain Exception carries the message and query text,
                            // without the SqlException attached.
                            if (this.sql_conn == null)
                            {
                                MessageBox.Show(sbe.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                throw;
                            }
                            else
                            {
                                throw new Exception(sbe.ToString());
                            }
                        }

                        // The old list is replaced only after the query has succeeded, so a failed
                        // query leaves the previous list in place.
                        this.codeDecodeList = new NameValueCollection();
                        string code = "";
                        string decode = "";

                        if (this.emptyAllowed)
                            this.codeDecodeList.Add(code, decode);

                        if (dr.HasRows)
                        {
                            while (dr.Read())
                            {
                                // Values are read by column name and trimmed, and a DBNull value
                                // becomes "". A repeated code, which can happen when extra order
                                // columns make DISTINCT rows differ, is merged by
                                // NameValueCollection.Add. For example, decodes "x" and "y" under
                                // code "A" read back as "x,y".
                                code = dr.GetValue(dr.GetOrdinal(this.codeColumnName)).ToString().Trim();
                                decode = dr.GetValue(dr.GetOrdinal(this.decodeColumnName)).ToString().Trim();

                                this.codeDecodeList.Add(code, decode);
                            }

                        }
                    }
                }
                finally
                {
                    // The connection is closed whether the method ends normally or by exception.
                    conn.Close();
                }
            }
            else
            {
                // No query runs here. Any previous list is dropped and replaced by an empty one,
                // or by one holding only the empty entry.
                this.codeDecodeList = new NameValueCollection();

                if (this.emptyAllowed)
                {
                    string code = "";
                    string decode = "";
                    this.codeDecodeList.Add(code, decode);
                }
            }

        }


        /// <summary>
        /// Builds the same query as the pattern overload but without the decode filter, so it loads
        /// every row allowed by the code LIKE '%' test and the extra clause. When prefill is false
        /// it only resets the list.
        /// </summary>
        public void PopulateCodeDecodeList(bool prefill)
        {
            SqlCommand comm = new System.Data.SqlClient.SqlCommand();
            SqlConnection conn = this.SQL_conn;
            SqlDataReader dr;

            if (prefill)
            {
                try
                {
                    conn.Open();

                    SecurityContextManager.SetSecurityContext(conn, Logon.SecurityContext);

                    using (ApplicationRoles roles = new ApplicationRoles(conn))
                    {
                        comm.Connection = conn;

                        StringBuilder sb = new StringBuilder();
                        sb.Append("SELECT DISTINCT ");
                        sb.Append("[");
                        sb.Append(this.tableName);
                        sb.Append("].[");
                        sb.Append(this.codeColumnName);
                        sb.Append("]");

                        if (!this.codeColumnName.Equals(this.decodeColumnName))
                        {
                            sb.Append(", ");
                            sb.Append("[");
                            sb.Append(this.tableName);
                            sb.Append("].[");
                            sb.Append(this.decodeColumnName);
                            sb.Append("]");
                        }

                        if (this.orderByCols != null)
                        {
                            foreach (string ordByCol in this.orderByCols)
                            {
                                if ((!string.IsNullOrEmpty(ordByCol)) && (string.Compare(ordByCol, this.codeColumnName, true, CultureInfo.InvariantCulture) != 0) && (string.Compare(ordByCol, this.decodeColumnName, true, CultureInfo.InvariantCulture) != 0))
                                {
                                    sb.Append(", ");
                                    sb.Append("[");
                                    sb.Append(this.tableName);
                                    sb.Append("].[");
                                    sb.Append(ordByCol);
                                    sb.Append("]");
                                }
                            }
                        }
                        sb.Append(" FROM ");
                        sb.Append("[");
                        sb.Append(this.tableName);
                        sb.Append("]");
                        sb.Append(" WHERE ");
                        sb.Append("[");
                        sb.Append(this.tableName);
                        sb.Append("].[");
                        sb.Append(this.codeColumnName);
                        sb.Append("]");
                        // Unlike the pattern overload, the WHERE clause here has no decode
                        // pattern; only the code column test and the optional extra clause
                        // restrict rows.
                        sb.Append(" LIKE '%'");
                        string lClause = this.clause;

                        if (!string.IsNullOrEmpty(this.OverriddenWhereClause))
                        {
                            lClause = this.OverriddenWhereClause;
                            lClause = lClause.Replace("codeColumnName", codeColumnName);
                            lClause = lClause.Replace("decodeColumnName", decodeColumnName);
                        }

                        if (!string.IsNullOrEmpty(lClause))
                        {
                            sb.Append(" AND ");
                            lClause = Parameters.Replace("@v1", lClause, this.parameter1);
                            lClause = Parameters.Replace("@v2", lClause, this.parameter2);
                            lClause = Parameters.Replace("@v3", lClause, this.parameter3);

                            if (!string.IsNullOrEmpty(sql_user_name))
                            {
                                lClause = Parameters.ReplaceUserName(lClause, sql_user_name);
                            }

                            lClause = Parameters.Replace(lClause);

                            sb.Append(lClause);
                        }

                        //ORDER BY
                        sb.Append(" ORDER BY ");
                        if (this.orderByCols != null)
                        {
                            for (int i = 0; i < this.orderByCols.Length; i++)
                            {
                                if (i != 0)
                                    sb.Append(",");
                                sb.Append("[");
                                sb.Append(this.tableName);
                                sb.Append("].[");
                                sb.Append(this.orderByCols[i]);
                                sb.Append("]");
                            }
                        }
                        else
                        {
                            sb.Append("[");
                            sb.Append(this.tableName);
                            sb.Append("].[");
                            if (!string.IsNullOrEmpty(this.decodeColumnName))
                            {
                                sb.Append(this.decodeColumnName);
                            }
                            else
                            {
                                sb.Append(this.codeColumnName);
                            }
                            sb.Append("]");
                        }

                        comm.CommandText = sb.ToString();

                        try
                        {
                            dr = comm.ExecuteReader();
                        }
                        catch (SqlException exc)
                        {
                            StringBuilder sbe = new StringBuilder();
                            sbe.Append("Error populating the code decode list for control ");
                            sbe.Append(this.controlName);
                            sbe.Append("!");
                            sbe.Append("\n");
                            sbe.Append("\n");
                            sbe.Append(exc.Message);
                            sbe.Append("\n");
                            sbe.Append("\n");
                            sbe.Append("Query: ");
                            sbe.Append(comm.CommandText);

                            roles.UnsetAppRole();

                            // With the shared connection, the user sees a dialog and the original
                            // SqlException is logged. Otherwise only a new Exception holding the
                            // message and query text is logged.
                            if (this.sql_conn == null)
                            {
                                MessageBox.Show(sbe.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                LoggerFactory.Instance.CreateLogger().Log("Zenvedex.Data.Lookup", exc, LogType.Error);
                            }
                            else
                            {
                                LoggerFactory.Instance.CreateLogger().Log("Zenvedex.Data.Lookup", new Exception(sbe.ToString()), LogType.Error);
                            }
                            // Returning here leaves the previous list untouched, and the finally
                            // block still closes the connection.
                            return;
                        }

                        this.codeDecodeList = new NameValueCollection();
                        string code = "";
                        string decode = "";

                        if (this.emptyAllowed)
                            this.codeDecodeList.Add(code, decode);

                        if (dr.HasRows)
                        {
                            while (dr.Read())
                            {
                                code = dr.GetValue(dr.GetOrdinal(this.codeColumnName)).ToString().Trim();
                                decode = dr.GetValue(dr.GetOrdinal(this.decodeColumnName)).ToString().Trim();

                                this.codeDecodeList.Add(code, decode);
                            }

                        }
                    }
                    // The reader is closed after the using block has already disposed the roles
                    // object.
                    dr.Close();

                }
                finally
                {
                    conn.Close();
                }
            }

            else
            {
                this.codeDecodeList = new NameValueCollection();

                if (this.emptyAllowed)
                {
                    string code = "";
                    string decode = "";
                    this.codeDecodeList.Add(code, decode);
                }
            }
                
                
        }


            /// <summary>
            /// Null until a constructor or populate method has run. The setter replaces the whole
            /// collection without querying the database.
            /// </summary>
            public NameValueCollection CodeDecodeList
        {
            get { return this.codeDecodeList; }
            set { this.codeDecodeList = value; }
        }

        /// <summary>
        /// True when both names are null or when they match ignoring case, so "Code" and "CODE"
        /// count as equal. A null code column with a non-null decode column gives false.
        /// </summary>
        public bool CodeAndDecodeColumnNamesEqual
        {
            get { return ((codeColumnName == null && decodeColumnName == null) ||
                         (codeColumnName != null) && codeColumnName.Equals(decodeColumnName, StringComparison.InvariantCultureIgnoreCase)); }
        }
    }
}
