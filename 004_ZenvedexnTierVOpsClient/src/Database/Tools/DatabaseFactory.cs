/*
 * A process-wide factory that chooses between SQL Server and ODBC by which settings are non-null,
 * checking the SQL Server connection string first, and hands out matching helpers, commands,
 * parameters and connections. The SQL Server string is copied from Logon when the singleton is
 * first built, so later changes to Logon are not seen unless the property is set again. One shared
 * connection is created lazily and kept for the life of the factory. SQL Server connections are
 * opened, given the logon security context and paired with an ApplicationRoles object that is
 * disposed along with the connection. When neither backend is configured, the creators log an
 * error and return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.Odbc;
using Zenvedex.nTier.VOps.Client.Logging;
using Zenvedex.nTier.VOps.Client.Runtime;
using Zenvedex.nTier.VOps.Client.Database.Logon;
using ApplicationRoles = Zenvedex.Database.Tools.ApplicationRoles;
using SecurityContextManager = Zenvedex.Database.Tools.SecurityContextManager;
using SqlServerHelper = Zenvedex.Database.Tools.SqlServerHelper;


namespace Zenvedex.nTier.VOps.Client.Database.Tools
{
    public class DatabaseFactory
    {
        /// <summary>
        /// This is created on first access to Instance; the private constructor leaves no other way
        /// to build one.
        /// </summary>
        private static DatabaseFactory instance;

        private DbConnection sharedConnection;
        private ILogger logger;

        /// <summary>
        /// Keyed by connection object. Entries exist only for SQL Server connections and are
        /// removed in conn_Disposed.
        /// </summary>
        private Dictionary<DbConnection, ApplicationRoles> dbAppRole;

        private DatabaseFactory()
        {
            logger = LoggerFactory.Instance.CreateLogger();
            dbAppRole = new Dictionary<DbConnection, ApplicationRoles>();
            sharedConnection = null;

            SqlServerConnectionString = Logon.Logon.ConnectionString;

        }

        /// <summary>
        /// Closes the shared connection only if it is still open when the factory is collected; any
        /// error from Close is ignored.
        /// </summary>
        ~DatabaseFactory()
        {
            if (sharedConnection != null && sharedConnection.State == System.Data.ConnectionState.Open)
            {
                try
                {
                    sharedConnection.Close();
                }
                catch { };
            }
        }

        public static DatabaseFactory Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DatabaseFactory();
                }

                return instance;
            }
        }

        /// <summary>
        /// Both SQL Server and ODBC get the one SQL helper, as in 001's factory. Returns null when
        /// neither is configured.
        /// </summary>
        public ISqlHelper CreateSqlHelper()
        {
            // SQL Server is tested before ODBC, so if both are set the SQL Server branch wins.
            // Both configured branches return the same SqlServerHelper singleton.
            if (SqlServerConnectionString != null)
            {
                return SqlServerHelper.Instance;
            }
            else if (OdbcDsn != null)
            {
                return SqlServerHelper.Instance;
            }
            else
            {
                logger.Log("DatabaseFactory", "The factory does not have enough information to create a sql helper", LogType.Error);
                return null;
            }
        }

        /// <summary>
        /// If CreateNewConnection fails it returns null, the field stays null, and the next call
        /// tries again. Once a connection exists it is returned as is, in whatever state it is in.
        /// </summary>
        public DbConnection GetSharedConnection()
        {
            if (sharedConnection == null)
            {
                sharedConnection = CreateNewConnection();
            }

            return sharedConnection;
        }

        private DbConnection CreateNewConnection()
        {
            try
            {
                if (SqlServerConnectionString != null)
                {
                    SqlConnection conn = new SqlConnection(SqlServerConnectionString);
                    // The connection must be open before SetSecurityContext runs on it. The
                    // Disposed hook is attached before the role entry is added, so disposing the
                    // connection later removes that entry.
                    conn.Open();
                    SecurityContextManager.SetSecurityContext(conn, Logon.Logon.SecurityContext);
                    conn.Disposed += new EventHandler(conn_Disposed);
                    // Dictionary.Add throws on a duplicate key, but each call here adds a freshly
                    // created connection.
                    dbAppRole.Add(conn, new ApplicationRoles(conn));
                    return conn;
                }
                else if (OdbcDsn != null)
                {
                    // Builds the ODBC string from its optional parts; null parts are left out
                    // entirely. For example, DSN X with username u and no password gives
                    // DSN=X;Uid=u.
                    StringBuilder connString = new StringBuilder();
                    connString.Append("DSN=" + OdbcDsn);

                    if (OdbcUsername != null)
                    {
                        connString.Append(";Uid=" + OdbcUsername);
                    }

                    if (OdbcPassword != null)
                    {
                        connString.Append(";Pwd=" + OdbcPassword);
                    }

                    // The ODBC connection is returned unopened and without an ApplicationRoles
                    // entry.
                    OdbcConnection conn = new OdbcConnection(connString.ToString());

                    return conn;
                }
                else
                {
                    logger.Log("DatabaseFactory", "The factory does not have enough information to build a connection string", LogType.Error);
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including errors from Open or from setting the security context, is
                // logged by message only and turned into a null result.
                logger.Log("DatabaseFactory", ex.Message, LogType.Error);
                return null;
            }
        }

        /// <summary>
        /// Runs when a tracked SQL Server connection is disposed. It disposes the paired
        /// ApplicationRoles and drops the entry, so the dictionary does not keep disposed
        /// connections.
        /// </summary>
        private void conn_Disposed(object sender, EventArgs e)
        {
            if (sender is DbConnection && dbAppRole.ContainsKey(sender as DbConnection))
            {
                dbAppRole[sender as DbConnection].Dispose();
                dbAppRole.Remove(sender as DbConnection);
            }
        }

        /// <summary>
        /// Returns a command of the configured provider type with no connection attached; the
        /// caller sets Connection, as SqlObjectHandler.Commit does.
        /// </summary>
        public DbCommand CreateCommand()
        {
            if (SqlServerConnectionString != null)
            {
                return new SqlCommand();
            }
            else if (OdbcDsn != null)
            {
                return new OdbcCommand();
            }
            else
            {
                logger.Log("DatabaseFactory", "The factory does not have enough information to create a command", LogType.Error);
                return null;
            }
        }

        public DbParameter CreateParameter()
        {
            if (SqlServerConnectionString != null)
            {
                return new SqlParameter();
            }
            else if (OdbcDsn != null)
            {
                return new OdbcParameter();
            }
            else
            {
                logger.Log("DatabaseFactory", "The factory does not have enough information to create a parameter", LogType.Error);
                return null;
            }
        }

        /// <summary>
        /// Returns null when no backend is configured, after the inner overload has logged the
        /// error; otherwise the value is stored as a string.
        /// </summary>
        public DbParameter CreateParameter(string parameterName, string value)
        {
            DbParameter parameter = CreateParameter();

            if (parameter != null)
            {
                parameter.ParameterName = parameterName;

                parameter.Value = value;
            }

            return parameter;
        }

        /// <summary>
        /// Setting this to a non-null value makes every creator prefer SQL Server over any ODBC
        /// settings.
        /// </summary>
        String sqlServerConnectionString;
        // Connection string
        public String SqlServerConnectionString
        {
            get
            {
                return sqlServerConnectionString;
            }
            set
            {
                sqlServerConnectionString = value;
            }
        }

        /// <summary>
        /// Used only while SqlServerConnectionString is null.
        /// </summary>
        String systemDSN;
        // Configure odbc connection with a datasource name
        public String OdbcDsn
        {
            get
            {
                return systemDSN;
            }
            set
            {
                systemDSN = value;
            }
        }

        String password;
        // Configure odbc connection with the password
        public String OdbcPassword
        {
            get
            {
                return password;
            }
            set
            {
                password = value;
            }
        }

        String userName;
        // Configure odbc connection with the username
        public String OdbcUsername
        {
            get
            {
                return userName;
            }
            set
            {
                userName = value;
            }
        }
    }
}
