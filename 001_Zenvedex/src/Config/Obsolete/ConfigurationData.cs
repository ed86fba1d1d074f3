/*
 * Resolves single settings and permissions by running stored procedures over one static
 * SqlConnection. SQL_conn gives an explicitly assigned connection if there is one, otherwise
 * Logon.SqlConnection. Each call builds its parameters, opens the connection, sets the Logon
 * security context, runs the command inside an ApplicationRoles scope, and reads the @Setting
 * output parameter. The connection is closed in a finally block, so it is shut again after a
 * success or an exception.
 */
using System;
using System.Data.SqlClient;
using Zenvedex.Database.Logon;
using Zenvedex.Database.Tools;
using Zenvedex.Data.Resources;

namespace Zenvedex.Config.Obsolete
{
    public class ConfigurationData
    {
        /// <summary>
        /// Stays null until a caller assigns it; while null, every read falls through to
        /// Logon.SqlConnection.
        /// </summary>
        static SqlConnection sql_conn = null;
        static public SqlConnection SQL_conn
        {
            get { if (sql_conn != null) return sql_conn; return Logon.SqlConnection; }
            set { sql_conn = value; }
        }

        /// <summary>
        /// Reads SQL_conn on every use, so the logon connection is found once it exists.
        /// </summary>
        protected static SqlConnection connection { get { return SQL_conn; } set { SQL_conn = value; } }

        public ConfigurationData()
        {
        }

        /// <summary>
        /// The stored procedure resolves the setting for the description, module, org and user, and
        /// writes the result into the output parameters declared below.
        /// </summary>
        public static object GetSingleSetting(string description, string module, int org, string user)
        {
            SqlCommand commandIn = new SqlCommand("EXECUTE dbo.ssl_ResolveSetting @Description, @Module, @Org, @User, @Setting OUTPUT, @SettingType OUTPUT", connection);
            commandIn.Parameters.Add(new SqlParameter("@Description", description));
            commandIn.Parameters.Add(new SqlParameter("@Module", module));
            commandIn.Parameters.Add(new SqlParameter("@Org", org));
            commandIn.Parameters.Add(new SqlParameter("@User", user));
            // A VarChar(255) output parameter: the procedure fills it, and it is read back after
            // ExecuteNonQuery.
            commandIn.Parameters.Add(new SqlParameter("@Setting", System.Data.SqlDbType.VarChar, 255, System.Data.ParameterDirection.Output, true, 0, 0, "Setting", System.Data.DataRowVersion.Current, null));
            commandIn.Parameters.Add(new SqlParameter("@SettingType", System.Data.SqlDbType.TinyInt, 1, System.Data.ParameterDirection.Output, true, 0, 0, "SettingType", System.Data.DataRowVersion.Current, null));
            try
            {
                // The connection has to be open before SetSecurityContext and ApplicationRoles
                // receive it.
                connection.Open();
                SecurityContextManager.SetSecurityContext(connection, Logon.SecurityContext);
                // The command runs inside this scope, and the scope is disposed before the finally
                // block closes the connection.
                using (new ApplicationRoles(connection))
                {
                    commandIn.ExecuteNonQuery();

                    object value = commandIn.Parameters["@Setting"].Value;

                    // A SQL NULL comes back as DBNull.Value, and callers get a plain null instead.
                    if (value != DBNull.Value)
                        return value;
                    else
                        return null;
                }
            }
            finally
            {
                // The connection is static and shared, so it must be closed before the next call
                // opens it; SqlConnection.Open throws on a connection that is already open.
                connection.Close();
            }
        }

        /// <summary>
        /// Follows the same open, security context, ApplicationRoles and close sequence as
        /// GetSingleSetting, and also passes the permission id and attribute.
        /// </summary>
        public static object GetSinglePermission(
            string description,
            string module,
            int org,
            string user,
            int permId,
            int permAttribute)
        {
            SqlCommand commandIn = new SqlCommand(
                "EXECUTE dbo.ssl_ResolvePermission @Description, @Module, @Org, @User, @Setting OUTPUT, @SettingType OUTPUT, @PermId, @PermAttribute, @oHasPerm OUTPUT", connection);
            commandIn.Parameters.Add(new SqlParameter("@Description", description));
            commandIn.Parameters.Add(new SqlParameter("@Module", module));
            commandIn.Parameters.Add(new SqlParameter("@Org", org));
            commandIn.Parameters.Add(new SqlParameter("@User", user));
            commandIn.Parameters.Add(new SqlParameter("@Setting", System.Data.SqlDbType.VarChar, 255, System.Data.ParameterDirection.Output, true, 0, 0, "Setting", System.Data.DataRowVersion.Current, null));
            commandIn.Parameters.Add(new SqlParameter("@SettingType", System.Data.SqlDbType.TinyInt, 1, System.Data.ParameterDirection.Output, true, 0, 0, "SettingType", System.Data.DataRowVersion.Current, null));
            commandIn.Parameters.Add(new SqlParameter("@PermId", permId));
            commandIn.Parameters.Add(new SqlParameter("@PermAttribute", permAttribute));
            commandIn.Parameters.Add(new SqlParameter("@oHasPerm", System.Data.SqlDbType.TinyInt, 1, System.Data.ParameterDirection.Output, true, 0, 0, "oHasPerm", System.Data.DataRowVersion.Current, null));
            try
            {
                connection.Open();
                SecurityContextManager.SetSecurityContext(connection, Logon.SecurityContext);
                using (new ApplicationRoles(connection))
                {
                    commandIn.ExecuteNonQuery();

                    // Only the @Setting output is returned, with DBNull mapped to null just as in
                    // GetSingleSetting.
                    object value = commandIn.Parameters["@Setting"].Value;

                    if (value != DBNull.Value)
                        return value;
                    else
                        return null;
                }
            }
            finally
            {
                connection.Close();
            }
        }
    }
}
