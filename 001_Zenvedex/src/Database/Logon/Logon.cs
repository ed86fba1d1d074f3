/*
 * Wraps a native login library behind a static facade: setters send values as 256-byte
 * length-prefixed ANSI buffers, and getters read values back through StringBuilder buffers of the
 * same size. Sign-in goes through Display, TryDirectConnect or CopyLogOn. Each of these records
 * its outcome in the shared connected flag and clears the cached connection string and user ID, so
 * both are rebuilt from the new session. ConnectionString derives an ADO.NET SQL Server connection
 * string from the native session's server, database and security mode. The singleton Value caches
 * the owner-organisation IDs, and disposing it removes the native login info while a session is
 * active.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Globalization;

namespace Zenvedex.Database.Logon
{
    /*******************************************************************************
    * DEVELOPMENT NOTES
    * 
    * In order for the code to successfully communicate with Delphi, the following attributes
    * are needed for the corresponding classes and methods:
    * 
    *	Method signatures
    *		[DllImport("", EntryPoint="", CharSet=CharSet.Ansi)]
    *	Method implementation
    *		[MarshalAs(UnmanagedType.LPArray, SizeConst=size)]
    *	Method parameters
    *		[MarshalAs(UnmanagedType.LPArray, SizeConst=size)]
    *
    * 	Where 'size' is a value that describes the length or size of the data being sent.
    *******************************************************************************/

    /// <summary>
    /// Summary description for Logon.
    /// </summary>
    public sealed class Logon : IDisposable
    {
        /// <summary>
        /// Size in bytes of every buffer exchanged with the native library: the length-prefixed
        /// arrays given to setters and the StringBuilder capacity given to getters. A
        /// length-prefixed value therefore holds at most 255 payload bytes after its length byte.
        /// </summary>
        private const int MAX_PARAMETER_LENGTH = 256;

        /// <summary>
        /// Created on first use of the class; with the constructor private this is the only
        /// instance, so the OwnerOrg caches and Dispose act on it.
        /// </summary>
        public static readonly Logon Value = new Logon();	// Singleton instance

        #region Native Interface 

        internal class NativeMethods	// MS Doc suggested users to put such "utility" code in a nested internal class. This way,
        {				// they are given "public" rights while they cannot be exposed to library user 
            private NativeMethods()	// so that they do not pollute the library user's object model.
            {
            }

            #region Native User IU Methods cumulated from *.pas

            // SMLog32.dll
            [DllImport("SMLog32.dll")]
            public static extern Int16 CopyLogin(IntPtr iExistingHandle, IntPtr iNewHandle);

            /// <summary>
            /// Callers treat every Int16 result in this block as a flag: zero means failure or
            /// false, and any other value means success or true.
            /// </summary>
            [DllImport("SMLog32.dll")]
            public static extern Int16 TrySSLLogin(IntPtr windowHandle);

            [DllImport("SMLog32.dll")]
            public static extern Int16 TryQuickConnect(IntPtr windowHandle);

            [DllImport("SMLog32.dll")]
            public static extern void DLL_ExitAndLogoff();

            [DllImport("SMLog32.dll")]
            public static extern void DLL_RemoveLoginInfo();

            [DllImport("SMLog32.dll")]
            public static extern void DLL_DSNSelect(Int16 manualSelect);

            /// <summary>
            /// Setters take the fixed 256-byte array built by UnicodeToDelphiShortString; SizeConst
            /// matches MAX_PARAMETER_LENGTH, so the whole buffer is marshaled, length byte first.
            /// </summary>
            [DllImport("SMLog32.dll", CharSet = CharSet.Ansi)]
            public static extern void DLL_SetDataSource(
                [MarshalAs(UnmanagedType.LPArray, SizeConst = MAX_PARAMETER_LENGTH)] byte[] dsn);

            /// <summary>
            /// Getters receive a StringBuilder marshaled as an ANSI character buffer together with
            /// a size; the wrappers below pass 256 for both.
            /// </summary>
            [DllImport("SMLog32.dll", CharSet = CharSet.Ansi)]
            public static extern void DLL_GetDatasource(
                StringBuilder dsn, int dsnBufSize);

            [DllImport("SMLog32.dll", CharSet = CharSet.Ansi)]
            public static extern void DLL_SetServerLogin(
                [MarshalAs(UnmanagedType.LPArray, SizeConst = MAX_PARAMETER_LENGTH)] byte[] loginName);

            [DllImport("SMLog32.dll", CharSet = CharSet.Ansi)]
            public static extern void DLL_GetServerLogin(
                StringBuilder loginName, int userBufSize);

            [DllImport("SMLog32.dll", CharSet = CharSet.Ansi)]
            public static extern void DLL_SetUsername(
                [MarshalAs(UnmanagedType.LPArray, SizeConst = MAX_PARAMETER_LENGTH)] byte[] user);

            [DllImport("SMLog32.dll", CharSet = CharSet.Ansi)]
            public static extern void DLL_GetUserName(
                StringBuilder user, int userBufSize);

            [DllImport("SMLog32.dll", CharSet = CharSet.Ansi)]
            public static extern void DLL_SetPassword(
                [MarshalAs(UnmanagedType.LPArray, SizeConst = MAX_PARAMETER_LENGTH)] byte[] password);

            [DllImport("SMLog32.dll", CharSet = CharSet.Ansi)]
            public static extern void DLL_GetPassword(
                StringBuilder password, int passwordBufSize);

            [DllImport("SMLog32.dll")]
            public static extern int DLL_UserID();

            [DllImport("SMLog32.dll", CharSet = CharSet.Ansi)]
            public static extern void DLL_GetDepartment(
                StringBuilder department, int departmentBufSize);

            [DllImport("SMLog32.dll")]
            public static extern int DLL_DepartmentID();

            [DllImport("SMLog32.dll")]
            public static extern int DLL_OwnerOrg1();

            [DllImport("SMLog32.dll")]
            public static extern int DLL_OwnerOrg2();

            [DllImport("SMLog32.dll")]
            public static extern int DLL_OwnerOrg3();

            [DllImport("SMLog32.dll")]
            public static extern int DLL_OwnerOrg4();

            [DllImport("SMLog32.dll")]
            public static extern int DLL_OrgLevel();

            /// <summary>
            /// Returns the integer that CurrentAuthenticationType casts to AuthenticationType.
            /// </summary>
            [DllImport("SMLog32.dll")]
            public static extern int DLL_SecurityOption();

            [DllImport("SMLog32.dll")]
            public static extern Int16 IsTrustedConnection();

            [DllImport("SMLog32.dll")]
            public static extern Int16 UsingApplicationRoles();

            [DllImport("SMLog32.dll", CharSet = CharSet.Ansi)]
            public static extern void DLL_GetServerName(
                StringBuilder serverName, int serverNameBufSize);

            [DllImport("SMLog32.dll", CharSet = CharSet.Ansi)]
            public static extern void DLL_GetDatabaseName(
                StringBuilder databaseName, int databaseNameBufSize);

            [DllImport("SMLog32.dll")]
            public static extern void SMLOG32Version(IntPtr major, IntPtr minor, IntPtr patch);

            [DllImport("SMLog32.dll")]
            public static extern void SSLLOG32Version(IntPtr major, IntPtr minor, IntPtr patch);

            /// <summary>
            /// Takes only the authentication flag, so TryDirectConnect below stores the datasource,
            /// user name and password through the setters before calling it.
            /// </summary>
            [DllImport("SMLog32.dll")]
            public static extern bool TryDirectConnect(bool useWindowsAuth);

            [DllImport("SMLog32.dll", CharSet = CharSet.Ansi)]
            public static extern void DLL_GetSystemUsername(
                StringBuilder password, int passwordBufSize);

            [DllImport("SMLog32.dll", CharSet = CharSet.Ansi)]
            public static extern void DLL_GetSystemPassword(
                StringBuilder password, int passwordBufSize);

            [DllImport("SMLog32.dll", CharSet = CharSet.Ansi)]
            public static extern void DLL_SessionID(
                StringBuilder password, int passwordBufSize);

            [DllImport("SMLog32.dll", CharSet = CharSet.Ansi)]
            public static extern void DLL_GetContextInfo(
                StringBuilder password, int passwordBufSize);

            #endregion
        }

        #endregion

        #region Security Options Related

        /// <summary>
        /// Values map by position to the integer DLL_SecurityOption returns: 0 is ClientSide, 1 is
        /// AppRole, 2 is ServerSide. Any other integer still casts without error and compares
        /// unequal to every member.
        /// </summary>
        public enum AuthenticationType { ClientSide, AppRole, ServerSide };

        // Get the type of security (server-side; application-role or client-side)
        public static AuthenticationType CurrentAuthenticationType
        {
            get { return (AuthenticationType)(NativeMethods.DLL_SecurityOption()); }
        }

        public static bool IsTrustedConnection()
        {
            return NativeMethods.IsTrustedConnection() == 0 ? false : true;
        }

        public static bool UsingApplicationRole()
        {
            return NativeMethods.UsingApplicationRoles() == 0 ? false : true;
        }

        #endregion

        #region Private Members and utility functions/procedures

        /// <summary>
        /// Shared by all three sign-in paths and by Dispose; it is set only from native results and
        /// cleared when Dispose removes the login info.
        /// </summary>
        private static bool connected;
        private static string sqlConnectionString = null;	// Connection string for ADO.NET - SqlConnection
        /// <summary>
        /// -1 marks the value as not yet read; UserId fills it lazily and each sign-in resets it.
        /// </summary>
        private static int userId = -1;						// Better leave the user ID in RAM, in case the query is frequent
        /// <summary>
        /// Instance fields, unlike userId, so these caches belong to the singleton; -1 again means
        /// not yet read, so a native result of -1 triggers a fresh native call on every read.
        /// </summary>
        private int ownerOrg1 = -1; 						// Other organization related propertis
        private int ownerOrg2 = -1;
        private int ownerOrg3 = -1;
        private int ownerOrg4 = -1;
        /// <summary>
        /// Once true, the OwnerOrg properties throw ObjectDisposedException and Dispose no longer
        /// touches the native login.
        /// </summary>
        private bool disposed;

        private Logon()
        {
            // Also resets the static userId; this runs once, when Value is created.
            userId = -1;
            ownerOrg1 = -1;
            ownerOrg2 = -1;
            ownerOrg3 = -1;
            ownerOrg4 = -1;
        }

        // Private Destructor - allows IDisposable to do everything for you.
        ~Logon()
        {
            Dispose(false);
        }

        // Dispose pattern for the resources used by SMLOG32.DLL
        public void Dispose()
        {
            Dispose(true);
            // Since resource destruction can be done through either finalizer or 
            // explicit call, we suppress the Finalizer actions if we call Dispose()
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Both the explicit path and the finalizer path do the same work, because the only
        /// resource is the native login state. The static connected flag is also checked, so
        /// disposing with no session makes no native call.
        /// </summary>
        public void Dispose(bool disposing)
        {
            // The logic of IDisposable:
            //	If explicit call to Dispose() -> DO all the clean-ups specified in the Destructor
            //	If the clean-ups have been done, set disposed = true, no more destructor to call.
            //	Otherwise do nothing.
            //	If Dispose() is not called and object is (GC'ed), the destructor changes to
            //	a finalizer which calls Dispose(false), thus invokes the clean-up process before
            //	the object is destroyed.
            if (!this.disposed && connected)
            {
                NativeMethods.DLL_RemoveLoginInfo();
                // Clearing the flag makes Established false, so UserId throws until the next
                // sign-in.
                connected = false;
            }

            // Set even when no native cleanup ran, so any later Dispose call skips the native
            // call.
            disposed = true;
        }

        // Utility procedure to get information from the command line and set corresponding properties
        [EnvironmentPermissionAttribute(SecurityAction.PermitOnly, Read = "Path")]
        private static void GetLoginInfoFromCmdLine(ref string loginName, ref string password,
            ref string dsn)
        {
            string[] arCmdLine;
            short upperBound;
            short counter;

            arCmdLine = Environment.GetCommandLineArgs();
            // Equals the array length; index 0 is the program path returned by GetCommandLineArgs,
            // so the loop starts at 1.
            upperBound = (short)(arCmdLine.GetUpperBound(0) + 1);

            for (counter = 1; counter < upperBound; counter++)
            {
                // Each switch, compared case-insensitively, accepts two forms: the bare switch
                // followed by its value as the next argument, or the value attached to the switch.
                // For example, '-U sa' and '-usa' both give 'sa'. The attached form matches any
                // argument that starts with the switch, so '-Pxyz' yields 'xyz'. Later matches
                // overwrite earlier ones, and when no switch matches the refs keep the values
                // passed in.
                if (string.Compare(arCmdLine[counter], "-U", true, CultureInfo.InvariantCulture) == 0
                    && counter + 1 < upperBound)
                    loginName = arCmdLine[counter + 1];
                else if (arCmdLine[counter].Length > 2 &&
                    string.Compare(arCmdLine[counter].Substring(0, 2), "-U", true,
                    CultureInfo.InvariantCulture) == 0)
                    loginName = arCmdLine[counter].Substring(2);

                if (string.Compare(arCmdLine[counter], "-P", true, CultureInfo.InvariantCulture) == 0
                    && counter + 1 < upperBound)
                    password = arCmdLine[counter + 1];
                else if (arCmdLine[counter].Length > 2 &&
                    string.Compare(arCmdLine[counter].Substring(0, 2), "-P", true,
                    CultureInfo.InvariantCulture) == 0)
                    password = arCmdLine[counter].Substring(2);

                // Same two forms with a four-character switch: '-DSN Sales' and '-dsnSales' both
                // set dsn to 'Sales'.
                if (string.Compare(arCmdLine[counter], "-DSN", true, CultureInfo.InvariantCulture) == 0
                    && counter + 1 < upperBound)
                    dsn = arCmdLine[counter + 1];
                else if (arCmdLine[counter].Length > 4 &&
                    string.Compare(arCmdLine[counter].Substring(0, 4), "-DSN", true,
                    CultureInfo.InvariantCulture) == 0)
                    dsn = arCmdLine[counter].Substring(4);
            }
        }

        // Utility function
        // This utility function converts unicode string to a Delphi ShortString - having the first
        // byte contain the length of the string, following the length is the byte-array represent-
        // ation of the ShortString.
        internal static byte[] UnicodeToDelphiShortString(string unicodeString)
        {
            Encoding unicodeEncoder = System.Text.Encoding.Unicode;
            // Encoding.Default is the system ANSI code page on .NET Framework; characters it
            // cannot represent go through the encoder's fallback, and a multi-byte code page can
            // produce more bytes than characters.
            Encoding ansiEncoder = System.Text.Encoding.Default;
            // unicode bytes -> ansi bytes
            byte[] unicodeBytes = unicodeEncoder.GetBytes(unicodeString);
            byte[] ansiBytes = Encoding.Convert(unicodeEncoder, ansiEncoder, unicodeBytes);

            // Always 256 bytes to match SizeConst, with the unused tail left zero. Example: 'abc'
            // becomes the byte 3, then 'a', 'b', 'c', then 252 zero bytes.
            byte[] dotNetBytes = new byte[MAX_PARAMETER_LENGTH];
            // The length byte is the ANSI byte count. Convert.ToByte throws OverflowException for
            // more than 255 bytes.
            dotNetBytes[0] = Convert.ToByte(ansiBytes.Length);
            // A 255-byte value fills indexes 1 to 255, ending exactly at the last index of the
            // array.
            Array.Copy(ansiBytes, 0, dotNetBytes, 1, ansiBytes.Length);

            return dotNetBytes;
        }

        #endregion

        #region Public Static Methods

        public static bool CopyLogOn(IntPtr existingWindow, IntPtr mainWindow)
        {
            // Clearing both caches first forces ConnectionString and UserId to be rebuilt from
            // whatever session the native call produces.
            sqlConnectionString = null;
            userId = -1;
            if (connected)
            {
                // Drops the previous native session before copying a new one; connected keeps its
                // old value until the result below overwrites it.
                NativeMethods.DLL_RemoveLoginInfo();
            }

            // Passes both window handles to CopyLogin; a zero result leaves the class unconnected.
            connected = NativeMethods.CopyLogin(existingWindow, mainWindow) == 0 ? false : true;
            return connected;
        }

        public static bool TryDirectConnect(string _datasource, string _username, string _passoword, bool _useWindowsAuth)
        {
            sqlConnectionString = null;
            userId = -1;
            // Each value goes through UnicodeToDelphiShortString, so one longer than 255 ANSI
            // bytes throws OverflowException before the connection attempt.
            Logon.Username = _username;
            Logon.Password = _passoword;
            Logon.Datasource = _datasource;

            connected = NativeMethods.TryDirectConnect(_useWindowsAuth);
            return connected;
        }

        public static bool Display(IntPtr handle)
        {
            sqlConnectionString = null;
            userId = -1;
            if (connected)
            {
                NativeMethods.DLL_RemoveLoginInfo();
            }

            // Starts from the values the native library already holds, so any switch missing from
            // the command line keeps its stored value.
            string loginName = Logon.LoginName;
            string username = Logon.Username;
            string password = Logon.Password;
            string datasource = Logon.Datasource;

            GetLoginInfoFromCmdLine(ref loginName, ref password, ref datasource);
            // Written back unconditionally, re-encoding the current values when no switch overrode
            // them.
            LoginName = loginName;
            Password = password;

            if (!string.IsNullOrEmpty(datasource))
            {
                Datasource = datasource;
            }
            else
            {
                // Falls back to a fixed datasource name when neither the native store nor the
                // command line supplied one.
                Datasource = "SSL32";
            }

            if (!string.IsNullOrEmpty(loginName))
            {
                // With a known login name the quick connect is tried first; || short-circuits, so
                // TrySSLLogin runs only when TryQuickConnect returns zero.
                connected = NativeMethods.TryQuickConnect(handle) != 0
                    || NativeMethods.TrySSLLogin(handle) != 0;
            }
            else
            {
                // Without a login name, only TrySSLLogin is tried.
                connected = !(NativeMethods.TrySSLLogin(handle) == 0);
            }

            if (connected)
            {
                // Because sqlConnectionString was cleared at the top, this read rebuilds the
                // string, and the factory receives the string for the new session.
                Tools.DatabaseFactory.Instance.SqlServerConnectionString = Logon.ConnectionString;
            }

            return connected;
        }

        #endregion

        #region Public Properties -- static members are initialized lazily during first use

        public static bool Established
        {
            get { return connected; }
        }

        public static string Datasource
        {
            get
            {
                // Each read goes to the native library; nothing is cached on the managed side.
                StringBuilder tempString = new StringBuilder(MAX_PARAMETER_LENGTH);
                NativeMethods.DLL_GetDatasource(tempString, tempString.Capacity);
                return tempString.ToString();
            }
            set
            {
                // A null value makes Encoding.GetBytes throw ArgumentNullException, and more than
                // 255 ANSI bytes makes Convert.ToByte throw; in both cases the native setter is
                // not called.
                NativeMethods.DLL_SetDataSource(UnicodeToDelphiShortString(value));
            }
        }

        public static string LoginName
        {
            get
            {
                StringBuilder tempString = new StringBuilder(MAX_PARAMETER_LENGTH);
                NativeMethods.DLL_GetServerLogin(tempString, tempString.Capacity);
                return (tempString.ToString());
            }
            set
            {
                NativeMethods.DLL_SetServerLogin(UnicodeToDelphiShortString(value));
            }
        }

        public static string Username
        {
            get
            {
                StringBuilder tempString = new StringBuilder(MAX_PARAMETER_LENGTH);
                NativeMethods.DLL_GetUserName(tempString, tempString.Capacity);
                return tempString.ToString();
            }
            set
            {
                NativeMethods.DLL_SetUsername(UnicodeToDelphiShortString(value));
            }
        }

        public static string Password
        {
            get
            {
                StringBuilder tempString = new StringBuilder(MAX_PARAMETER_LENGTH);
                NativeMethods.DLL_GetPassword(tempString, tempString.Capacity);
                return (tempString.ToString());
            }
            set
            {
                NativeMethods.DLL_SetPassword(UnicodeToDelphiShortString(value));
            }
        }

        public static string Department
        {
            get
            {
                StringBuilder tempString = new StringBuilder(MAX_PARAMETER_LENGTH);
                NativeMethods.DLL_GetDepartment(tempString, MAX_PARAMETER_LENGTH);
                return tempString.ToString();
            }
        }

        public static int DepartmentId
        {
            get
            {
                int nDepartmentID;
                nDepartmentID = NativeMethods.DLL_DepartmentID();
                return nDepartmentID;
            }
        }

        // This property can be used outside of Zenvedex.Data.SQL dataset classes as an attribute of the
        // connection wall so that user can immediately query the database in ADO.NET style.
        public static string ConnectionString
        {
            // Built on first read and then cached until the next sign-in, which clears it, or until
            // setConnectionString replaces it; passing null forces a rebuild on the next read.
            get
            {
                // The cache is static, so every caller shares one string per session.
                if (sqlConnectionString == null)
                {
                    SqlConnectionStringBuilder connectionStringBuilder =
                        new SqlConnectionStringBuilder();

                    connectionStringBuilder.DataSource = ServerName;
                    connectionStringBuilder.InitialCatalog = DatabaseName;
                    // Keeps at least three pooled connections for this string once its pool
                    // exists.
                    connectionStringBuilder.MinPoolSize = 3;

                    // Only client-side security uses the user's own credentials or Windows
                    // authentication; AppRole and ServerSide both sign in with the system account
                    // read from the native library. Example: ServerSide with a trusted connection
                    // still uses SystemUsername and SystemPassword, because IsTrustedConnection is
                    // consulted only in the client-side branch.
                    if (CurrentAuthenticationType == AuthenticationType.ClientSide)
                    {
                        if (IsTrustedConnection())
                        {
                            connectionStringBuilder.IntegratedSecurity = true;
                        }
                        else
                        {
                            connectionStringBuilder.IntegratedSecurity = false;
                            connectionStringBuilder.UserID = LoginName;
                            connectionStringBuilder.Password = Password;
                        }
                    }
                    else
                    {
                        connectionStringBuilder.IntegratedSecurity = false;
                        connectionStringBuilder.UserID = SystemUsername;
                        connectionStringBuilder.Password = SystemPassword;
                    }

                    // MARS is enabled only when the registry read returns exactly 1; any other
                    // value leaves the builder default.
                    if (Tools.ApplicationRoles.RegistryReadAppRolesEnabled() == 1)
                    {
                        connectionStringBuilder.MultipleActiveResultSets = true;
                    }

                    // In seconds; set before the builder is serialised, so it is part of the
                    // cached string.
                    connectionStringBuilder.ConnectTimeout = 120;
                    sqlConnectionString = connectionStringBuilder.ConnectionString;
                }

                return sqlConnectionString;
            }
        }

        public static string SessionID
        {
            get
            {
                StringBuilder tempString = new StringBuilder(MAX_PARAMETER_LENGTH);
                NativeMethods.DLL_SessionID(tempString, tempString.Capacity);
                return tempString.ToString();
            }
        }

        public static string SystemUsername
        {
            get
            {
                StringBuilder tempString = new StringBuilder(MAX_PARAMETER_LENGTH);
                NativeMethods.DLL_GetSystemUsername(tempString, tempString.Capacity);
                return tempString.ToString();
            }
        }

        public static string SystemPassword
        {
            get
            {
                StringBuilder tempString = new StringBuilder(MAX_PARAMETER_LENGTH);
                NativeMethods.DLL_GetSystemPassword(tempString, tempString.Capacity);
                return tempString.ToString();
            }
        }

        /// <summary>
        /// Replaces the cached string for all later reads of ConnectionString and SqlConnection;
        /// the value is stored without any check.
        /// </summary>
        internal static void setConnectionString(string iSqlConnectionString)
        {
            sqlConnectionString = iSqlConnectionString;
        }

        public static SqlConnection SqlConnection
        {
            // Creates a new, unopened SqlConnection on every read; the caller owns it and must
            // dispose it.
            get { return new SqlConnection(ConnectionString); }
        }

        public static string ServerName
        {
            get
            {
                StringBuilder tempString = new StringBuilder(MAX_PARAMETER_LENGTH);
                NativeMethods.DLL_GetServerName(tempString, MAX_PARAMETER_LENGTH);
                return (tempString.ToString());
            }
        }

        public static string DatabaseName
        {
            get
            {
                StringBuilder tempString = new StringBuilder(MAX_PARAMETER_LENGTH);
                NativeMethods.DLL_GetDatabaseName(tempString, MAX_PARAMETER_LENGTH);
                return (tempString.ToString());
            }
        }

        /// <summary>
        /// Throws DBConnectionException until a login succeeds. After that, the first value read is
        /// cached until the next sign-in.
        /// </summary>
        public static int UserId
        {
            get
            {
                // Established reflects the last sign-in result, so this also throws after a failed
                // attempt or after Dispose removed the login.
                if (!Established)
                {
                    throw new DBConnectionException("Zenvedex.Data.Logon. No connection to the database has been established.");
                }

                // -1 is the unread marker, so a native ID of -1 is fetched again on every read.
                if (userId != -1)
                {
                    return userId;
                }
                else
                {
                    userId = NativeMethods.DLL_UserID();
                    return userId;
                }
            }
        }

        public int OwnerOrg1
        {
            get
            {
                // Unlike UserId, this checks disposal of the instance rather than Established.
                if (this.disposed == true)
                {
                    throw new ObjectDisposedException("Zenvedex.Database.Logon.Logon");
                }

                if (ownerOrg1 != -1)
                {
                    return ownerOrg1;
                }
                else
                {
                    ownerOrg1 = NativeMethods.DLL_OwnerOrg1();
                    return ownerOrg1;
                }
            }
        }

        public int OwnerOrg2
        {
            get
            {
                // Same rule as OwnerOrg1, cached in ownerOrg2.
                if (this.disposed == true)
                {
                    throw new ObjectDisposedException("Zenvedex.Database.Logon.Logon");
                }

                if (ownerOrg2 != -1)
                {
                    return ownerOrg2;
                }
                else
                {
                    ownerOrg2 = NativeMethods.DLL_OwnerOrg2();
                    return ownerOrg2;
                }
            }
        }

        public int OwnerOrg3
        {
            get
            {
                // Same rule as OwnerOrg1, cached in ownerOrg3.
                if (this.disposed == true)
                {
                    throw new ObjectDisposedException("Zenvedex.Database.Logon.Logon");
                }

                if (ownerOrg3 != -1)
                {
                    return ownerOrg3;
                }
                else
                {
                    ownerOrg3 = NativeMethods.DLL_OwnerOrg3();
                    return ownerOrg3;
                }
            }
        }

        public int OwnerOrg4
        {
            get
            {
                // Same rule as OwnerOrg1, cached in ownerOrg4.
                if (this.disposed == true)
                {
                    throw new ObjectDisposedException("Zenvedex.Database.Logon.Logon");
                }

                if (ownerOrg4 != -1)
                {
                    return ownerOrg4;
                }
                else
                {
                    ownerOrg4 = NativeMethods.DLL_OwnerOrg4();
                    return ownerOrg4;
                }
            }
        }

        public static string SecurityContext
        {
            get
            {
                StringBuilder tempString = new StringBuilder(MAX_PARAMETER_LENGTH);
                // Like the other string getters, this is fetched from the native library on each
                // read.
                NativeMethods.DLL_GetContextInfo(tempString, tempString.Capacity);
                return tempString.ToString();
            }
        }

        #endregion
    }

    /// <summary>
    /// Exception class that describes wrong deeds in database connection.
    /// </summary>
    public class DBConnectionException : Exception
    {
        /// <summary>
        /// Thrown by UserId when no sign-in has succeeded; the three constructors pass their
        /// arguments straight to Exception.
        /// </summary>
        public DBConnectionException()
            : base()
        {
        }

        public DBConnectionException(string message)
            : base(message)
        {
        }

        public DBConnectionException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
