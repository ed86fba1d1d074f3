/*
 * Gives client code static access to the logon state and logon actions of
 * Zenvedex.Database.Logon.Logon. Every call and property passes straight through to that class,
 * with two exceptions: SqlConnection builds its own connection object, and SecurityContext is
 * computed here. Because values are read live on each access, callers see changes that other code
 * makes to the shared logon state.
 */
using System;
using System.Data.SqlClient;

namespace Zenvedex.nTier.VOps.Client.Database.Logon
{
    /// <summary>
    /// Every member forwards to Zenvedex.Database.Logon.Logon. The logon state lives there, not in
    /// this class.
    /// </summary>
    public sealed class Logon
    {
        public static readonly Logon Value = new Logon();
        /// <summary>
        /// Passes both window handles unchanged and returns the wrapped class's success flag.
        /// </summary>
        public static bool CopyLogOn(IntPtr existingWindow, IntPtr mainWindow)
        {
            return Zenvedex.Database.Logon.Logon.CopyLogOn(existingWindow, mainWindow);
        }
        /// <summary>
        /// The four arguments are forwarded in the same order, and the boolean result is returned
        /// as given.
        /// </summary>
        public static bool TryDirectConnect(string _datasource, string _username, string _passoword, bool _useWindowsAuth)
        {
            return Zenvedex.Database.Logon.Logon.TryDirectConnect(_datasource, _username, _passoword, _useWindowsAuth);
        }
        public static bool Display(IntPtr handle)
        {
            return Zenvedex.Database.Logon.Logon.Display(handle);
        }
        public static bool IsTrustedConnection()
        {
            return Zenvedex.Database.Logon.Logon.IsTrustedConnection();
        }
        public static bool UsingApplicationRole()
        {
            return Zenvedex.Database.Logon.Logon.UsingApplicationRole();
        }
        //Getters
        public static bool Established { get { return Zenvedex.Database.Logon.Logon.Established; } }
        /// <summary>
        /// These setters write through to the shared logon class, so a value set here is seen by
        /// every reader of either class.
        /// </summary>
        public static string Datasource { get { return Zenvedex.Database.Logon.Logon.Datasource; } set { Zenvedex.Database.Logon.Logon.Datasource = value; } }
        public static string LoginName { get { return Zenvedex.Database.Logon.Logon.LoginName; } set { Zenvedex.Database.Logon.Logon.LoginName = value; } }
        public static string Username { get { return Zenvedex.Database.Logon.Logon.Username; } set { Zenvedex.Database.Logon.Logon.Username = value; } }
        public static string Password { get { return Zenvedex.Database.Logon.Logon.Password; } set { Zenvedex.Database.Logon.Logon.Password = value; } }
        /// <summary>
        /// Department and DepartmentId have no setter here and can only be read through this class.
        /// </summary>
        public static string Department { get { return Zenvedex.Database.Logon.Logon.Department; } }
        public static int DepartmentId { get { return Zenvedex.Database.Logon.Logon.DepartmentId; } }
        public static string ConnectionString { get { return Zenvedex.Database.Logon.Logon.ConnectionString; } }
        /// <summary>
        /// Each read builds a new SqlConnection from the current ConnectionString and does not open
        /// it. The caller owns that object and must open and dispose it.
        /// </summary>
        public static System.Data.SqlClient.SqlConnection SqlConnection { get { return new System.Data.SqlClient.SqlConnection(Logon.ConnectionString); } }
        public static string ServerName { get { return Zenvedex.Database.Logon.Logon.ServerName; } }
        public static string DatabaseName { get { return Zenvedex.Database.Logon.Logon.DatabaseName; } }
        public static int UserId { get { return Zenvedex.Database.Logon.Logon.UserId; } }
        internal static string SecurityContext
        {
            get
            {
                string securityContext = "";

                return securityContext;
            }
        }
    }
}
