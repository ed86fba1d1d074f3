/*
 * Exercises the shared library: command-line parsing, XML settings files, standard texts, value
 * types, logger output, date and reflection helpers, the validation list, the program launcher,
 * and the database layer (factory, SQL helper, stored procedures and the SqlObjectHandler commit
 * queue). The database layer runs against the ODBC data source ReleaseClient loaded from the test
 * SQL file. Much of this code keeps process-wide state: the DatabaseFactory and SignIn singletons,
 * the static SqlObjectHandler queue and its events, the Logger settings, the current culture and a
 * machine registry value. Each test saves or resets that state and restores it in finally.
 * Settings tests use a fresh GUID-based application name, so their files never collide and can be
 * deleted afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;
using Zenvedex.Config;
using Zenvedex.Data;
using Zenvedex.Data.Types;
using Zenvedex.Database;
using Zenvedex.Database.CRUD;
using Zenvedex.Database.Logon;
using Zenvedex.Database.Tools;
using Zenvedex.Logging;
using Zenvedex.Runtime;
using Zenvedex.Runtime.Tools;
using Zenvedex.UI.Tools;
using SignIn = Zenvedex.Database.Logon.Logon;
using ValidationType = Zenvedex.Runtime.Tools.ValidationType;
using ZenvedexArgumentException = Zenvedex.Runtime.ArgumentException;
using Launcher = Zenvedex.nTier.VOps.Client.Runtime.ExternalApplicationLauncher;

namespace Zenvedex.Tests
{
    /// <summary>001's command line and its settings files.</summary>
    public class ZenvedexConfigTests
    {
        [Fact]
        public void CommandLineOfTheRunningProgramIsParsedIntoSwitches()
        {
            // tests/run.sh starts the runner with "-parallel none": a key, a space and its value.
            Assert.True(CommandLineManager.Contains("parallel"));
            // Switch names are matched without regard to case: "parallel" and "PARALLEL" find the
            // same entry.
            Assert.Equal("none", CommandLineManager.GetValue("PARALLEL"));
            Assert.Null(CommandLineManager.GetValue("NoSuchSwitch"));
            // A missing switch reads as null for text and -1 for a number.
            Assert.Equal(-1, CommandLineManager.GetIntValue("NoSuchSwitch"));
            // The runner was started with no parent window handle, so both the handle check and
            // the parent window are empty.
            Assert.False(CommandLineManager.HasWindowHandle());
            Assert.Null(CommandLineManager.GetParentWindow());
        }

        [Fact]
        public void CreatedCommandLineUppercasesPairsAndReadsTheParentWindowHandle()
        {
            // The arguments alternate between keys and values. " wndhandle " is trimmed and
            // uppercased to WNDHANDLE, and its value 4660 becomes the parent window handle. Values
            // are trimmed and uppercased as well, so " fast " becomes "FAST".
            CommandLineInstance line = CommandLineManager.CreateInstance(" wndhandle ", 4660, "mode", " fast ", "last");
            Assert.True(line.HasWindowHandle());
            Assert.Equal(new IntPtr(4660), line.GetParentWindow().Handle);
            Assert.Equal("FAST", line.GetValue("Mode"));
            Assert.Equal(4660, line.GetIntValue("WNDHANDLE"));
            // An odd count leaves the last key without a value; a non-numeric value does not read as a number.
            Assert.True(line.Contains("last"));
            Assert.Null(line.GetValue("last"));
            Assert.Throws<FormatException>(() => line.GetIntValue("mode"));
            // Keys are compared after trimming and uppercasing, so " A " repeats "a".
            Assert.Throws<System.ArgumentException>(() => CommandLineManager.CreateInstance("a", 1, " A ", 2));
        }

        [Fact]
        public void SystemAndUserSettingsAreKeptPerApplicationUserAndSubCategory()
        {
            IConfigWrapper config = ConfigWrapperFactory.CreateConfigWrapper();
            // A GUID in the application name gives this run its own settings files, which
            // DeleteSettingsFiles removes in finally.
            string app = "ZvxTest" + Guid.NewGuid().ToString("N");
            try
            {
                // The two trailing arguments are sub-categories. A value is found only under the
                // same full path, which the two null reads below show.
                config.SetSystemSetting(app, "Colour", "blue", "window", "main");
                Assert.Equal("blue", config.GetSystemSetting(app, "Colour", "window", "main"));
                // The global getter reads the same store as the system getter.
                Assert.Equal("blue", config.GetGlobalSetting(app, "Colour", "window", "main"));
                Assert.Null(config.GetSystemSetting(app, "Colour", "window"));
                Assert.Null(config.GetSystemSetting(app, "Colour", "window", "other"));

                // The global setter overwrites the system value, so later reads through either
                // getter see "red".
                config.SetGlobalSetting(app, "Colour", "red", "window", "main");
                Assert.Equal("red", config.GetSystemSetting(app, "Colour", "window", "main"));

                config.SetUserSetting(app, "alice", "Width", "800");
                config.SetUserSetting(app, "bob", "Width", "");
                Assert.Equal("800", config.GetUserSetting(app, "alice", "Width"));
                // An empty string is stored and read back as "". This is distinct from a user who
                // never had the setting, whose read gives null.
                Assert.Equal("", config.GetUserSetting(app, "bob", "Width"));
                Assert.Null(config.GetUserSetting(app, "carol", "Width"));
                // User settings are a file of their own, apart from the system settings.
                Assert.Null(config.GetSystemSetting(app, "Width"));

                // A null value removes the setting.
                config.SetUserSetting(app, "alice", "Width", null);
                Assert.Null(config.GetUserSetting(app, "alice", "Width"));
                // Removing one user's value leaves the other user's empty value in place.
                Assert.Equal("", config.GetUserSetting(app, "bob", "Width"));
            }
            finally
            {
                DeleteSettingsFiles(app);
            }
        }

        [Fact]
        public void SettingsRejectMissingNamesAndACorruptFile()
        {
            IConfigWrapper config = ConfigWrapperFactory.CreateConfigWrapper();
            string app = "ZvxTest" + Guid.NewGuid().ToString("N");
            try
            {
                // An empty application name counts as missing and throws ArgumentNullException,
                // just as null does.
                Assert.Throws<ArgumentNullException>(() => config.SetSystemSetting("", "Name", "v"));
                Assert.Throws<ArgumentNullException>(() => config.GetUserSetting(null, "alice", "Name"));
                Assert.Throws<ArgumentNullException>(() => config.SetUserSetting(app, "alice", "", "v"));
                Assert.Throws<ArgumentNullException>(() => config.GetUserSetting(app, "alice", ""));

                config.SetSystemSetting(app, "Name", "v");
                // The system file already exists after the write above. Overwriting it with
                // unclosed XML makes both reading and writing report a corrupt file.
                File.WriteAllText(SettingsFile(Environment.SpecialFolder.CommonApplicationData, app), "<settings><global>");
                Assert.Throws<ConfigFileCorruptException>(() => config.GetSystemSetting(app, "Name"));
                Assert.Throws<ConfigFileCorruptException>(() => config.SetSystemSetting(app, "Name", "w"));

                // The system getter checks the value name as the user getter and the setters do.
                DeleteSettingsFiles(app);
                Assert.Throws<ArgumentNullException>(() => config.GetSystemSetting(app, ""));
            }
            finally
            {
                DeleteSettingsFiles(app);
            }
        }

        [Fact]
        public void FormPositionIsSavedAndRestoredPerApplicationAndUser()
        {
            IUIConfigWrapper positions = UIConfigWrapperFactory.Instance.CreateUIConfigWrapper();
            string app = "ZvxTest" + Guid.NewGuid().ToString("N");
            try
            {
                // The three forms use manual start positions so that their bounds stay where they
                // are set. "saved" is the source, and the other two start at 1,1 with size
                // 200x150.
                using (Form saved = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(40, 30), Size = new Size(420, 310) })
                using (Form other = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(1, 1), Size = new Size(200, 150) })
                using (Form restored = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(1, 1), Size = new Size(200, 150) })
                {
                    positions.SaveFormPosition(saved, app, "alice");
                    positions.LoadFormPosition(restored, app, "alice");
                    // The saved location and size, 40,30 and 420x310, are applied to another form.
                    Assert.Equal(new Rectangle(40, 30, 420, 310), restored.Bounds);

                    // Another user has no position: the form keeps its own.
                    positions.LoadFormPosition(other, app, "bob");
                    Assert.Equal(new Rectangle(1, 1, 200, 150), other.Bounds);

                    saved.WindowState = FormWindowState.Maximized;
                    // A maximised form is stored as the text "max" instead of its bounds, in the
                    // user setting FormPositions.
                    positions.SaveFormPosition(saved, app, "alice");
                    Assert.Equal("max", ConfigWrapperFactory.CreateConfigWrapper().GetUserSetting(app, "alice", "FormPositions"));
                    positions.LoadFormPosition(other, app, "alice");
                    // Loading "max" maximises the form rather than moving it.
                    Assert.Equal(FormWindowState.Maximized, other.WindowState);

                    // A value of any other shape than four parts leaves the form as it is.
                    ConfigWrapperFactory.CreateConfigWrapper().SetUserSetting(app, "carol", "FormPositions", "5;6;7");
                    positions.LoadFormPosition(restored, app, "carol");
                    // "5;6;7" has three parts, so the restored form keeps the bounds it got
                    // earlier.
                    Assert.Equal(new Rectangle(40, 30, 420, 310), restored.Bounds);
                }
            }
            finally
            {
                DeleteSettingsFiles(app);
            }
        }

        /// <summary>
        /// This builds the path &lt;special folder&gt;/Zenvedex/zenvedex.&lt;app&gt;.config.xml.
        /// CommonApplicationData holds the system file and ApplicationData holds the user file.
        /// </summary>
        internal static string SettingsFile(Environment.SpecialFolder folder, string app)
        {
            return Path.Combine(Environment.GetFolderPath(folder), "Zenvedex", "zenvedex." + app + ".config.xml");
        }

        /// <summary>
        /// Both the system file and the user file of the application are removed.
        /// </summary>
        internal static void DeleteSettingsFiles(string app)
        {
            File.Delete(SettingsFile(Environment.SpecialFolder.CommonApplicationData, app));
            File.Delete(SettingsFile(Environment.SpecialFolder.ApplicationData, app));
        }
    }

    /// <summary>001's texts, shipping value types and list items.</summary>
    public class ZenvedexDataTests
    {
        [Fact]
        public void EveryStandardTextIsFoundByNameAndNumbersAreRejected()
        {
            ITextProvider provider = TextProviderFactory.Provider;
            foreach (TextMessage text in Enum.GetValues(typeof(TextMessage)))
            {
                // Every TextMessage value must have a non-empty text.
                Assert.False(string.IsNullOrEmpty(provider.GetMessage(text)));
            }
            Assert.Equal(":", provider.GetMessage(TextMessage.TimeSeparator));
            Assert.Equal("Update Failed", provider.GetMessage("UpdateFailed"));
            // Lookup by name is case-sensitive, so "updatefailed" is rejected while "UpdateFailed"
            // resolves.
            Assert.Throws<InvalidOperationException>(() => provider.GetMessage("updatefailed"));
            // A number is not accepted as a message key. ThrowsAny also allows any
            // ZenvedexException subclass.
            Assert.ThrowsAny<ZenvedexException>(() => provider.GetMessage(3));
        }

        [Fact]
        public void MoneyAndRateValuesPrintTheirNumberWithoutSymbolAndCompareByValue()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // The invariant culture fixes the group and decimal separators for the expected
            // strings. The previous culture is restored in finally.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                MoneyValue money = new MoneyValue(1234.5m, "USD");
                // Money prints the currency code, a space and the amount with grouping and two
                // decimals.
                Assert.Equal("USD 1,234.50", money.ToString());
                money.Value = -7m;
                Assert.Equal("-7.00", money.GetValueString());
                money.Value = null;
                // A null amount leaves only the code and its trailing space.
                Assert.Equal("USD ", money.ToString());
                // Equality compares the decimal values, so 1.0m and 1.00m are equal, but a
                // different currency is not.
                Assert.Equal(new MoneyValue(1.0m, "EUR"), new MoneyValue(1.00m, "EUR"));
                Assert.NotEqual(new MoneyValue(1m, "EUR"), new MoneyValue(1m, "USD"));

                MoneyValueUnit perTon = new MoneyValueUnit(new MoneyValue(12m, "USD"), "MT");
                Assert.Equal("USD 12.00 per MT", perTon.ToString());
                Assert.Equal(perTon, new MoneyValueUnit(new MoneyValue(12m, "USD"), "MT"));
                Assert.NotEqual(perTon, new MoneyValueUnit(null, "MT"));
                // Two units with no money value are equal, while a unit with no money value
                // differs from one that has a value.
                Assert.Equal(new MoneyValueUnit(null, "MT"), new MoneyValueUnit(null, "MT"));

                Assert.Equal("2,500.00 PMT", new RateValue(2500m, "PMT").ToString());
                // A rate prints the number and then the unit. With a null rate, only a leading
                // space remains before the unit.
                Assert.Equal(" PMT", new RateValue(null, "PMT").ToString());
                Assert.Equal(new RateValue(3m, "WS"), new RateValue(3.0m, "WS"));
                Assert.NotEqual(new RateValue(3m, "WS"), new RateValue(3m, "PMT"));
                // A freight index puts the unit first and keeps the number's own decimals:
                // "137.5", not "137.50".
                Assert.Equal("WS 137.5", new FreightIndexValue(137.5m, "WS").ToString());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void PortZoneAndLaytimeValuesPrintTheirPartsAndCompare()
        {
            // The constructor takes the zone and then the position, but the text shows the
            // position first.
            Assert.Equal("Rotterdam NWE", new PortZoneValue("NWE", "Rotterdam").ToString());
            Assert.Equal(new PortZoneValue("NWE", "Rotterdam"), new PortZoneValue("NWE", "Rotterdam"));
            // Zones are compared with case, so "NWE" and "nwe" differ.
            Assert.NotEqual(new PortZoneValue("NWE", "Rotterdam"), new PortZoneValue("nwe", "Rotterdam"));

            LaytimeShincShexValue shex = new LaytimeShincShexValue { Type = "SHEX", DayFrom = "FRI", TimeFrom = "17:00", DayTo = "MON" };
            // The TimeTo that was never set appears as "00:00" in the text.
            Assert.Equal("SHEX FRI 17:00 to MON 00:00", shex.ToString());
            Assert.Equal("SHINC", new LaytimeShincShexValue { Type = "SHINC" }.ToString());
            LaytimeShincShexValue copy = new LaytimeShincShexValue(shex);
            Assert.Equal(shex, copy);
            copy.DayFrom = "fri";
            // Changing the day only in case keeps the copy equal.
            Assert.Equal(shex, copy);
            copy.TimeTo = "08:00";
            // Setting TimeTo to "08:00" breaks equality with the original, whose TimeTo was never
            // set.
            Assert.NotEqual(shex, copy);
        }

        [Fact]
        public void ListItemsShowTheirTextAndCompareByValue()
        {
            ListItem item = new ListItem("US Dollar", "USD");
            Assert.Equal("US Dollar", item.ToString());
            // List items are equal when their values match, whatever their texts.
            Assert.Equal(item, new ListItem("Dollar", "USD"));
            Assert.NotEqual(item, new ListItem("US Dollar", "EUR"));
            // The single-argument constructor shows the value itself as the text.
            Assert.Equal("146", new ListItem(146).ToString());

            // Setting Value to null throws the library's own ArgumentException and leaves the
            // value at "USD".
            ZenvedexArgumentException rejected = Assert.Throws<ZenvedexArgumentException>(() => item.Value = null);
            Assert.Equal("value", rejected.ArgumentName);
            Assert.Contains("Argument cannot be null", rejected.Message);
            Assert.Equal("USD", item.Value);
        }
    }

    /// <summary>
    /// 001's database jobs on the client database: the factory's ODBC branch on the
    /// data source ReleaseClient and the functions of tests/Zenvedex.Tests/data/zenvedex-test.sql.
    /// </summary>
    public class ZenvedexDatabaseTests
    {
        /// <summary>
        /// The ODBC data source that the database tests use for both the factory and the direct
        /// Scalar connection.
        /// </summary>
        private const string Dsn = "ReleaseClient";

        /// <summary>Points the program's factory at the client database, as the program does.</summary>
        private static DatabaseFactory Factory()
        {
            DatabaseFactory factory = DatabaseFactory.Instance;
            // A SQL Server connection string takes precedence over ODBC in the factory, so it is
            // cleared to keep the ODBC branch.
            factory.SqlServerConnectionString = null;
            factory.OdbcDsn = Dsn;
            factory.OdbcUsername = "release";
            factory.OdbcPassword = "release";
            return factory;
        }

        /// <summary>The factory's shared connection, open: the ODBC branch hands it out unopened.</summary>
        private static DbConnection OpenSharedConnection()
        {
            // The factory keeps one shared connection. It is opened here only if it is not open
            // already, so calling this twice is harmless.
            DbConnection connection = Factory().GetSharedConnection();
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
            }
            return connection;
        }

        /// <summary>
        /// This runs a query on its own new connection, apart from the factory's shared connection
        /// and any transaction on it. It is used to check what the database holds.
        /// </summary>
        private static object Scalar(string sql, params object[] values)
        {
            using (OdbcConnection connection = new OdbcConnection("DSN=" + Dsn + ";Uid=release;Pwd=release"))
            using (OdbcCommand command = new OdbcCommand(sql, connection))
            {
                connection.Open();
                foreach (object value in values)
                {
                    // The ODBC "?" markers are positional, so the values are bound in the order
                    // given.
                    command.Parameters.Add(new OdbcParameter { Value = value });
                }
                return command.ExecuteScalar();
            }
        }

        [Fact]
        public void LogonHoldsTheSessionThroughTheSignInLibraryAndBuildsTheConnectionString()
        {
            // Before any sign-in, reading UserId throws instead of returning a default.
            Assert.False(SignIn.Established);
            Assert.Throws<DBConnectionException>(() => SignIn.UserId);

            Assert.True(SignIn.TryDirectConnect("ReleaseClient", "alice", "s3cret", true));
            Assert.True(SignIn.Established);
            // The connection string is parsed back so that single settings can be checked:
            // integrated security, a pool minimum of 3 and a 120-second timeout.
            SqlConnectionStringBuilder built = new SqlConnectionStringBuilder(SignIn.ConnectionString);
            Assert.True(built.IntegratedSecurity);
            Assert.Equal(3, built.MinPoolSize);
            Assert.Equal(120, built.ConnectTimeout);

            try
            {
                // Display drops the held login first; with no data source it falls back to SSL32 and,
                // with no user left, the sign-in fails and the factory gets no connection string.
                Assert.False(SignIn.Display(IntPtr.Zero));
                Assert.False(SignIn.Established);
                Assert.Equal("SSL32", SignIn.Datasource);
                Assert.Null(DatabaseFactory.Instance.SqlServerConnectionString);

                // Once a user is held, Display signs in and hands the connection string to the factory.
                SignIn.Username = "bob";
                Assert.True(SignIn.Display(IntPtr.Zero));
                Assert.True(SignIn.Established);
                Assert.Equal(SignIn.ConnectionString, DatabaseFactory.Instance.SqlServerConnectionString);
            }
            finally
            {
                // The sign-in state and the factory are shared by the whole process. They are
                // reset in finally so that later tests start unsigned and on the ODBC branch.
                DatabaseFactory.Instance.SqlServerConnectionString = null;
                SignIn.Value.Dispose();
            }
            Assert.False(SignIn.Established);
            // After Dispose, the sign-in object refuses member access with
            // ObjectDisposedException.
            Assert.Throws<ObjectDisposedException>(() => SignIn.Value.OwnerOrg1);
        }

        [Fact]
        public void FactoryBuildsOdbcObjectsUnlessASqlServerConnectionStringIsSet()
        {
            DatabaseFactory factory = DatabaseFactory.Instance;
            try
            {
                factory.SqlServerConnectionString = null;
                // With neither a SQL Server string nor a DSN, the factory returns null for the
                // helper, the command and the parameter.
                factory.OdbcDsn = null;
                Assert.Null(factory.CreateSqlHelper());
                Assert.Null(factory.CreateCommand());
                Assert.Null(factory.CreateParameter("name", "value"));

                Factory();
                // Even on the ODBC branch, the helper is the SqlServerHelper singleton.
                Assert.Same(SqlServerHelper.Instance, factory.CreateSqlHelper());
                Assert.IsType<OdbcCommand>(factory.CreateCommand());
                DbParameter parameter = factory.CreateParameter("iDesc", "Invoice Currency");
                Assert.IsType<OdbcParameter>(parameter);
                Assert.Equal("iDesc", parameter.ParameterName);
                Assert.Equal("Invoice Currency", parameter.Value);
                DbConnection shared = factory.GetSharedConnection();
                Assert.IsType<OdbcConnection>(shared);
                // Each call returns the same shared connection object.
                Assert.Same(shared, factory.GetSharedConnection());
                // Mono hides the password once the string is set.
                Assert.StartsWith("DSN=ReleaseClient;Uid=release", shared.ConnectionString);

                // Setting a SQL Server string switches commands and parameters to SqlClient types.
                // The string is never opened.
                factory.SqlServerConnectionString = "Data Source=nowhere;Initial Catalog=none";
                Assert.IsType<SqlCommand>(factory.CreateCommand());
                Assert.IsType<SqlParameter>(factory.CreateParameter());
            }
            finally
            {
                // The singleton is put back on the ODBC settings for the tests that follow.
                Factory();
            }
        }

        [Fact]
        public void HelperOpensAndClosesOnlyConnectionsItFoundClosed()
        {
            ISqlHelper helper = Factory().CreateSqlHelper();
            using (OdbcConnection connection = new OdbcConnection("DSN=" + Dsn + ";Uid=release;Pwd=release"))
            {
                // The helper opens the closed connection for the query and closes it again
                // afterwards. The three "Ops" rows come from the test SQL file.
                object count = helper.ExecuteScalar(connection, CommandType.Text, "SELECT count(*) FROM ssl_setting WHERE module = ?", new OdbcParameter { Value = "Ops" });
                Assert.Equal(3L, Convert.ToInt64(count));
                Assert.Equal(ConnectionState.Closed, connection.State);

                using (DbDataReader reader = helper.ExecuteReader(connection, CommandType.Text, "SELECT setting FROM ssl_setting WHERE module = ? AND usr_code = ?", new OdbcParameter { Value = "Ops" }, new OdbcParameter { Value = "JD" }))
                {
                    // While the reader is alive the connection stays open. Disposing the reader
                    // closes it, because the helper opened it.
                    Assert.Equal(ConnectionState.Open, connection.State);
                    Assert.True(reader.Read());
                    Assert.Equal("NOK", reader.GetString(0));
                }
                Assert.Equal(ConnectionState.Closed, connection.State);

                // A parameter without a value goes as NULL; a connection the caller opened stays open.
                connection.Open();
                Assert.Equal(DBNull.Value, helper.ExecuteScalar(connection, CommandType.Text, "SELECT CAST(? AS text)", new OdbcParameter()));
                Assert.Equal(ConnectionState.Open, connection.State);

                // A null command text throws before anything is sent to the database.
                Assert.Throws<ArgumentNullException>(() => helper.ExecuteNonQuery(connection, CommandType.Text, null));
            }
        }

        [Fact]
        public void ProceduresGetTheCallersValuesAndNullsAndHandBackTheirOutputs()
        {
            Factory();
            string setting = "in";
            byte type = 2;
            // The test function joins its inputs onto the incoming "in" setting and returns type 9
            // through the ref arguments.
            ProcedureCaller.ssl_ResolveSetting("Invoice Currency", "Ops", 7, "JD", ref setting, ref type, null);
            Assert.Equal("in/Invoice Currency/Ops/7/JD", setting);
            Assert.Equal(9, type);
            // A null user goes as NULL; the NULL setting that comes back leaves the caller's.
            ProcedureCaller.ssl_ResolveSetting("Invoice Currency", "Ops", 7, null, ref setting, ref type, null);
            Assert.Equal("in/Invoice Currency/Ops/7/JD", setting);
            // The second call hands back type 16, while the setting stays as before.
            Assert.Equal(16, type);

            byte hasPermission = 0;
            ProcedureCaller.ssl_ResolvePermission("Is SuperUser", "System", null, "JD", ref setting, ref type, 6, 5, ref hasPermission, null);
            // A null third argument reaches the function as SQL NULL, which it writes as "NULL" in
            // the setting.
            Assert.Equal("Is SuperUser/System/NULL/JD", setting);
            Assert.Equal(5, type);
            Assert.Equal(6, hasPermission);
            Assert.True(ProcedureCaller.ssl_CCCanModifyCargoContractRef("1"));
            Assert.False(ProcedureCaller.ssl_CCCanModifyCargoContractRef("2"));

            int coreTask = 4000;
            ProcedureCaller.ssl_GetLinkedCoreTaskID(41, ref coreTask, null);
            // The ref value goes in and comes back changed: 4000 with 41 gives 4041.
            Assert.Equal(4041, coreTask);
            Assert.Equal(3, ProcedureCaller.GetNextID("ssl_GetNextID", 3, null));
            // The transaction runs on the opened shared connection. The calls that pass it run
            // inside it, and the final rollback discards whatever they changed.
            DbTransaction transaction = OpenSharedConnection().BeginTransaction();
            ProcedureCaller.ssl_GetLinkedCoreTaskID(1, ref coreTask, transaction);
            // Inside the transaction the call starts from the value returned earlier: 4041 with 1
            // gives 4042.
            Assert.Equal(4042, coreTask);
            Assert.Equal(5, ProcedureCaller.GetNextID("ssl_GetNextID", 5, transaction));
            transaction.Rollback();
        }

        [Fact]
        public void TemporaryIdsCountUpAndDatabaseGuidsAreGuids()
        {
            int first = MethodLib.GetTempID();
            // Temporary ids are negative and go up by one on each call, so they never clash with
            // positive database ids.
            Assert.True(first < 0);
            Assert.Equal(first + 1, MethodLib.GetTempID());

            string guid = MethodLib.GenerageDbGUID();
            // The id comes back as 36-character GUID text with hyphens, which Guid.TryParse
            // accepts.
            Assert.Equal(36, guid.Length);
            Assert.True(Guid.TryParse(guid, out _));
        }

        [Fact]
        public void DatabaseErrorsAreCutToTheServersOwnText()
        {
            Assert.Equal("", DatabaseError.Parse(null));
            // Only the text after the last closing bracket is kept.
            Assert.Equal("Invalid column name 'x'.", DatabaseError.Parse("[Microsoft][ODBC Driver 17][SQL Server]Invalid column name 'x'."));
            Assert.Equal("Timeout expired", DatabaseError.Parse("ERROR [08S01] [ODBC SQL Server]Timeout expired"));
            // When nothing follows the brackets, the parser returns its own fixed error text.
            Assert.Equal("Error occured during Error-String parsing.", DatabaseError.Parse("[SQL Server]"));
            // Text without brackets is returned unchanged, and null gives "".
            Assert.Equal("deadlock victim", DatabaseError.Parse("deadlock victim"));
        }

        [Fact]
        public void ChangesAreRecordedPerPropertyUntilTheyGoBackToTheOldValue()
        {
            CustomError error = new CustomError();
            error.Msg = "first";
            error.Usr = "ABCDEF";
            // Usr is cut to four characters on assignment.
            Assert.Equal("ABCD", error.Usr);
            // Changes are listed in the order the properties were set.
            Assert.Equal(2, error.ChangedProperties.Count);
            Assert.Equal(new[] { "Msg", "Usr" }, error.ChangedProperties.GetChangedProperties().Select(p => p.PropertyName));
            ChangedPropertyCollection.ChangedProperty msg = error.ChangedProperties.HasPropertyChanged("Msg");
            // For a new record, the old value of Msg is null.
            Assert.Null(msg.OldValue);
            error.Msg = "second";
            // Setting the same property again updates the existing entry instead of adding a
            // second one.
            Assert.Equal("second", msg.NewValue);
            error.Msg = null;
            // Setting Msg back to null, its old value, drops its entry.
            Assert.Null(error.ChangedProperties.HasPropertyChanged("Msg"));
            error.ProgramName = new string('p', 60);
            Assert.Equal(50, error.ProgramName.Length);
            // ProgramName is cut to 50 characters. The count is 2 again: Msg was removed,
            // ProgramName was added, and Usr remains.
            Assert.Equal(2, error.ChangedProperties.Count);
        }

        /// <summary>
        /// A plain record of the commit queue: a row of customerror, written with PostgreSQL's
        /// statements, with no relations; a null message fails its insert.
        /// </summary>
        private sealed class QueuedRow : ISqlObject, ISqlRelational
        {
            /// <summary>
            /// Each row gets its own GUID, so rows from different tests or runs never clash.
            /// </summary>
            public readonly string Id = Guid.NewGuid().ToString();
            private readonly string msg;

            public QueuedRow(string msg)
            {
                this.msg = msg;
            }

            public void Commit(DbCommand cmdOrNull)
            {
                Run(cmdOrNull, "INSERT INTO customerror (guid, msg) VALUES (CAST(? AS uuid), ?)", Id, msg);
            }

            public void Delete(DbCommand cmdOrNull)
            {
                Run(cmdOrNull, "DELETE FROM customerror WHERE guid = CAST(? AS uuid)", Id);
            }

            public void ReloadAllData() { }
            public string TableName { get { return "customerror"; } }
            /// <summary>
            /// NewObject is true and the relation lists are empty, so the queue treats every row as
            /// a fresh insert with no parents or children.
            /// </summary>
            public bool NewObject { get { return true; } }
            public ChangedPropertyCollection ChangedProperties { get { return new ChangedPropertyCollection(); } }
            public Type[] Parents { get { return new Type[0]; } }
            public Type[] Children { get { return new Type[0]; } }

            private static int Run(DbCommand command, string sql, params object[] values)
            {
                DbParameter[] parameters = values.Select(v => (DbParameter)new OdbcParameter { Value = v }).ToArray();
                ISqlHelper helper = DatabaseFactory.Instance.CreateSqlHelper();
                // The handler passes a command. Writing through its transaction, when there is
                // one, makes the row part of the handler's or the caller's transaction.
                return command.Transaction != null
                    ? helper.ExecuteNonQuery(command.Transaction, CommandType.Text, sql, parameters)
                    : helper.ExecuteNonQuery(command.Connection, CommandType.Text, sql, parameters);
            }

            public bool Stored
            {
                // The count runs on a separate connection, so a row written inside an open
                // transaction is not seen until it is committed.
                get { return Convert.ToInt64(Scalar("SELECT count(*) FROM customerror WHERE guid = CAST(? AS uuid)", Id)) == 1; }
            }
        }

        /// <summary>
        /// This prepares the factory and the shared connection and starts from an empty queue.
        /// Every exception the handler reports goes into the list passed to the test. In finally,
        /// the listener is removed and the queue emptied so the next test starts clean.
        /// </summary>
        private static void Handle(Action<List<Exception>> run)
        {
            Factory();
            OpenSharedConnection();
            List<Exception> thrown = new List<Exception>();
            SqlObjectHandler.OnExceptionThrownDelegate record = ex => thrown.Add(ex);
            SqlObjectHandler.Clear();
            SqlObjectHandler.OnExceptionThrown += record;
            try
            {
                run(thrown);
            }
            finally
            {
                SqlObjectHandler.OnExceptionThrown -= record;
                SqlObjectHandler.Clear();
            }
        }

        [Fact]
        public void QueueKeepsOneEntryPerRecordAndDropsANewRecordThatIsDeleted()
        {
            Handle(thrown =>
            {
                Assert.False(SqlObjectHandler.HasChanges());
                CustomError queued = new CustomError(true);
                // Constructing a CustomError with true already puts it on the queue.
                Assert.True(SqlObjectHandler.HasChanges());
                SqlObjectHandler.Add(queued, SqlObjectHandler.Type.Commit);
                // Never stored, so deleting it only takes it off the queue.
                SqlObjectHandler.Add(queued, SqlObjectHandler.Type.Delete);
                Assert.False(SqlObjectHandler.HasChanges());
                // The record is no longer queued, so Remove returns false.
                Assert.False(SqlObjectHandler.Remove(queued));
                // A record that is not ISqlRelational is refused when it is added.
                Assert.Throws<ZenvedexException>(() => SqlObjectHandler.Add(new UnrelatedRecord(), SqlObjectHandler.Type.Commit));
            });
        }

        /// <summary>A record that is no ISqlRelational: the handler cannot order it.</summary>
        private sealed class UnrelatedRecord : ISqlObject
        {
            public void Commit(DbCommand cmdOrNull) { }
            public void Delete(DbCommand cmdOrNull) { }
            public void ReloadAllData() { }
            public string TableName { get { return "none"; } }
            public bool NewObject { get { return true; } }
            public ChangedPropertyCollection ChangedProperties { get { return new ChangedPropertyCollection(); } }
        }

        [Fact]
        public void TransactionalCommitRollsEveryRecordBackWhenOneFails()
        {
            Handle(thrown =>
            {
                QueuedRow good = new QueuedRow("stored first");
                QueuedRow bad = new QueuedRow(null);
                SqlObjectHandler.AddAll(new ISqlObject[] { good, bad }, SqlObjectHandler.Type.Commit);

                // In transactional mode, the failed insert of the null message rolls back the good
                // row as well. The failure is reported once, with the database error as its inner
                // exception.
                Assert.False(SqlObjectHandler.Commit(SqlObjectHandler.Option.Transactional));
                Assert.False(good.Stored);
                Exception failure = Assert.Single(thrown);
                Assert.Equal("Commit failed", failure.Message);
                Assert.Contains("msg", failure.InnerException.Message);

                // The queue still holds both; without the failing one the rest goes through.
                Assert.True(SqlObjectHandler.Remove(bad));
                // Once the bad row is removed, the same queue commits, and the good row is stored.
                Assert.True(SqlObjectHandler.Commit(SqlObjectHandler.Option.Transactional));
                Assert.True(good.Stored);
                SqlObjectHandler.Clear();
                // After clearing, only a delete of the stored row is queued, and committing it
                // removes the row.
                SqlObjectHandler.Add(good, SqlObjectHandler.Type.Delete);
                Assert.True(SqlObjectHandler.Commit(SqlObjectHandler.Option.Transactional));
                Assert.False(good.Stored);
            });
        }

        [Fact]
        public void CommitInTheCallersTransactionReportsTheFailedTableAndLeavesTheTransactionToTheCaller()
        {
            Handle(thrown =>
            {
                QueuedRow bad = new QueuedRow(null);
                SqlObjectHandler.Add(bad, SqlObjectHandler.Type.Commit);
                using (DbCommand command = DatabaseFactory.Instance.CreateCommand())
                {
                    command.Connection = DatabaseFactory.Instance.GetSharedConnection();
                    command.Transaction = command.Connection.BeginTransaction();
                    // The failure comes back as a single TransactionFailedException whose message
                    // names the column that failed.
                    Assert.False(SqlObjectHandler.Commit(command));
                    TransactionFailedException failure = Assert.IsType<TransactionFailedException>(Assert.Single(thrown));
                    Assert.Contains("msg", failure.Message);
                    // Still the caller's to end: the handler did not roll it back.
                    command.Transaction.Rollback();
                }
            });
        }

        [Fact]
        public void ContinueOnFailureWritesTheOthersAndBeforeCommitCanSkipARecord()
        {
            QueuedRow skipped = new QueuedRow("skipped");
            // The delegate cancels only the "skipped" row, so that row is never written.
            SqlObjectHandler.BeforeItemCommitDelegate before = (ISqlObject item, SqlObjectHandler.Type type, DbCommand command, out bool cancel) => cancel = item == skipped;
            List<ISqlObject> after = new List<ISqlObject>();
            SqlObjectHandler.AfterItemCommitDelegate afterCommit = (item, type, command) => after.Add(item);
            Handle(thrown =>
            {
                QueuedRow bad = new QueuedRow(null);
                QueuedRow good = new QueuedRow("written");
                SqlObjectHandler.AddAll(new ISqlObject[] { bad, skipped, good }, SqlObjectHandler.Type.Commit);
                SqlObjectHandler.BeforeItemCommit += before;
                SqlObjectHandler.AfterItemCommit += afterCommit;
                try
                {
                    // Commit without options carries on past the failed row and returns false. In
                    // this mode nothing is reported to the exception listener.
                    Assert.False(SqlObjectHandler.Commit());
                }
                finally
                {
                    SqlObjectHandler.BeforeItemCommit -= before;
                    SqlObjectHandler.AfterItemCommit -= afterCommit;
                }
                Assert.Empty(thrown);
                Assert.True(good.Stored);
                Assert.False(skipped.Stored);
                // AfterItemCommit fires only for the row that was written, not for the failed row
                // or the cancelled one.
                Assert.Equal(new ISqlObject[] { good }, after);
                // The written row was committed, so it is deleted directly to leave the table as
                // it was.
                Scalar("DELETE FROM customerror WHERE guid = CAST(? AS uuid)", good.Id);
            });
        }
    }

    /// <summary>001's logger, its report and the exceptions that log themselves.</summary>
    public class ZenvedexLoggingTests
    {
        [Fact]
        public void LoggerWritesTheKeptTypesToAnXmlFilePerSourceWithinItsSizeAndReportsThem()
        {
            IConfigWrapper config = ConfigWrapperFactory.CreateConfigWrapper();
            string[] names = { "FileOutputFolder", "LogTypeFlags", "LogOutputFlags", "PrintStackTrace", "MaxFileSizeKB" };
            // The Logger settings are saved so that the finally block can write back the values
            // the run started with.
            Dictionary<string, string> saved = names.ToDictionary(n => n, n => config.GetSystemSetting("Logger", n));
            ILogger logger = LoggerFactory.Instance.CreateLogger();
            List<string> arrived = new List<string>();
            OnLogArrivedDelegate listen = (now, source, msg, type) => arrived.Add(type + ":" + msg);
            using (TempFolder folder = new TempFolder())
            {
                config.SetSystemSetting("Logger", "FileOutputFolder", folder.Path);
                // Only Error and Warning entries are written to the file.
                config.SetSystemSetting("Logger", "LogTypeFlags", ((uint)(LogType.Error | LogType.Warning)).ToString());
                config.SetSystemSetting("Logger", "LogOutputFlags", "4");
                config.SetSystemSetting("Logger", "PrintStackTrace", "0");
                // A limit of 1 KB leaves room for only about two 400-character entries.
                config.SetSystemSetting("Logger", "MaxFileSizeKB", "1");
                logger.OnLogArrived += listen;
                try
                {
                    logger.Log("Zvx Test", "not kept", LogType.Debug);
                    logger.Log("Zvx Test", new InvalidOperationException("broken"), LogType.Warning);
                    logger.Log("Zvx Test", new string('a', 400), LogType.Error);
                    logger.Log("Zvx Test", new string('b', 400), LogType.Error);

                    // Listeners receive every call, including the Debug entry that is never
                    // written, so four arrive in total.
                    Assert.Equal(new[] { "Debug:not kept" }, arrived.Take(1));
                    Assert.Equal(4, arrived.Count);
                    XmlDocument file = new XmlDocument();
                    // The source "Zvx Test" loses its space in both the file name and the root
                    // element name.
                    file.Load(Path.Combine(folder.Path, "ZvxTest.log.xml"));
                    Assert.Equal("ZvxTest", file.DocumentElement.Name);
                    Assert.True(file.OuterXml.Length <= 1024);
                    // The oldest entries went to keep the file within 1 KB; Debug was never written.
                    Assert.Equal(new[] { "Error", "Error" }, file.DocumentElement.ChildNodes.Cast<XmlNode>().Select(n => n.Attributes["LogType"].Value));
                    // The warning and the older entries went to keep the file under 1024
                    // characters. The newest entry, the run of b's, is last.
                    Assert.Equal(new string('b', 400), file.DocumentElement.LastChild.Attributes["Message"].Value);

                    ILogReport report = logger.CreateLogReport();
                    // The report reads the two entries back from the file, under the source name
                    // without the space.
                    Assert.Equal(2, report.LogItems.Count);
                    Assert.All(report.LogItems, item => Assert.Equal("ZvxTest", item.Source));
                    Assert.Equal(2, report.SaveToXML().DocumentElement.ChildNodes.Count);

                    config.SetSystemSetting("Logger", "MaxFileSizeKB", "64");
                    // With the limit raised to 64 KB, the exception's message is written as a
                    // Warning and begins with its own text.
                    logger.Log("Zvx Test", new InvalidOperationException("broken"), LogType.Warning);
                    file.Load(Path.Combine(folder.Path, "ZvxTest.log.xml"));
                    Assert.StartsWith("broken", file.DocumentElement.LastChild.Attributes["Message"].Value);
                    Assert.Equal("Warning", file.DocumentElement.LastChild.Attributes["LogType"].Value);
                }
                finally
                {
                    logger.OnLogArrived -= listen;
                    foreach (KeyValuePair<string, string> setting in saved)
                    {
                        config.SetSystemSetting("Logger", setting.Key, setting.Value);
                    }
                }
            }
        }

        [Fact]
        public void ExceptionsCarryTheirTextAndLogThemselvesWhenHandled()
        {
            ILogger logger = LoggerFactory.Instance.CreateLogger();
            List<string> arrived = new List<string>();
            OnLogArrivedDelegate listen = (now, source, msg, type) => arrived.Add(source + "|" + type + "|" + msg);
            logger.OnLogArrived += listen;
            try
            {
                // Handle logs the exception through the logger. The source of this entry is the
                // exception's class name, and its type is Error.
                new ZenvedexException("disk full").Handle();
                ZenvedexArgumentException argument = new ZenvedexArgumentException("amount", "must be positive");
                Assert.Equal("amount", argument.ArgumentName);
                Assert.Contains("must be positive", argument.Message);
                argument.Handle();
            }
            finally
            {
                logger.OnLogArrived -= listen;
            }
            Assert.Equal(2, arrived.Count);
            Assert.StartsWith("ZenvedexException|Error|disk full", arrived[0]);
            // The argument exception logs under the source "Zenvedex.Runtime", and its message
            // carries the text it was given.
            Assert.StartsWith("Zenvedex.Runtime|Error|", arrived[1]);
            Assert.Contains("must be positive", arrived[1]);

            Assert.Equal("The given lookup value was not found in table Currency", new InvalidLookupException("Currency").Message);
            // With no message of its own, the exception builds one from the operation and the
            // table. A message that is passed in is used as it stands.
            Assert.Equal("An error occurred while performing a Commit on Orders", new TransactionFailedException(null, SqlObjectHandler.Type.Commit, "Orders").Message);
            Assert.Equal("deadlock", new TransactionFailedException(null, SqlObjectHandler.Type.Delete, "Orders", "deadlock").Message);
            // SendMessage is not supported for this email client.
            Assert.Throws<NotSupportedException>(() => new EmailClient(EmailClient.Client.Outlook12).SendMessage(new System.Net.Mail.MailMessage(), true));
        }
    }

    /// <summary>001's date parsing, reflection and value helpers, validation list and registry paths.</summary>
    public class ZenvedexRuntimeTests
    {
        [Fact]
        public void DatesAreReadFromDayMonthTextOffsetsAndTheCulturesNumbers()
        {
            CultureInfo invariant = CultureInfo.InvariantCulture;
            string text = "5mar24";
            DateTime date = DateTime.Now;
            // A day, month and two-digit year written together are parsed and then rewritten as
            // "05Mar24".
            Assert.True(DateTimeHelper.WebValidateDatePart(ref text, ref date, false, invariant));
            Assert.Equal(new DateTime(2024, 3, 5), date);
            Assert.Equal("05Mar24", text);

            text = "5 MAR 1985";
            Assert.True(DateTimeHelper.WebValidateDatePart(ref text, ref date, false, invariant));
            Assert.Equal(new DateTime(1985, 3, 5), date);

            text = "+3";
            Assert.True(DateTimeHelper.WebValidateDatePart(ref text, ref date, false, invariant));
            // "+3" is read as an offset of three days from today.
            Assert.Equal(DateTime.Today.AddDays(3), date);

            text = "05/03/2024";
            // In en-GB, a number date reads as day/month/year, so "05/03/2024" is 5 March.
            Assert.True(DateTimeHelper.WebValidateDatePart(ref text, ref date, false, new CultureInfo("en-GB")));
            Assert.Equal(new DateTime(2024, 3, 5), date);

            text = "31FEB24";
            Assert.False(DateTimeHelper.WebValidateDatePart(ref text, ref date, false, invariant));
            // 31 February is rejected, and the date is set to DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, date);

            text = "5MAR24 930";
            // The time "930" is read as 09:30 and appended to the normalised date text.
            Assert.True(DateTimeHelper.WebValidateTimePart(ref text, ref date, true, invariant));
            Assert.Equal(new DateTime(2024, 3, 5, 9, 30, 0), date);
            Assert.Equal("05Mar24 09:30", text);

            // When both dates share a month and year, these are printed only once, after the end
            // day. When only the year is shared, the start shows its own month. Across a year
            // change, both dates are printed in full.
            Assert.Equal("03-07Mar24", DateTimeHelper.ToString(new DateTime(2024, 3, 3), new DateTime(2024, 3, 7)));
            Assert.Equal("28Feb-03Mar24", DateTimeHelper.ToString(new DateTime(2024, 2, 28), new DateTime(2024, 3, 3)));
            Assert.Equal("30Dec24-02Jan25", DateTimeHelper.ToString(new DateTime(2024, 12, 30), new DateTime(2025, 1, 2)));
            // With the time included, the year is printed with four digits.
            Assert.Equal("05Mar2031 14:07", DateTimeHelper.ToString(new DateTime(2031, 3, 5, 14, 7, 0), true));
        }

        [Fact]
        public void OpenDateRangeWordsAndMonthPeriodsGiveTheirRanges()
        {
            DateTime start = new DateTime(2000, 1, 1), end = start;
            DateTime before = DateTime.Now;
            // "spot" is trimmed and read case-insensitively. It starts now and ends three days
            // later.
            Assert.True(OpenDateRangeHelper.ValidateSpotPromptAndFuture(" spot ", ref start, ref end));
            Assert.InRange(start, before, DateTime.Now);
            Assert.Equal(start.AddDays(3), end);
            Assert.True(OpenDateRangeHelper.ValidateSpotPromptAndFuture("PROMPT", ref start, ref end));
            Assert.InRange(start, before.AddDays(3), DateTime.Now.AddDays(3));
            Assert.True(OpenDateRangeHelper.ValidateSpotPromptAndFuture("Future", ref start, ref end));
            // "Future" sets the start to DateTime.MaxValue.
            Assert.Equal(DateTime.MaxValue, start);

            Assert.True(OpenDateRangeHelper.ValidateLaidup("LAID UP", ref start, ref end));
            Assert.Equal(DateTime.MinValue, end);
            Assert.False(OpenDateRangeHelper.ValidateLaidup("SEMI LAID UP", ref start, ref end));
            Assert.True(OpenDateRangeHelper.ValidateSemiLaidup("SEMI LAID UP", ref start, ref end));
            // The semi-laid-up range ends 30 days after its start.
            Assert.Equal(start.AddDays(30), end);

            // The year is the 11 month calendar's (ZenvedexEditorTests checks it).
            Assert.True(OpenDateRangeHelper.ValidateMonthPeriod("fh mar", ref start, ref end));
            Assert.Equal(new DateTime(start.Year, 3, 1), start);
            Assert.Equal(new DateTime(start.Year, 3, 15), end);
            Assert.True(OpenDateRangeHelper.ValidateMonthPeriod("END FEB", ref start, ref end));
            // "END FEB" ends on the last day of February, which takes leap years into account.
            Assert.Equal(new DateTime(end.Year, 2, DateTime.DaysInMonth(end.Year, 2)), end);
            Assert.True(OpenDateRangeHelper.ValidateMonthPeriod("MID DEC", ref start, ref end));
            Assert.Equal(new DateTime(start.Year, 12, 11), start);
            Assert.Equal(new DateTime(start.Year, 12, 20), end);
            // A month period with an explicit year is rejected.
            Assert.False(OpenDateRangeHelper.ValidateMonthPeriod("END MAR 2025", ref start, ref end));
            Assert.False(OpenDateRangeHelper.ValidateSpotPromptAndFuture("SOON", ref start, ref end));
            // A failed parse leaves the end as the previous call set it.
            Assert.Equal(new DateTime(start.Year, 12, 20), end);
        }

        [Fact]
        public void DayMonthYearRangesFillTheMissingParts()
        {
            DateTime start = DateTime.MinValue, end = DateTime.MinValue;
            Assert.True(OpenDateRangeHelper.ValidateDayMonthYearRangeString("20 DEC 24-5 JAN 25", ref start, ref end));
            Assert.Equal(new DateTime(2024, 12, 20), start);
            Assert.Equal(new DateTime(2025, 1, 5), end);

            // The start borrows its month and year from the end: 5 becomes 5 March 2025.
            Assert.True(OpenDateRangeHelper.ValidateDayMonthYearRangeString("5-12 MAR 25", ref start, ref end));
            Assert.Equal(new DateTime(2025, 3, 5), start);
            Assert.Equal(new DateTime(2025, 3, 12), end);

            Assert.True(OpenDateRangeHelper.ValidateDayMonthYearRangeString("FEB 24", ref start, ref end));
            Assert.Equal(new DateTime(2024, 2, 1), start);
            // A month and year alone cover the whole month. February 2024 is a leap month, so it
            // ends on the 29th.
            Assert.Equal(new DateTime(2024, 2, 29), end);

            // The parser rejects a start after the end, a blank entry and a day that does not
            // exist, 31 April.
            Assert.False(OpenDateRangeHelper.ValidateDayMonthYearRangeString("12 MAR 25-5 MAR 25", ref start, ref end));
            Assert.False(OpenDateRangeHelper.ValidateDayMonthYearRangeString("   ", ref start, ref end));
            Assert.False(OpenDateRangeHelper.ValidateDayMonthYearRangeString("31 APR 25", ref start, ref end));

            // With no end day the range runs to the end of the end month.
            Assert.True(OpenDateRangeHelper.ValidateDayMonthYearRangeString("5 JAN 25-APR 25", ref start, ref end));
            Assert.Equal(new DateTime(2025, 4, 30), end);

            // With only the start year typed, the end is in that year, or the next when its month comes first.
            Assert.True(OpenDateRangeHelper.ValidateDayMonthYearRangeString("5 JAN 2020-APR", ref start, ref end));
            Assert.Equal(new DateTime(2020, 4, 30), end);
            Assert.True(OpenDateRangeHelper.ValidateDayMonthYearRangeString("5 NOV 2020-FEB", ref start, ref end));
            // November comes after February, so the end falls in 2021. It ends on the 28th because
            // 2021 is not a leap year.
            Assert.Equal(new DateTime(2021, 2, 28), end);
        }

        [Fact]
        public void ReflectionWrapperReadsWritesAndCallsByName()
        {
            MoneyValue money = new MoneyValue(null, "USD");
            ReflectionWrapper.PropertySetValue(money, "Currency", "EUR");
            Assert.Equal("EUR", ReflectionWrapper.PropertyGetValue(money, "Currency"));
            ListItem item = new ListItem("text", "one");
            Assert.Equal("text", ReflectionWrapper.InvokeMethod(item, "ToString"));
            // Methods are called by name with their arguments. Equals compares list items by
            // value, so it returns true.
            Assert.Equal(true, ReflectionWrapper.InvokeMethod(item, "Equals", new ListItem("other", "one")));

            // A read-only property is left as it is.
            Currency currency = new Currency();
            ReflectionWrapper.PropertySetValue(currency, "ClientCode", "X");
            // Setting the read-only ClientCode throws nothing, and the property stays null.
            Assert.Null(ReflectionWrapper.PropertyGetValue(currency, "ClientCode"));
        }

        [Fact]
        public void UtilsConvertVersionsHashesAndEmptyValues()
        {
            // Each of the four version parts is packed into 16 bits, so 65535 is the largest part
            // that round-trips.
            Version version = new Version(7, 65535, 2, 40000);
            long packed = Utils.VersionToInteger(version);
            Assert.Equal(version, packed.VersionIntegerToVersion());
            Assert.Equal(0x0001000200030004L, Utils.VersionToInteger(new Version(1, 2, 3, 4)));

            Assert.Equal("00042", Utils.FillWithLeadingZeros(42, 5));
            // Padding never shortens a number that is longer than the requested width.
            Assert.Equal("123456", Utils.FillWithLeadingZeros(123456, 5));
            Assert.Equal("0aff10", Utils.GetHexidecimalStringFromHash(new byte[] { 0x0a, 0xff, 0x10 }));
            Assert.Null("   ".EmptyStringToNull());
            // The helper returns null for text that is only whitespace and trims other text.
            Assert.Equal("a b", " a b ".EmptyStringToNull());
            Assert.Null(0.ZeroIntToNull());
            Assert.Equal(5, 5.ZeroIntToNull());
            Assert.True(Utils.NullSafeEquals(null, null));
            Assert.False(Utils.NullSafeEquals(null, "x"));
            Assert.Equal((short)12, Utils.ConvertToType("12", typeof(short)));
            Assert.Equal((byte)7, Utils.ConvertToType("7", typeof(byte)));
            Assert.Null(Utils.ConvertToType("1.5", typeof(decimal)));
        }

        [Fact]
        public void ValidationListKeepsOneMessagePerControl()
        {
            ArrayList list = new ArrayList();
            using (TextBox amount = new TextBox { Name = "Amount" })
            using (TextBox date = new TextBox { Name = "Date" })
            {
                Validation.ValidateControl(list, amount, "Amount is required", ValidationType.Mandatory, new ArrayList { amount });
                Validation.ValidateControl(list, date, "Date is in the past", ValidationType.Warning, new ArrayList { date });
                // Control names are matched without case, so "DATE" finds the Date entry at index
                // 1.
                Assert.Equal(1, Validation.ValidationIndexOf(list, "DATE"));

                // Validating Amount again replaces its entry and moves it to the end. The count
                // stays at 2.
                Validation replaced = Validation.ValidateControl(list, amount, "Amount must be positive", ValidationType.Error, new ArrayList { amount });
                Assert.Equal(2, list.Count);
                Assert.Same(replaced, list[1]);
                Assert.Equal(ValidationType.Error, replaced.Type);

                // An empty message removes the control's entry and returns null.
                Assert.Null(Validation.ValidateControl(list, amount, "", ValidationType.Error, null));
                Assert.Equal(-1, Validation.ValidationIndexOf(list, "Amount"));
                Assert.Single(list);
                // A null list returns null without adding anything.
                Assert.Null(Validation.ValidateControl(null, amount, "x", ValidationType.Error, null));
            }
        }

        [Fact]
        public void ProgramsAreLaunchedFromTheInstallFolderInTheMachineHive()
        {
            // The machine's current install path is read so that the finally block can put it
            // back, or delete it if it was absent.
            object install = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Zenvedex\\Paths", "Install", null);
            Action<object> store = value =>
            {
                using (Microsoft.Win32.RegistryKey paths = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("SOFTWARE\\Zenvedex\\Paths"))
                {
                    if (value != null) { paths.SetValue("Install", value); } else { paths.DeleteValue("Install", false); }
                }
            };
            List<string> started = new List<string>();
            // The handler records each path the launcher would start and cancels the start, so no
            // program is run.
            Launcher.ApplicationLaunchDelegate cancel = (sender, e) => { started.Add(e.ApplicationPath); e.Cancel = true; };
            Launcher.BeforeApplicationStart += cancel;
            try
            {
                store("/opt/zenvedex");
                Launcher.LaunchVE(null);
                store(null);
                Launcher.LaunchVE(null);
                // With an install path, the program path is that folder plus "\VA\VA32.EXE".
                // Without one, the launcher falls back to its fixed Program Files folder.
                Assert.Equal(new[] { "/opt/zenvedex\\VA\\VA32.EXE", "C:\\Program Files\\ZenveDex\\VA\\VA32.EXE" }, started);
            }
            finally
            {
                Launcher.BeforeApplicationStart -= cancel;
                store(install);
            }
        }
    }
}
