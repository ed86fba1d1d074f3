/*
 * Switches a SQL Server connection into a restricted security context and back, choosing between
 * no change, the ZenvedexUser application role, or EXECUTE AS impersonation according to a mode
 * read from the LocalMachine registry or passed in. Constructors that receive a connection call
 * SetAppRole at once; it stores that connection and, for application roles, the cookie from
 * sp_setapprole. Dispose or the finalizer later calls UnsetAppRole, which reuses that connection
 * and cookie to run REVERT or sp_unsetapprole. The role password comes from an encrypted registry
 * value, with a built-in default when it is absent or cannot be decoded.
 */
#define TRACEENABLED
using System;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Zenvedex.Data.Tools;
using Microsoft.Win32;

namespace Zenvedex.Database.Tools
{
    /// <summary>
    /// Any code that uses this class gets an obsolete warning at compile time, carrying this
    /// message.
    /// </summary>
    [Obsolete("Application roles are not supported from 1111R, from 1205R clients can use Zenvedex or pure windows authentication for better scurity")]
    public class ApplicationRoles : IDisposable
    {
        /// <summary>
        /// The numeric values match the EnhancedSecurity registry setting: 0 is Normal, 1 is
        /// ApplicationRole and 2 is ExecuteAs.
        /// </summary>
        public enum SecurityMode
        {
            Normal = 0,
            ApplicationRole,
            ExecuteAs
        }

        private static string DEFAULT_APPROLE_PASSWORD = "<APPROLE_PASSWORD>";
        private static string DEFAULT_APPROLE_ENCRYPTION_PASSWORD = "<APPROLE_ENCRYPTION_PASSWORD>";

        private string ConnectionString;
        private SqlConnection Connection;
        /// <summary>
        /// Filled by sp_setapprole and handed back to sp_unsetapprole. Without this exact value the
        /// role cannot be reverted on the connection.
        /// </summary>
        private SqlBinary cookie;
        private SecurityMode CurrentSecurityMode;
        private string Password;
        private bool disposed;
        /// <summary>
        /// Once true, later UnsetAppRole calls skip the database and return true straight away.
        /// </summary>
        private bool UnsetAppRoleSucceeded;

        /// <summary>
        /// The getter and setter act on the static field, so a change through any instance affects
        /// every instance and the static registry readers.
        /// </summary>
        private string SubKey
        {
            get { return subKey; }
            set { subKey = value; }
        }

        private static string subKey = "SOFTWARE\\ZenveDex\\Logon";

        private RegistryKey BaseRegistryKey
        {
            get { return baseRegistryKey; }
            set { baseRegistryKey = value; }
        }

        private static RegistryKey baseRegistryKey = Microsoft.Win32.Registry.LocalMachine;


        #region Constructors

        /// <summary>
        /// Only records the mode here. No connection is stored and no role is set until SetAppRole
        /// is called.
        /// </summary>
        public ApplicationRoles(string connectionString)
        {
            this.ConnectionString = connectionString;
            this.CurrentSecurityMode = (SecurityMode)RegistryReadAppRolesEnabled();
        }

        public ApplicationRoles(SqlConnection ReceivedConnection)
        {
            this.CurrentSecurityMode = (SecurityMode)RegistryReadAppRolesEnabled();
            SetAppRole(ReceivedConnection);
        }

        public ApplicationRoles(SqlConnection ReceivedConnection, string connectionString)
        {
            this.ConnectionString = connectionString;
            this.CurrentSecurityMode = (SecurityMode)RegistryReadAppRolesEnabled();
            SetAppRole(ReceivedConnection);
        }

        /// <summary>
        /// Takes the mode from the caller and does not read the registry.
        /// </summary>
        public ApplicationRoles(SqlConnection ReceivedConnection, string connectionString, SecurityMode securityMode)
        {
            this.ConnectionString = connectionString;
            this.CurrentSecurityMode = securityMode;
            SetAppRole(ReceivedConnection);
        }

        #endregion Constructors

        #region IDisposable

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing flag is not checked, so Dispose() and the finalizer both take the same
        /// unset path. The disposed flag makes it run at most once.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                UnsetAppRole();
                disposed = true;
            }
        }

        #endregion IDisposable

        #region Functions

        /// <summary>
        /// Returns null in Normal mode and "ZenvedexUser" once the role is active. It returns
        /// "NotSet" when sp_setapprole raises a SqlException.
        /// </summary>
        public string SetAppRole(SqlConnection ReceivedConnection)
        {
            string CurrentRoleName = "NotSet";
            this.Connection = ReceivedConnection;
            if (CurrentSecurityMode == SecurityMode.Normal)
            {
                return null;
            }
            else if (CurrentSecurityMode == SecurityMode.ApplicationRole)
            {
                // An unreadable or undecodable value already comes back as the default. This check
                // also covers a value that decodes to an empty string.
                Password = RegistryReadAppRolesPassword();
                if (Password == "")
                {
                    this.Password = DEFAULT_APPROLE_PASSWORD;
                }
                try
                {
                    // Passing the cookie field as the out argument keeps it on the instance for
                    // UnsetApplicationRole.
                    CurrentRoleName =
                        SetApplicationRole(ReceivedConnection, Password, out cookie); //with cookie
                }
                catch (SqlException)
                {
                    return CurrentRoleName;
                }
                return CurrentRoleName;
            }
            else if (CurrentSecurityMode == SecurityMode.ExecuteAs)
            {
                // String.Format has no arguments here, so the text is used unchanged. The
                // impersonation stays on the connection until REVERT runs on it.
                String sql = String.Format("EXECUTE AS USER = dbo.fnZenvedexUsr()");

                try
                {
                    SqlCommand cmd = new SqlCommand(sql, ReceivedConnection);
                    cmd.ExecuteNonQuery();
                    CurrentRoleName = "ZenvedexUser";
                }
                catch (SqlException)
                {
                    return CurrentRoleName;
                }
                return CurrentRoleName;
            }
            // Reached when the registry holds a number outside 0 to 2, such as 5. No SQL runs in
            // that case.
            return null;
        }

        public bool UnsetAppRole()
        {
            try
            {
                // If no connection was ever stored, the command cannot run. UnsetApplicationRole
                // catches that and returns false.
                if (!this.UnsetAppRoleSucceeded) this.UnsetAppRoleSucceeded = UnsetApplicationRole(Connection, ref cookie);
            }
            catch (SqlException)
            {
                return false;
            }
            return this.UnsetAppRoleSucceeded;
        }

        //unset application role
        private bool UnsetApplicationRole(SqlConnection con, ref SqlBinary cookie)
        {
            using (SqlCommand myCmd = new SqlCommand())
            {
                try
                {
                    myCmd.Connection = con;
                    // Only the mode decides which statement runs, so the mode must not change
                    // between set and unset.
                    if (CurrentSecurityMode == SecurityMode.ExecuteAs)
                    {
                        // EXECUTE AS ran on this connection, so REVERT undoes it there.
                        myCmd.CommandText = "REVERT";
                        myCmd.ExecuteNonQuery();
                        return true;
                    }
                    myCmd.Parameters.Clear();
                    myCmd.CommandText = "sp_unsetapprole";
                    myCmd.CommandType = System.Data.CommandType.StoredProcedure;
                    SqlParameter p = myCmd.Parameters.Add("retvalue", System.Data.SqlDbType.Int);
                    p.Direction = System.Data.ParameterDirection.ReturnValue;
                    p = myCmd.Parameters.Add("@cookie", System.Data.SqlDbType.VarBinary, 50);
                    p.SqlValue = cookie;
                    p.Direction = System.Data.ParameterDirection.Input;
                    myCmd.ExecuteNonQuery();
                }
                catch (Exception)
                {
                    // All failures, not only SQL errors, end up as false here. The caller then
                    // leaves UnsetAppRoleSucceeded false, so a later call tries again.
                    return false;
                }
            }
            return true;
        }

        //set application role
        private string SetApplicationRole(SqlConnection con, string password, out SqlBinary cookie)
        {

            // Returned only after sp_setapprole succeeds. Any exception from ExecuteNonQuery goes
            // to the caller instead, and the cookie is left unset.
            string ApplicationRoleName = "NotSet";
            using (SqlCommand myCmd = new SqlCommand())
            {
                myCmd.Connection = con;
                myCmd.CommandText = "sp_setapprole";
                myCmd.CommandType = System.Data.CommandType.StoredProcedure;
                myCmd.Parameters.Clear();
                SqlParameter p = myCmd.Parameters.Add("retvalue", System.Data.SqlDbType.Int);
                p.Direction = System.Data.ParameterDirection.ReturnValue;
                p = myCmd.Parameters.Add("@rolename", System.Data.SqlDbType.NVarChar);
                p.Direction = System.Data.ParameterDirection.Input;
                p.Value = "ZenvedexUser";
                p = myCmd.Parameters.Add("@password", System.Data.SqlDbType.NVarChar);
                p.Direction = System.Data.ParameterDirection.Input;
                p.Value = password;
                // Asking for a cookie is what lets sp_unsetapprole revert the role later. Without
                // one, the role could not be reverted on this connection.
                p = myCmd.Parameters.Add("@fCreateCookie", System.Data.SqlDbType.Bit);
                p.Direction = System.Data.ParameterDirection.Input;
                p.Value = true;
                p = myCmd.Parameters.Add("@cookie", System.Data.SqlDbType.VarBinary, 50);
                p.Direction = System.Data.ParameterDirection.Output;
                myCmd.ExecuteNonQuery();
                cookie = (SqlBinary)myCmd.Parameters["@cookie"].SqlValue;
                ApplicationRoleName = "ZenvedexUser";
            }
            return ApplicationRoleName;
        }

        /// <summary>
        /// A value such as "2" gives 2, which the constructors cast to ExecuteAs. A missing key or
        /// value gives 0 (Normal). Text that is not an integer makes int.Parse throw
        /// FormatException to the caller.
        /// </summary>
        public static int RegistryReadAppRolesEnabled()
        {
            int AppRolesEnabled = 0;

            string Value = ReadRegistryValue("EnhancedSecurity");
            if (Value != null)
            {
                AppRolesEnabled = int.Parse(Value);
            }
            return AppRolesEnabled;
        }

        /// <summary>
        /// An absent value becomes an empty string before decoding. If CryptDecode reports failure,
        /// the default password is returned in place of the decoded one.
        /// </summary>
        private static string RegistryReadAppRolesPassword()
        {
            string AppRolesPassword = "";
            string CorrectAppRolesPassword = "";

            AppRolesPassword = ReadRegistryValue("AppRolePassword");
            if (AppRolesPassword == null) AppRolesPassword = "";

            if (!CryptUtil.CryptDecode(AppRolesPassword, DEFAULT_APPROLE_ENCRYPTION_PASSWORD, ref CorrectAppRolesPassword))
            {
                CorrectAppRolesPassword = DEFAULT_APPROLE_PASSWORD;
            }

            return CorrectAppRolesPassword;
        }

        /// <summary>
        /// The value name is upper-cased before lookup, so "AppRolePassword" is read as
        /// "APPROLEPASSWORD". A missing subkey returns null at once.
        /// </summary>
        private static string ReadRegistryValue(string KeyName)
        {
            RegistryKey BaseKey = baseRegistryKey;
            RegistryKey subKey = BaseKey.OpenSubKey(ApplicationRoles.subKey);
            if (subKey == null) return null;
            try
            {
                // A missing value makes GetValue return null, and the ToString call then throws.
                // The catch below turns that into null.
                return subKey.GetValue(KeyName.ToUpper()).ToString();
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion Functions
        /// <summary>
        /// Gives a chance to unset the role when Dispose was never called. It reaches the same path
        /// through Dispose(false).
        /// </summary>
        ~ApplicationRoles()
        {
            this.Dispose(false);
        }
    }
}
