/*
 * Adds a static configurationSet DataSet, shared by every instance, and three query helpers that
 * run on the inherited shared connection. The constructor and GetConfigData each create the
 * DataSet if it is still null. Each helper opens the connection, applies the Logon security
 * context, runs inside an ApplicationRoles scope, and closes the connection in finally. The
 * helpers differ only in how they read the result: as a scalar compared with 1, as a named output
 * parameter, or as the first column of the first row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using Zenvedex.Database.Logon;
using Zenvedex.Database.Tools;
using Zenvedex.Data.Resources;
using configurationSet = Zenvedex.nTier.VOps.Client.Data.Resources.configurationSet;

namespace Zenvedex.Config.Obsolete
{
    public class ConfigurationDataCache : ConfigurationData
    {
        /// <summary>
        /// The field is static, so every instance and the GetConfigData property share the same
        /// DataSet.
        /// </summary>
        protected static DataSet ConfigData;

        public ConfigurationDataCache()
        {
            if (ConfigData == null)
            {
                // The constructor and GetConfigData both create a configurationSet, whichever runs
                // first.
                ConfigData = new configurationSet();
                // DataSet.Locale governs string comparison inside its tables; the invariant
                // culture keeps this independent of the machine's culture.
                ConfigData.Locale = CultureInfo.InvariantCulture;
            }
        }

        public static DataSet GetConfigData
        {
            get
            {
                if (ConfigData == null)
                {
                    ConfigData = new configurationSet();
                    ConfigData.Locale = CultureInfo.InvariantCulture;
                }
                return ConfigData;
            }

        }

        /// <summary>
        /// ExecuteScalar must return a boxed int, or the cast throws. The method returns true only
        /// for 1; for example, 0 or 2 gives false.
        /// </summary>
        public static bool GetStoredProcResultBool(string execstr, params SqlParameter[] pars)
        {
            int result;
            SqlCommand query = new SqlCommand(execstr, connection);
            SqlConnection queryConnection = query.Connection;
            try
            {
                queryConnection.Open();
                SecurityContextManager.SetSecurityContext(queryConnection, Logon.SecurityContext);
                using (new ApplicationRoles(queryConnection))
                {
                    foreach (SqlParameter par in pars)
                    {
                        query.Parameters.Add(par);
                    }
                    result = (int)query.ExecuteScalar();
                }
            }
            finally
            {
                query.Connection.Close();
            }
            return (result == 1);
        }

        /// <summary>
        /// The command arrives fully built with its own connection, and that connection is opened
        /// and closed here. After execution the named output parameter is returned as is, so a SQL
        /// NULL comes back as DBNull.Value.
        /// </summary>
        public static Object GetResultObjectWithReturnParamter(SqlCommand commandIn, string returnParameter)
        {
            object result;
            SqlConnection dbcon = commandIn.Connection;
            try
            {
                dbcon.Open();
                SecurityContextManager.SetSecurityContext(dbcon, Logon.SecurityContext);
                using (new ApplicationRoles(dbcon))
                {
                    commandIn.ExecuteNonQuery();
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
        /// Returns column 0 of the first row, or null when the reader has no rows.
        /// </summary>
        public static Object GetStoredProcResultObject(string execstr, params SqlParameter[] pars)
        {
            SqlCommand query = new SqlCommand(execstr, connection);
            SqlConnection con = query.Connection;
            SqlDataReader reader;
            try
            {
                con.Open();
                SecurityContextManager.SetSecurityContext(con, Logon.SecurityContext);
                using (new ApplicationRoles(con))
                {
                    foreach (SqlParameter par in pars)
                    {
                        query.Parameters.Add(par);
                    }
                    reader = query.ExecuteReader();
                    if (reader.Read())
                    {
                        object result = reader.GetValue(0);
                        // The reader is closed on both paths before the finally block closes the
                        // connection.
                        reader.Close();
                        return result;
                    }
                    reader.Close();

                    return null;
                }
            }
            finally
            {
                query.Connection.Close();
            }
        }
    }
}
