/*
 * Reads configuration settings, and permission-linked settings, from SQL Server, and runs
 * caller-supplied stored-procedure text for a single value. Each database call follows one
 * sequence: open the connection, apply Logon.SecurityContext through SecurityContextManager, run
 * the command inside an ApplicationRoles scope, read the result, and close the connection in a
 * finally block. The static SQL_conn is the shared connection, and until one is assigned it
 * resolves to Logon.SqlConnection on every read. ConfigurationDataCache adds generic execution
 * helpers and one static DataSet, which its constructor or GetConfigData creates on first use.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Zenvedex.nTier.VOps.Client.Database.Logon;
using Zenvedex.nTier.VOps.Client.Database.Tools;
using ApplicationRoles = Zenvedex.Database.Tools.ApplicationRoles;
using SecurityContextManager = Zenvedex.Database.Tools.SecurityContextManager;

namespace Zenvedex.nTier.VOps.Client.Config.Obsolete
{
    /// <summary>
    /// Provides application-wide configuration data-related methods
    /// </summary>
    public class ConfigurationData
    {
        #region Fields (1)

        /// <summary>
        /// This reads SQL_conn on every use, so assigning SQL_conn afterwards
        /// changes the connection the methods below use.
        /// </summary>
        protected static SqlConnection connection { get { return SQL_conn; } set { SQL_conn = value; } }

        #endregion Fields

        #region Properties (1)

        /// <summary>
        /// Assigning null restores the fallback: the getter then returns Logon.SqlConnection, read
        /// fresh on each access.
        /// </summary>
        public static SqlConnection SQL_conn
        {
            get { return sql_conn == null ? Zenvedex.nTier.VOps.Client.Database.Logon.Logon.SqlConnection : sql_conn; }
            set { sql_conn = value; }
        }

        #endregion Properties

        #region Fields (1)

        /// <summary>
        /// Static, so one assignment changes the connection for every caller in the process.
        /// </summary>
        private static SqlConnection sql_conn = null;

        #endregion Fields

        #region Methods (2)

        // Public Methods (2) 

        public static object GetSingleSetting(string description,
            string module,
            int org,
            string user)
        {
            // let the database handle defaulting/user resolution
            const string strProc = "EXECUTE dbo.ssl_ResolveSetting @Description, @Module, @Org, @User, @Setting OUTPUT, @SettingType OUTPUT";
            // Output values come back through the parameters marked Output below, not through a
            // result set.
            SqlCommand cmd = new SqlCommand(strProc, connection);

            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Description", description));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Module", module));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Org", org));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@User", user));
            // @Setting holds up to 255 varchar characters and @SettingType one tinyint; both are
            // nullable, so the procedure may leave them unset.
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Setting", System.Data.SqlDbType.VarChar, 255, System.Data.ParameterDirection.Output, true, ((System.Byte) (0)), ((System.Byte) (0)), "Setting", System.Data.DataRowVersion.Current, null));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@SettingType", System.Data.SqlDbType.TinyInt, 1, System.Data.ParameterDirection.Output, true, ((System.Byte) (0)), ((System.Byte) (0)), "SettingType", System.Data.DataRowVersion.Current, null));

            try
            {
                // The connection must be closed on entry, since Open on an open SqlConnection
                // throws; the finally block returns it to that state.
                connection.Open();
                // The context is applied to the open session before the role scope and the command
                // run.
                SecurityContextManager.SetSecurityContext(connection, Logon.SecurityContext);

                // The role scope ends when the using block disposes it, before the output value is
                // read; output values stay on the command after that.
                using (new ApplicationRoles(connection))
                {
                    cmd.ExecuteNonQuery();
                }
                object result = cmd.Parameters["@Setting"].Value;
                // A procedure that finds no setting leaves @Setting as DBNull, which becomes null
                // so callers can test with == null; a varchar value such as 42 comes back as the
                // string "42".
                if (result != System.DBNull.Value)
                {
                    return result;
                }
                return null;
            }
            finally
            {
                // Runs on success and on any exception, so the next call can open the shared
                // connection again.
                connection.Close();
            }
        }

        public static object GetSinglePermission(string description,
            string module,
            int org,
            string user,
            int permId,
            int permAttribute)
        {
            const string strProc = "EXECUTE dbo.ssl_ResolvePermission @Description, @Module, @Org, @User, @Setting OUTPUT, @SettingType OUTPUT, @PermId, @PermAttribute, @oHasPerm OUTPUT";
            SqlCommand cmd = new SqlCommand(strProc, connection);

            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Description", description));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Module", module));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Org", org));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@User", user));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Setting", System.Data.SqlDbType.VarChar, 255, System.Data.ParameterDirection.Output, true, ((System.Byte) (0)), ((System.Byte) (0)), "Setting", System.Data.DataRowVersion.Current, null));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@SettingType", System.Data.SqlDbType.TinyInt, 1, System.Data.ParameterDirection.Output, true, ((System.Byte) (0)), ((System.Byte) (0)), "SettingType", System.Data.DataRowVersion.Current, null));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PermId", permId));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PermAttribute", permAttribute));
            cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@oHasPerm", System.Data.SqlDbType.TinyInt, 1, System.Data.ParameterDirection.Output, true, ((System.Byte) (0)), ((System.Byte) (0)), "oHasPerm", System.Data.DataRowVersion.Current, null));

            try
            {
                connection.Open();
                SecurityContextManager.SetSecurityContext(connection, Logon.SecurityContext);

                using (new ApplicationRoles(connection))
                {
                    cmd.ExecuteNonQuery();
                }
                object result = cmd.Parameters["@Setting"].Value;
                if (result != System.DBNull.Value)
                {
                    return result;
                }
                return null;
            }
            finally
            {
                connection.Close();
            }
        }

        #endregion Methods
    }

    #region Class ConfigurationDataCache
    /// <summary>
    /// Provides application-wide configuration data-related methods
    /// </summary>
    public class ConfigurationDataCache : ConfigurationData
    {
        #region Fields (1)

        /// <summary>
        /// Shared by every ConfigurationDataCache instance and by GetConfigData; it stays null
        /// until one of them first creates it.
        /// </summary>
        protected static DataSet ConfigData;

        #endregion Fields

        #region Methods (3)

        // Public Methods (3) 

        public static bool GetStoredProcResultBool(string execstr, params SqlParameter[] pars)
        {
            // Uses the current value of SQL_conn.
            SqlCommand cmd = new SqlCommand(execstr, ConfigurationData.connection);
            // The connection is captured once here, so Open, the context call and the role scope
            // all use the same object even if SQL_conn is reassigned during the call.
            SqlConnection connection = cmd.Connection;
            int result;
            try
            {
                connection.Open();
                SecurityContextManager.SetSecurityContext(connection, Logon.SecurityContext);

                using (new ApplicationRoles(connection))
                {
                    foreach (SqlParameter par in pars)
                    {
                        // Parameters are added after the connection is open and inside the role
                        // scope; each caller-supplied SqlParameter now belongs to this command's
                        // collection.
                        cmd.Parameters.Add(par);
                    }
                    // use an ExecuteScalar as we know the
                    // procedures we will use can only return one set of results
                    result = (int) cmd.ExecuteScalar();
                }
            }

            finally
            {
                cmd.Connection.Close();
            }
            // Only a scalar exactly equal to 1 gives true; 0, 2 or -1 give false. The unboxing
            // cast above needs an int in the first column of the first row, and a null or
            // other-typed value throws before this line is reached.
            return result==1;
        }

        /// <summary>
        /// Executes the given command on its own connection and returns the value of the named parameter.
        /// </summary>
        /// <param name="commandIn">The command to execute.</param>
        /// <param name="returnParameter">Name of the parameter whose value is returned.</param>
        /// <returns>The value of the named parameter after execution.</returns>
        public static object GetResultObjectWithReturnParamter(SqlCommand commandIn, String returnParameter)
        {
            // Uses the connection already set on the supplied command, not SQL_conn, and the
            // caller must add the named parameter before calling.
            SqlConnection connection = commandIn.Connection;
            object result;
            try
            {
                connection.Open();
                SecurityContextManager.SetSecurityContext(connection, Logon.SecurityContext);
                using (new ApplicationRoles(connection))
                {

                    commandIn.ExecuteNonQuery();
                    // The value is read while the role scope is still open; it may be
                    // DBNull.Value, which is returned unchanged.
                    result = commandIn.Parameters[returnParameter].Value;
                }
            }

            finally
            {
                commandIn.Connection.Close();
            }
            return result;
        }

        /// <summary>
        /// Passes the stored procedure to the SQL Server on the configured connection.
        /// Parameters collection is passed as params param par1, par2 etc to optimize.
        /// </summary>
        /// <param name="execstr">Stored Procedure Name fully qualified</param>
        /// <param name="pars">Param array of the Stored Procedure.</param>
        /// <returns>The first column of the first row, or null when no rows are returned.</returns>
        public static object GetStoredProcResultObject(string execstr, params SqlParameter[] pars)
        {
            SqlCommand cmd = new SqlCommand(execstr, ConfigurationData.connection);
            SqlConnection connection = cmd.Connection;
            SqlDataReader rdr;
            try
            {
                connection.Open();
                SecurityContextManager.SetSecurityContext(connection, Logon.SecurityContext);
                using (new ApplicationRoles(connection))
                {
                    foreach (SqlParameter par in pars)
                    {
                        cmd.Parameters.Add(par);
                    }
                    rdr = cmd.ExecuteReader();
                    // Only the first column of the first row is used. A SQL NULL there comes back
                    // as DBNull.Value, while an empty result gives null.
                    if (rdr.Read())
                    {
                        object valueOut = rdr.GetValue(0);
                        // The reader is closed before returning, so it is not left open when the
                        // finally block closes the connection.
                        rdr.Close();
                        return valueOut;
                    }
                    rdr.Close();
                    return null;
                }
            }

            finally
            {
                cmd.Connection.Close();
            }
        }

        #endregion Methods

        /// <summary>
        /// Initializes a new instance of the ConfigurationDataCache class.
        /// </summary>
        public ConfigurationDataCache()
        {
            if (ConfigData == null)
            {
                ConfigData = new Zenvedex.nTier.VOps.Client.Data.Resources.configurationSet();
                // With the invariant culture, the set's culture-sensitive comparisons and
                // formatting do not depend on the user's regional settings.
                ConfigData.Locale = System.Globalization.CultureInfo.InvariantCulture;
            }
        }

        public static DataSet GetConfigData
        {
            get
            {
                // Same lazy creation as the constructor: whichever runs first creates the set, and
                // the other keeps it.
                if (ConfigData == null)
                {
                    // If this is read before any instance is constructed, the typed set is created
                    // here, and the constructor will then keep it.
                    ConfigData = new Zenvedex.nTier.VOps.Client.Data.Resources.configurationSet();
                    ConfigData.Locale = System.Globalization.CultureInfo.InvariantCulture;
                }
                return ConfigData;
            }
        }

    }

    #endregion
}
