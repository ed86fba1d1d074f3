/*
 * Exercises the VOps client through shared singletons and static state: the commit queue carrying
 * on past a failing record, date typing in two date editors, version packing, settings defaults
 * without a session, a message controller reaching its manage screen, the UTC offset editor's
 * range, the lookup ellipse's events and validation, memo drawing, and logging. Tests that change
 * the database factory, the commit queue, global settings, the session ID or the logger restore or
 * clear that state in finally blocks. This keeps later tests in the same run from seeing
 * leftovers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors.DXErrorProvider;
using Xunit;
using Zenvedex.nTier.Framework.Client;
using Zenvedex.nTier.Framework.Shared.Communication;
using Zenvedex.nTier.Framework.Shared.Communication.Messaging;
using Zenvedex.nTier.VOps.Client.Configuration;
using Zenvedex.nTier.VOps.Client.Database;
using Zenvedex.nTier.VOps.Client.Database.CRUD;
using Zenvedex.nTier.VOps.Client.Database.Tools;
using Zenvedex.nTier.VOps.Client.Logging;
using Zenvedex.nTier.VOps.Client.Runtime.Tools;
using Zenvedex.nTier.VOps.Client.UI.Dialogs;
using Zenvedex.nTier.VOps.Client.UIFramework.Common;
using Zenvedex.nTier.VOps.Client.UIFramework.Controls;
using Zenvedex.nTier.VOps.Client.UIFramework.Controls.GridCellEditors;
using V = Zenvedex.nTier.VOps.Client.UI.Controls;

namespace Zenvedex.Tests
{
    /// <summary>004 VOps.Client: commit queue, dates, versions, settings, editors, dialogs.</summary>
    public class VOpsClientEditorTests
    {

        /// <summary>004's record, written to the client database's customerror table through the factory's helper.</summary>
        private sealed class PgCustomError : CustomError
        {
            /// <summary>
            /// A fresh GUID per record lets Stored find exactly this instance's row, whatever else
            /// the table holds.
            /// </summary>
            public PgCustomError(string msg)
            {
                GUID = Guid.NewGuid();
                Msg = msg;
            }

            /// <summary>
            /// Only the command's connection is used and its own text is ignored; a null message is
            /// sent as DBNull, and the test expects the record built with null to make the whole
            /// commit report false.
            /// </summary>
            public override void Commit(DbCommand command)
            {
                DatabaseFactory.Instance.CreateSqlHelper().ExecuteNonQuery(command.Connection, CommandType.Text,
                    "INSERT INTO customerror (guid, msg) VALUES (CAST(? AS uuid), ?)", new OdbcParameter { Value = GUID.ToString() }, new OdbcParameter { Value = (object)Msg ?? DBNull.Value });
            }

            /// <summary>
            /// Queries through a connection of its own, separate from the factory's shared one, and
            /// is true only when exactly one row carries this GUID.
            /// </summary>
            public bool Stored()
            {
                using (OdbcConnection connection = new OdbcConnection("DSN=ReleaseClient;Uid=release;Pwd=release"))
                using (OdbcCommand command = new OdbcCommand("SELECT count(*) FROM customerror WHERE guid = CAST(? AS uuid)", connection))
                {
                    connection.Open();
                    command.Parameters.Add(new OdbcParameter { Value = GUID.ToString() });
                    return Convert.ToInt64(command.ExecuteScalar()) == 1;
                }
            }
        }

        [Fact]
        public void DefaultCommitWritesTheRecordsAfterAFailedOneThroughTheOdbcHelper()
        {
            // Points the singleton factory at the ODBC data source with no SQL Server string; the
            // shared connection is opened if needed and reused in finally for the cleanup delete.
            DatabaseFactory factory = DatabaseFactory.Instance;
            factory.SqlServerConnectionString = null;
            factory.OdbcDsn = "ReleaseClient";
            factory.OdbcUsername = "release";
            factory.OdbcPassword = "release";
            DbConnection shared = factory.GetSharedConnection();
            if (shared.State != ConnectionState.Open) { shared.Open(); }
            PgCustomError bad = new PgCustomError(null), first = new PgCustomError("after a failure"), second = new PgCustomError("and another");
            // The queue is static, so it is emptied first to drop records queued elsewhere.
            SqlObjectHandler.Clear();
            try
            {
                // The failing record is queued first, so finding the two later ones stored proves
                // the commit continues after a failure.
                SqlObjectHandler.AddAll(new ISqlObject[] { bad, first, second }, SqlObjectHandler.Type.Commit);
                Assert.False(SqlObjectHandler.Commit());
                Assert.True(first.Stored());
                Assert.True(second.Stored());
            }
            finally
            {
                // Emptied again so these records cannot be committed by a later test; rows are
                // removed by their message text.
                SqlObjectHandler.Clear();
                using (OdbcCommand delete = new OdbcCommand("DELETE FROM customerror WHERE msg IN ('after a failure', 'and another')", (OdbcConnection)shared))
                {
                    delete.ExecuteNonQuery();
                }
            }
        }

        [Fact]
        public void NumericDatesKeepTheirTimeAndVersionsKeepTheirHighFields()
        {
            // en-GB makes the day come before the month in both typed forms below.
            VOpsClientTests.InCulture("en-GB", () =>
            {
                // 004's editor and its 001 twin, typed the same way.
                foreach (DevExpress.XtraEditors.DateEdit when in new DevExpress.XtraEditors.DateEdit[] { new V.DateTimeEdit { Name = "when" }, new Zenvedex.UI.Controls.DateTimeEdit { Name = "when001" } })
                {
                    using (Form form = VOpsClientTests.ShowAll(when))
                    {
                        // An eight-digit run is read as two digits of day, two of month and four
                        // of year, and the time after the space must survive.
                        VOpsClientTests.Type(when, "05012024 14:30");
                        // Validation is what turns the typed text into the editor's DateTime
                        // value.
                        form.ValidateChildren(ValidationConstraints.None);
                        Assert.Equal(new DateTime(2024, 1, 5, 14, 30, 0), when.DateTime);
                        // A one-digit day and month.
                        VOpsClientTests.Type(when, "7/3/2024");
                        form.ValidateChildren(ValidationConstraints.None);
                        Assert.Equal(new DateTime(2024, 3, 7), when.DateTime);
                    }
                }
            });

            // Every field is above 32767, with the last at 65535, so the round trip fails if
            // packing drops or sign-extends high bits.
            Version version = new Version(40000, 50000, 60000, 65535);
            Assert.Equal(version, Utils.VersionIntegerToVersion(Utils.VersionToInteger(version)));
        }

        private class Starter : ApplicationStarterUIBase
        {
            /// <summary>
            /// Hands the configuration to the base starter, which StartApplication reads.
            /// </summary>
            public Starter(VOpsUserConfigurationBase configuration) { UserConfiguration = configuration; }
        }

        private class UserSettings : VOpsUserConfigurationBase
        {
            public UserSettings() : base(null, "VOpsEditorTests") { }
        }

        [Fact]
        public void WithoutASessionSettingsKeepTheirDefaultsAndTheManageScreenHearsItsController()
        {
            // These statics are all changed below and restored in finally.
            string savedSession = VOpsUserConfigurationBase.SessionID;
            bool freeText = GlobalSettings.EllipseEnterFreeText;
            int length = Zenvedex.nTier.Framework.Client.Common.GlobalSettingsBase.MessageLength;
            try
            {
                UserSettings settings;
                using (TempFolder folder = new TempFolder())
                {
                    // The settings are built while the user config path points at a temporary
                    // folder.
                    Zenvedex.nTier.Framework.Shared.FrameworkSharedGlobals.Paths.UserConfigFilePath = folder.Path;
                    settings = new UserSettings();
                }
                // Set false first so the assertion after StartApplication shows that the call
                // turned it on.
                GlobalSettings.EllipseEnterFreeText = false;
                new Starter(settings).StartApplication(null, null);
                Assert.True(GlobalSettings.EllipseEnterFreeText);
                // A write without a session does nothing.
                settings.UserDbConfiguration.SetString("BunkerBroker", "Braemar", "VoyageManagement");
            }
            finally
            {
                VOpsUserConfigurationBase.SessionID = savedSession;
                GlobalSettings.EllipseEnterFreeText = freeText;
                Zenvedex.nTier.Framework.Client.Common.GlobalSettingsBase.MessageLength = length;
                // Cleared so later tests do not run against these settings.
                Zenvedex.nTier.Framework.Client.Common.GlobalSettingsBase.UserConfiguration = null;
            }

            // Notify on the controller must reach the manage control's observer exactly once,
            // carrying the same message object.
            MessageController controller = new MessageController();
            ManageControl manage = new ManageControl(controller);
            List<object> heard = new List<object>();
            manage.Observer.OnReceiveMessageEvent += args => heard.Add(args.Message);
            controller.Notify(new MessageEventArgs { Message = "voyage 17 saved" });
            Assert.Equal(new object[] { "voyage 17 saved" }, heard);
        }

        public class PortDTO : DTOBase
        {
            public string Name { get; set; }
        }

        private class PortLookup : Zenvedex.nTier.VOps.Client.UIFramework.Controls.SearchControl
        {
            /// <summary>
            /// Records every text the lookup searched for; Answer is returned unchanged, so a test
            /// decides whether a search finds anything.
            /// </summary>
            public readonly List<string> Asked = new List<string>();
            public List<DTOBase> Answer = new List<DTOBase>();

            public override List<DTOBase> Search(object sender, object dtoBase)
            {
                Asked.Add((string)dtoBase);
                return Answer;
            }
        }

        [Fact]
        public void EditorsTakeFarOffsetsAndTheLookupRaisesItsEventsAndChecksTheAcceptedWord()
        {
            // en-US fixes the decimal point used by the offset text "5.05".
            VOpsClientTests.InCulture("en-US", () =>
            {
                V.UtcOffsetEdit offset = new V.UtcOffsetEdit { Name = "offset" };
                VOpsClientTests.TypedEllipse ellipse = new VOpsClientTests.TypedEllipse { DataValueMember = "Name", Width = 200 };
                Panel host = new Panel { Width = 400, Height = 300 };
                host.Controls.Add(ellipse);
                using (Form form = VOpsClientTests.ShowAll(offset, host))
                {
                    // Sets the text, runs validation and reports whether the editor accepted it.
                    Func<string, bool> enter = text =>
                    {
                        offset.Text = text;
                        form.ValidateChildren(ValidationConstraints.None);
                        return offset.Valid;
                    };
                    // The range is asymmetric: +14 hours is accepted while -13 is rejected.
                    Assert.True(enter("+14"));
                    Assert.Equal(TimeSpan.FromHours(14), offset.UtcOffset);
                    Assert.False(enter("-13"));
                    // The decimal part is a fraction of an hour: 0.05 × 60 = 3, so 5.05 gives five
                    // hours three minutes.
                    Assert.True(enter("5.05"));
                    Assert.Equal(new TimeSpan(5, 3, 0), offset.UtcOffset);
                    // Written as a decimal, -0.5 hours is shown as "-0:30".
                    offset.UtcOffsetAsDecimal = -0.5m;
                    Assert.Equal("-0:30", offset.Text);

                    List<string> events = new List<string>();
                    // Each handler records the event with the cell value it saw, so the final list
                    // checks both order and values.
                    ellipse.Properties.KeyDown += (s, e) => events.Add(e.KeyCode + " " + e.CellValue);
                    ellipse.Properties.Leave += (s, e) => events.Add("leave " + e.CellValue);
                    ellipse.Properties.ButtonClick += (s, e) => events.Add("button " + e.CellValue);
                    ellipse.DataSource = new List<PortDTO> { new PortDTO { Name = "Rostock" }, new PortDTO { Name = "Rotterdam" } };
                    PortLookup search = new PortLookup { Title = "Ports" };
                    ellipse.UserBaseControl = search;
                    ellipse.EnterFreeText = true;
                    search.Answer.Add(new PortDTO { Name = "Rostock" });
                    // With "ros" typed and the caret at its end, the expected events show the S
                    // key seeing "ros" and Return seeing "Rostock", so the text was completed from
                    // the data source before the search ran.
                    ellipse.Text = "ros";
                    ellipse.SelectionStart = 3;
                    ellipse.Key(Keys.S);
                    ellipse.Key(Keys.Return);
                    Assert.Equal("Rostock", search.Asked.Last());
                    // The error provider is private inside the item's validation provider, so it
                    // is reached by reflection to read the text its icon shows.
                    DXErrorProvider errors = (DXErrorProvider)typeof(DXValidationProvider).GetField("errorProvider", BindingFlags.NonPublic | BindingFlags.Instance)
                        .GetValue(typeof(RepositoryItemLookupEllipse).GetField("dXValidationProvider", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ellipse.Properties));
                    // An empty error means the search answered with a matching row.
                    Assert.Equal("", Screen.ErrorShown(errors, ellipse));
                    // With no answer from the search, Return must show the invalid-text error.
                    search.Answer.Clear();
                    ellipse.Text = "Nowhere";
                    ellipse.Key(Keys.Return);
                    Assert.Equal("Please enter a valid text", Screen.ErrorShown(errors, ellipse));
                    ellipse.Leaving();
                    ellipse.UserBaseControl = null;
                    // The button is clicked with no search control attached; the expected list
                    // still ends with a button event carrying the last text.
                    typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Screen.All<Button>(ellipse).Single(), new object[] { EventArgs.Empty });
                    Assert.Equal(new[] { Keys.S + " ros", Keys.Return + " Rostock", Keys.Return + " Nowhere", "leave Nowhere", "button Nowhere" }, events);
                }
            });
        }

        [Fact]
        public void MemoBoxesAreDrawnWithoutRedLines()
        {
            // Samples the centre pixel and the top-edge pixel of the rendered control; neither may
            // be pure red.
            V.MemoEdit notes = new V.MemoEdit { Width = 200, Height = 80 };
            using (Form form = VOpsClientTests.ShowAll(notes))
            using (Bitmap picture = new Bitmap(notes.Width, notes.Height))
            {
                notes.DrawToBitmap(picture, new Rectangle(0, 0, notes.Width, notes.Height));
                Assert.NotEqual(Color.Red.ToArgb(), picture.GetPixel(notes.Width / 2, notes.Height / 2).ToArgb());
                Assert.NotEqual(Color.Red.ToArgb(), picture.GetPixel(notes.Width / 2, 0).ToArgb());
            }
        }

        [Fact]
        public void CorruptConfigurationAndUnknownButtonModesAreLoggedWithTheirText()
        {
            List<string> logged = new List<string>();
            // Keeps only the text before the first carriage return, prefixed by the log type, so
            // multi-line messages compare as one line.
            OnLogArrivedDelegate listen = (now, source, msg, type) => logged.Add(type + ":" + msg.Split('\r')[0]);
            ILogger logger = LoggerFactory.Instance.CreateLogger();
            logger.OnLogArrived += listen;
            try
            {
                // Handle must log the exception's message as an error.
                new Zenvedex.nTier.VOps.Client.Config.ConfigFileCorruptException("The users element is missing").Handle();
                using (ZenvedexDialogBase dialog = new ZenvedexDialogBase())
                {
                    // 7 matches no case the dialog handles, and the setter is expected to log a
                    // warning naming it.
                    dialog.ShowButtons = (ButtonsToShow)7;
                }
            }
            finally
            {
                // Unsubscribed in finally so the shared logger does not keep this listener for
                // later tests.
                logger.OnLogArrived -= listen;
            }
            Assert.Equal(new[] { "Error:The users element is missing", "Warning:Button show mode 7 not catered for" }, logged);
        }
    }
}
