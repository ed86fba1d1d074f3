/*
 * Hands out provider-specific database objects (connections, commands, parameters and a SQL
 * helper) for either SQL Server or ODBC, depending on which settings have been assigned.
 * SqlServerConnectionString takes precedence whenever it is non-null, and OdbcDsn is consulted
 * only otherwise, so the settings must be set before any create call. A single connection is
 * created lazily and then reused by all callers of GetSharedConnection. Each SQL Server connection
 * is paired with an ApplicationRoles object in a dictionary until the connection's Disposed event
 * releases it. When neither setting is present, or connection setup throws, the error is logged
 * and null is returned.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Text;
using Zenvedex.Database.Logon;
using Zenvedex.Logging;

namespace Zenvedex.Database.Tools
{
    public class DatabaseFactory
    {
        #region Private/protected members

        /// <summary>
        /// The single factory, created on the first read of Instance.
        /// </summary>
        private static DatabaseFactory                                      instance = null;
        /// <summary>
        /// Stays null until GetSharedConnection succeeds; a failed creation leaves it null, so the
        /// next call tries again.
        /// </summary>
        private DbConnection                                                sharedConnection;
        private ILogger                                                     logger;
        /// <summary>
        /// Holds one ApplicationRoles per SQL Server connection built by CreateNewConnection;
        /// conn_Disposed disposes and removes the entry.
        /// </summary>
        private System.Collections.Generic.Dictionary<DbConnection, ApplicationRoles>   dbAppRole;
        private string                                                      sqlServerConnectionString;
        private string                                                      systemDSN;
        private string                                                      userName;
        private string                                                      password;
        #endregion
        
        /// <summary>
        /// Private, so the only way to get a factory is through Instance.
        /// </summary>
        private DatabaseFactory()
        {            
            logger  = LoggerFactory.Instance.CreateLogger();
            dbAppRole = new System.Collections.Generic.Dictionary<DbConnection, ApplicationRoles>();
            sharedConnection    = null;
        }

        /************************************************************/
        ~DatabaseFactory()
        {
            // Only an open connection is closed, and any exception is swallowed because an
            // exception escaping a finalizer would terminate the process.
            if (sharedConnection != null && sharedConnection.State == ConnectionState.Open)
            {
                try
                {
                    sharedConnection.Close();
                }
                catch { }
            }
        }

        /*********************************************/
        public static DatabaseFactory Instance
        {
            get
            {
                // The factory is created on first access, and later reads return that same object.
                if (instance == null)
                    instance = new DatabaseFactory();

                return instance;
            }
        }

        /********************************************************/
        public ISqlHelper CreateSqlHelper()
        {
            // Returns null when neither setting is present.
            if (SqlServerConnectionString != null)
                return SqlServerHelper.Instance;
            else if (OdbcDsn != null)
                return SqlServerHelper.Instance;
            else
            {
                logger.Log(this.GetType().Name, "The factory does not have enough information to create a sql helper", LogType.Error);
                return null;
            }
        }

        /********************************************************/
        public DbConnection GetSharedConnection()
        {
            // A null result from CreateNewConnection is not cached, so a later call attempts
            // creation again.
            if (sharedConnection == null)
                sharedConnection = CreateNewConnection();

            return sharedConnection;
        }

        /********************************************************/
        private DbConnection CreateNewConnection()
        {
            try
            {
                if (SqlServerConnectionString != null)
                {
                    SqlConnection newConnection = new SqlConnection(SqlServerConnectionString);
                    // The connection is opened before the security context is set and before the
                    // ApplicationRoles object is built on it.
                    newConnection.Open();
                    SecurityContextManager.SetSecurityContext(newConnection, Logon.Logon.SecurityContext);
                    // The handler is attached before registration so that disposing the connection
                    // always removes its dictionary entry.
                    newConnection.Disposed += new EventHandler(conn_Disposed);
                    dbAppRole.Add(newConnection, new ApplicationRoles(newConnection));
                    return newConnection;
                }
                else if (OdbcDsn != null)
                {
                    // Not using security context at the moment
                    StringBuilder odbcConnstr = new StringBuilder();
                    // Each part is appended only if it is non-null; for example, DSN "Sales" with
                    // user "u" and no password yields "DSN=Sales;Uid=u".
                    odbcConnstr.Append("DSN=" + OdbcDsn);
                    if (OdbcUsername != null)
                        odbcConnstr.Append(";Uid=" + OdbcUsername);
                    if (OdbcPassword != null)
                        odbcConnstr.Append(";Pwd=" + OdbcPassword);

                    // Returned without being opened, and without a Disposed handler or an
                    // ApplicationRoles entry.
                    OdbcConnection odbcConnection = new OdbcConnection(odbcConnstr.ToString());
                    return odbcConnection;
                }
                else
                {
                    logger.Log(this.GetType().Name, "The factory does not have enough information to build a connection string", LogType.Error);
                    return null;
                }
            }
            catch(Exception e)
            {
                // Only the message is logged and the caller receives null; a connection opened
                // before the failure is returned to no one.
                logger.Log(this.GetType().Name, e.Message, LogType.Error);
                return null;
            }
        }

        /********************************************************/
        // Connection won't be automaticly disposed of and could be in the process of disposing when this is called.
        private void conn_Disposed(object sender, EventArgs e)
        {
            // Senders that were never registered are ignored, which includes all ODBC connections.
            if(sender is DbConnection && dbAppRole.ContainsKey(sender as DbConnection))
            {
                // The role object is disposed first, then its entry is removed.
                dbAppRole[sender as DbConnection].Dispose();
                dbAppRole.Remove(sender as DbConnection);
            }
        }

        /********************************************************/
        public DbCommand CreateCommand()
        {
            // Uses the same precedence as CreateNewConnection, so commands match the shared
            // connection's provider only if the settings are unchanged since it was created.
            if (SqlServerConnectionString != null)
                return new SqlCommand();
            else if (OdbcDsn != null)
                return new OdbcCommand();
            else
            {
                logger.Log(this.GetType().Name, "The factory does not have enough information to create a command", LogType.Error);
                return null;
            }
        }

        /********************************************************/
        public DbParameter CreateParameter()
        {
            if (SqlServerConnectionString != null)
                return new SqlParameter();
            else if (OdbcDsn != null)
                return new OdbcParameter();
            else
            {
                logger.Log(this.GetType().Name, "The factory does not have enough information to create a parameter", LogType.Error);
                return null;
            }
        }

        /********************************************************/
        public DbParameter CreateParameter(string parameterName, string value)
        {
            // Inherits null from CreateParameter when no provider is configured, and in that case
            // the name and value are skipped.
            DbParameter param = CreateParameter();

            if (param != null)
            {
                param.ParameterName = parameterName;
                param.Value = value;
            }

            return param;
        }

        /// <summary>
        /// Changing this affects only later create calls; an already cached shared connection keeps
        /// its original target.
        /// </summary>
        public string SqlServerConnectionString
        {
            get { return sqlServerConnectionString; }
            set { sqlServerConnectionString = value; }
        }

        /// <summary>
        /// Read only when SqlServerConnectionString is null.
        /// </summary>
        public string OdbcDsn
        {
            get { return systemDSN; }
            set { systemDSN = value; }
        }

        /// <summary>
        /// Added as the Pwd part of the ODBC connection string when non-null.
        /// </summary>
        public string OdbcPassword
        {
            get { return password; }
            set { password = value; }
        }

        public string OdbcUsername
        {
            get { return userName; }
            set { userName = value; }
        }
    }
}
