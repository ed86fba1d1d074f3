/*
 * xUnit tests that show Zenvedex dialogs, forms and data classes on screen, together with the
 * matching classes reached through the V alias, and check how they behave. Modal windows are
 * answered from inside the test. OwnerOfBox does this with a WinForms timer, and the Screen
 * helpers do it for the other tests. Some tests change static state: the SignIn login,
 * ConfigurationData.SQL_conn and the SqlObjectHandler queue. Each of these tests restores that
 * state in a finally block so later tests start clean. The nested classes are small fixtures that
 * open protected members, such as the close button and key presses, or give typed data to the
 * controls under test.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;
using DevExpress.XtraTab.ViewInfo;
using Xunit;
using Zenvedex.Config.Obsolete;
using Zenvedex.Data;
using Zenvedex.Data.Obsolete;
using Zenvedex.Data.Types;
using Zenvedex.Database;
using Zenvedex.Database.CRUD;
using Zenvedex.Database.Tools;
using Zenvedex.Logging;
using Zenvedex.Runtime;
using Zenvedex.Runtime.Tools;
using Zenvedex.UI.Controls;
using Zenvedex.UI.Data;
using Zenvedex.UI.Dialogs;
using SignIn = Zenvedex.Database.Logon.Logon;
using V = Zenvedex.nTier.VOps.Client;

namespace Zenvedex.Tests
{
    /// <summary>001's dialogs, forms and data, and their 004 twins, on the virtual screen.</summary>
    public class ZenvedexFormAndDataTests
    {
        /// <summary>Runs the action and returns the owner of the message box it opens, answered OK.</summary>
        private static Form OwnerOfBox(Action show)
        {
            Form owner = null;
            // Snapshot of the forms already open, so the timer only reacts to a form that the
            // action itself opened.
            Form[] before = Application.OpenForms.Cast<Form>().ToArray();
            // A WinForms timer ticks on the UI thread. The modal loop inside show() keeps
            // dispatching its ticks, so the handler can answer a box that is blocking the test.
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // Takes the most recently opened modal form that was not in the snapshot.
                    // Until the box appears the result is null and the timer keeps polling every
                    // 50 ms.
                    Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => !before.Contains(f) && f.Modal);
                    if (box != null)
                    {
                        // Stops first, so a later tick cannot act on another modal form once this
                        // one is handled.
                        timer.Stop();
                        owner = box.Owner;
                        // Setting DialogResult on a modal form closes it, which lets show()
                        // return.
                        box.DialogResult = DialogResult.OK;
                    }
                };
                timer.Start();
                show();
            }
            // Stays null if show() returned without opening a modal form, which makes the callers'
            // Assert.Same fail.
            return owner;
        }

        [Fact]
        public void DialogsOwnTheirMessageBoxesAndCloseWithoutAnApplicationName()
        {
            // The Guid suffix ("N" format, 32 hex digits with no hyphens) gives each dialog a name
            // not used by earlier runs.
            ZenvedexDialogBase dialog = new ZenvedexDialogBase { AppName = "TestDialog" + Guid.NewGuid().ToString("N") };
            V.UI.Dialogs.ZenvedexDialogBase vops = new V.UI.Dialogs.ZenvedexDialogBase { AppName = "TestDialog" + Guid.NewGuid().ToString("N") };
            dialog.Show();
            vops.Show();
            Screen.Pump();
            // Each pair checks the instance method and the static UserInteractionDialogs helper,
            // and both must make the dialog the box's owner.
            Assert.Same(dialog, OwnerOfBox(() => dialog.ShowMessageDialog("Saved.", "Voyage", MessageBoxButtons.OK, MessageBoxIcon.Information)));
            Assert.Same(dialog, OwnerOfBox(() => UserInteractionDialogs.ShowMessageDialog(dialog, "Saved.")));
            Assert.Same(vops, OwnerOfBox(() => vops.ShowMessageDialog("Saved.", "Voyage", MessageBoxButtons.OK, MessageBoxIcon.Information)));
            Assert.Same(vops, OwnerOfBox(() => V.UI.Dialogs.UserInteractionDialogs.ShowMessageDialog(vops, "Saved.")));
            dialog.Close();
            vops.Close();

            // Without an AppName the position is neither loaded nor saved.
            foreach (Form nameless in new Form[] { new ZenvedexDialogBase(), new V.UI.Dialogs.ZenvedexDialogBase() })
            {
                Screen.Answering(nameless.Show, DialogResult.OK);
                nameless.Close();
                // Closing a modeless form disposes it, so IsDisposed confirms that the close went
                // through even though AppName was never set.
                Assert.True(nameless.IsDisposed);
            }
        }

        [Fact]
        public void AUserControlShownInADialogTwiceSurvivesAndKeepsItsBorder()
        {
            // A unique Name keeps this panel apart from panels created by other runs.
            ZenvedexUserControl panel = new ZenvedexUserControl { Name = "TestPanel" + Guid.NewGuid().ToString("N"), Heading = "Cargo", Size = new Size(300, 120) };
            // The same panel instance is shown twice, so the second pass fails if the first dialog
            // disposed the panel or kept it as a child.
            for (int i = 0; i < 2; i++)
            {
                // The second lambda receives the modal dialog and clicks its simpleButtonOK to
                // close it.
                Screen.WithModal(() => ZenvedexDialogBase.ShowUserControl(null, panel), form => Screen.Named<SimpleButton>(form, "simpleButtonOK").PerformClick());
                Assert.False(panel.IsDisposed);
                // A null Parent shows the panel was taken out of the dialog before the dialog
                // closed.
                Assert.Null(panel.Parent);
            }
            panel.ShowGroupBox = true;
            // Single() also asserts that turning on ShowGroupBox creates exactly one GroupControl.
            Assert.Equal(BorderStyles.Default, Screen.All<GroupControl>(panel).Single().BorderStyle);
            V.UI.Data.ZenvedexUserControl vpanel = new V.UI.Data.ZenvedexUserControl { Size = new Size(300, 120) };
            Screen.WithModal(() => V.UI.Dialogs.ZenvedexDialogBase.ShowUserControl(null, vpanel), form => Screen.Named<SimpleButton>(form, "simpleButtonOK").PerformClick());
            Assert.False(vpanel.IsDisposed);
        }

        [Fact]
        public void ProgressFormClosesFromCodeButNotFromItsCloseBox()
        {
            ProgressForm progress = new ProgressForm();
            progress.Show();
            Screen.Pump();
            // The title bar's close box: WM_SYSCOMMAND SC_CLOSE, then WM_CLOSE.
            MethodInfo wndProc = typeof(Form).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            // The protected WndProc is called through reflection to feed the form the same
            // messages a click on the title bar's close box produces.
            wndProc.Invoke(progress, new object[] { Message.Create(progress.Handle, 0x112, (IntPtr)0xF060, IntPtr.Zero) });
            wndProc.Invoke(progress, new object[] { Message.Create(progress.Handle, 0x10, IntPtr.Zero, IntPtr.Zero) });
            Screen.Pump();
            // Still visible means the form ignored both messages.
            Assert.True(progress.Visible);
            progress.Close();
            Screen.Pump();
            // Close() from code still works, and since the form was shown modeless it is disposed.
            Assert.True(progress.IsDisposed);
        }

        [Fact]
        public void EachSignInBuildsItsOwnConnectionStringAndTheLibraryGetsWholeNames()
        {
            try
            {
                // LoginName is set before connecting. The test expects it to become the connection
                // string's User ID, while Username keeps the name passed in, umlaut included.
                SignIn.LoginName = "alice";
                Assert.True(SignIn.TryDirectConnect("ReleaseClient", "Müller", "pw", false));
                Assert.Equal("Müller", SignIn.Username);
                Assert.Equal("alice", new SqlConnectionStringBuilder(SignIn.ConnectionString).UserID);
                SignIn.LoginName = "bob";
                // A second sign-in under a new login must build a new connection string rather
                // than keep alice's.
                Assert.True(SignIn.TryDirectConnect("ReleaseClient", "bob", "pw", false));
                Assert.Equal("bob", new SqlConnectionStringBuilder(SignIn.ConnectionString).UserID);
            }
            finally
            {
                // Resets the static login with empty values, so later tests do not inherit bob's
                // connection.
                SignIn.LoginName = "";
                SignIn.TryDirectConnect("", "", "", false);
            }
        }

        [Fact]
        public void LookupsAndSettingsReportTheErrorOfTheConnectionTheyAreGiven()
        {
            // Loopback port 1 with a one-second timeout. The test expects opening it to fail
            // quickly with a SqlException.
            const string nowhere = "Data Source=127.0.0.1,1;Connect Timeout=1";
            Lookup ports = new Lookup { TableName = "Port", CodeColumnName = "Code", DeCodeColumnName = "Name", SQL_conn = new SqlConnection(nowhere) };
            // Both overloads, by code and by bool, must use the lookup's own SQL_conn and let its
            // SqlException escape.
            Assert.Throws<SqlException>(() => ports.PopulateCodeDecodeList("HAM"));
            Assert.Throws<SqlException>(() => ports.PopulateCodeDecodeList(true));
            try
            {
                // A connection given no connection string cannot open.
                ConfigurationData.SQL_conn = new SqlConnection();
                // SqlConnection.Open throws InvalidOperationException when no connection string is
                // set, and GetSingleSetting is expected to pass it on unchanged.
                Assert.Throws<InvalidOperationException>(() => ConfigurationData.GetSingleSetting("Invoice Currency", "Ops", 0, ""));
            }
            finally
            {
                // The connection is static, so it is cleared for the tests that follow.
                ConfigurationData.SQL_conn = null;
            }
        }

        /// <summary>
        /// ToString returns Name, so the tab test's e.Item + "@" + e.Index yields texts such as
        /// "C@1".
        /// </summary>
        public class Berth
        {
            public string Name { get; set; }

            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// Minimal editor bound to Berth. ReadValues and WriteValues do nothing because only tab
        /// bookkeeping is tested.
        /// </summary>
        private class BerthEditor : ZenvedexDataControl
        {
            /// <summary>
            /// This base declares EditValueObjectType protected internal, while the V base declares
            /// it protected. Each override has to match its own base.
            /// </summary>
            protected internal override Type EditValueObjectType { get { return typeof(Berth); } }
            protected override void ReadValues(object obj) { }
            protected override void WriteValues(object obj) { }
        }

        private class VBerthEditor : V.UI.Data.ZenvedexDataControl
        {
            protected override Type EditValueObjectType { get { return typeof(Berth); } }
            protected override void ReadValues(object obj) { }
            protected override void WriteValues(object obj) { }
        }

        private class Tabs : ZenvedexMultipleTabControl
        {
            /// <summary>
            /// Calls the protected OnCloseButtonClick as a click on the given page's close box
            /// would.
            /// </summary>
            public void CloseBox(XtraTabPage page) { OnCloseButtonClick(this, new ClosePageButtonEventArgs(page)); }
        }

        private class VTabs : V.UI.Controls.ZenvedexMultipleTabControl
        {
            public void CloseBox(XtraTabPage page) { OnCloseButtonClick(this, new ClosePageButtonEventArgs(page)); }
        }

        [Fact]
        public void ClosingATabThatIsNotSelectedReannouncesEveryMovedItem()
        {
            // Runs the same scenario against both tab controls.
            foreach (bool vops in new[] { false, true })
            {
                // Five berths, A to E, so the tab pages sit at indexes 0 to 4.
                BindingSource berths = new BindingSource { DataSource = "ABCDE".Select(c => new Berth { Name = c.ToString() }).ToList() };
                List<string> announced = new List<string>();
                XtraTabControl tabs;
                if (vops)
                {
                    VTabs v = new VTabs { BindingSource = berths, EditControl = new VBerthEditor() };
                    v.ObjectIndexChange += (s, e) => announced.Add(e.Item + "@" + e.Index);
                    tabs = v;
                }
                else
                {
                    Tabs z = new Tabs { BindingSource = berths, EditControl = new BerthEditor() };
                    z.ObjectIndexChange += (s, e) => announced.Add(e.Item + "@" + e.Index);
                    tabs = z;
                }
                using (Form form = Screen.Show(tabs))
                {
                    // Selects E, the last page, then clears announcements made while the tabs were
                    // built and selected.
                    tabs.SelectedTabPageIndex = 4;
                    announced.Clear();
                    Screen.Answering(() =>
                    {
                        // Closes page 1 (B), which is not the selected page, and answers the
                        // confirmation with Yes.
                        if (vops) ((VTabs)tabs).CloseBox(tabs.TabPages[1]); else ((Tabs)tabs).CloseBox(tabs.TabPages[1]);
                    }, DialogResult.Yes);
                    // Removing B at index 1 moves C, D and E from 2, 3 and 4 to 1, 2 and 3. Every
                    // moved item must be announced, not only the selected E.
                    Assert.Equal(new[] { "C@1", "D@2", "E@3" }, announced);
                }
            }
        }

        private class TypedBox : Zenvedex.UI.Controls.TextBox
        {
            /// <summary>
            /// Raises the protected OnKeyPress as if the key had been typed.
            /// </summary>
            public void Key(char key) { OnKeyPress(new KeyPressEventArgs(key)); }
        }

        [Fact]
        public void ASingleLineBoxOpensTheLongTextEditorWhenItsTextOverflows()
        {
            // Forty W's in an 80-pixel box are wider than the box can show.
            TypedBox box = new TypedBox { Width = 80, Text = new string('W', 40) };
            using (Form form = new Form())
            {
                form.Controls.Add(box);
                form.Show();
                Screen.Pump();
                string shown = null;
                // The keypress must open a modal window holding exactly one standard TextBox. The
                // test reads that box's text and closes the window.
                Screen.WithModal(() => box.Key('W'), window =>
                {
                    shown = Screen.All<System.Windows.Forms.TextBox>(window).Single().Text;
                    window.Close();
                });
                // The editor shows the box's 40 characters, without the typed W.
                Assert.Equal(new string('W', 40), shown);
            }
        }

        [Fact]
        public void FolderSelecterTakesAFolderWithATrailingSeparator()
        {
            FileSelecter folder = new FileSelecter { SelectFolders = true };
            using (Form form = Screen.Show(folder))
            {
                // The trailing ';' must not add an empty second entry, so exactly one folder comes
                // back.
                folder.SetSelectedFiles("/data;");
                Assert.Equal(new[] { "/data" }, folder.GetSelectedFiles());
            }
        }

        [Fact]
        public void AFormTallerThanTheScreenIsShrunkToTheWorkingArea()
        {
            Rectangle area = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
            // Placed 500 pixels below the working area and 200 pixels taller than it.
            using (Form tall = new Form { StartPosition = FormStartPosition.Manual, Bounds = new Rectangle(area.X + 100, area.Bottom + 500, 400, area.Height + 200) })
            {
                // The positioning control is attached before Show, so it acts when the form first
                // appears.
                FormPositioningControl positioning = new FormPositioningControl { Form = tall };
                tall.Show();
                Screen.Pump();
                // Example: for a working area of (0,0,1920,1040) the form starts at (100,1540)
                // with height 1240 and must end at (0,0), 400 wide and 1040 high.
                Assert.Equal(new Rectangle(area.X, area.Y, 400, area.Height), tall.Bounds);
            }
        }

        public class Line
        {
        }

        /// <summary>
        /// North.Order and South.Order share the simple name Order but give lists of 1 and 2 lines.
        /// Each getter builds a new list on every call.
        /// </summary>
        public class North
        {
            public class Order
            {
                public List<Line> OrderID_Line_list { get { return new List<Line> { new Line() }; } }
                public void OrderID_Line_list_add(Line line) { }
                public void OrderID_Line_list_remove(Line line) { }
            }
        }

        public class South
        {
            public class Order
            {
                public List<Line> OrderID_Line_list { get { return new List<Line> { new Line(), new Line() }; } }
                public void OrderID_Line_list_add(Line line) { }
                public void OrderID_Line_list_remove(Line line) { }
            }
        }

        private class LineEditor : ZenvedexDataControl
        {
            /// <summary>
            /// Calls the base's protected static MergeDataList to fill a new BindingSource from the
            /// order, then returns how many lines it holds.
            /// </summary>
            public static int Merged(object order)
            {
                BindingSource lines = new BindingSource();
                MergeDataList<Line>(order, lines);
                return lines.Count;
            }
        }

        [Fact]
        public void ParentTypesOfTheSameNameInTwoNamespacesKeepTheirOwnLists()
        {
            // The counts 1 and 2 show each Order type's own list was used despite the shared name.
            Assert.Equal(1, LineEditor.Merged(new North.Order()));
            Assert.Equal(2, LineEditor.Merged(new South.Order()));
        }

        [Fact]
        public void LaytimeShincShexRowsQueueForCommitAndTheirTextSkipsEmptyParts()
        {
            // The static change queue is cleared before and after, so only this row is counted and
            // nothing is left for other tests.
            SqlObjectHandler.Clear();
            try
            {
                // The test expects constructing with true to leave a pending change.
                new Zenvedex.Database.CRUD.LaytimeShincShex(true);
                Assert.True(SqlObjectHandler.HasChanges());
            }
            finally
            {
                SqlObjectHandler.Clear();
            }
            // An empty DayTo ends the text after the from part.
            Assert.Equal("SHEX FRI 17:00", new LaytimeShincShexValue { Type = "SHEX", DayFrom = "FRI", TimeFrom = "17:00", DayTo = "" }.ToString());
            // With DayTo set, an empty TimeTo is shown as 00:00.
            Assert.Equal("SHEX FRI 17:00 to MON 00:00", new LaytimeShincShexValue { Type = "SHEX", DayFrom = "FRI", TimeFrom = "17:00", DayTo = "MON", TimeTo = "" }.ToString());
        }

        [Fact]
        public void UserMacrosAreReplacedInEverySpelling()
        {
            // The signed-in user's name in single quotes, which is what each @user spelling is
            // expected to become.
            string me = "'" + SignIn.Username + "'";
            // Both the bare @user and the quoted '@USER' become one quoted name, with no doubled
            // quotes.
            Assert.Equal(me + " OR " + me, Parameters.Replace("@user OR '@USER'"));
            Assert.Equal("Owner='bob' OR Creator='bob'", Parameters.ReplaceUserName("Owner='@user' OR Creator=@USER", "bob"));
            string code = "(SELECT Usr.Code FROM Usr WITH (NOLOCK) WHERE Usr.Person = 7)";
            // ReplaceUserID puts a subquery in place of either spelling, with the person number 7
            // inside it, and drops the surrounding quotes.
            Assert.Equal(code + " OR " + code, Parameters.ReplaceUserID("@user OR '@USER'", 7));
            // Named parameters match regardless of case and lose their quotes, so B='@V1' becomes
            // B=5.
            Assert.Equal("A=5 OR B=5", Parameters.Replace("@v1", "A=@v1 OR B='@V1'", "5"));

            // The V versions must give the same results for the same inputs.
            Assert.Equal(me + " OR " + me, V.Data.Obsolete.Parameters.Replace("@user OR '@USER'"));
            Assert.Equal("Owner='bob' OR Creator='bob'", V.Data.Obsolete.Parameters.ReplaceUserName("Owner='@user' OR Creator=@USER", "bob"));
            Assert.Equal(code + " OR " + code, V.Data.Obsolete.Parameters.ReplaceUserID("@user OR '@USER'", 7));
            Assert.Equal("A=5 OR B=5", V.Data.Obsolete.Parameters.Replace("@v1", "A=@v1 OR B='@V1'", "5"));
        }

        [Fact]
        public void ErrorTextsReadWell()
        {
            // The "[SQL Server]" prefix is stripped from the error text.
            Assert.Equal("Login failed", DatabaseError.Parse("[SQL Server]Login failed"));
            Assert.Equal("Login failed", V.Database.DatabaseError.Parse("[SQL Server]Login failed"));
            // The message names the operation and the table even when the inner exception is null.
            Assert.Equal("An error occurred while performing a Delete on Orders", new TransactionFailedException(null, SqlObjectHandler.Type.Delete, "Orders").Message);
            Assert.Equal("An error occurred while performing a Delete on Orders", new V.Database.TransactionFailedException(null, V.Database.Tools.SqlObjectHandler.Type.Delete, "Orders").Message);
            // The exception's message has to stand on its own line within the custom message.
            Assert.Contains("\nnever thrown\n", CustomMessage.Exception(new[] { "Saving" }, new InvalidOperationException("never thrown")));
        }

        [Fact]
        public void TheSavedLogReportKeepsEveryLetter()
        {
            DefaultLogReport report = new DefaultLogReport();
            // The umlaut checks that no characters are lost when the report is saved.
            report.LogItems.Add(new DefaultLogger.DefaultLogItem(new DateTime(2024, 3, 5), "TestSource", "Zahlung an Müller", LogType.Warning));
            using (UnhandledExceptionEmailDialog dialog = new UnhandledExceptionEmailDialog(report) { AppName = "TestReport" })
            {
                // The expected message text is exactly the log item's text.
                Assert.Equal("Zahlung an Müller", VOpsClientTests.DesktopLogReportMessage(
                    () => Screen.WithModal(() => dialog.ShowDialog(), window => Screen.Named<SimpleButton>(window, "simpleButtonOK").PerformClick())));
            }
        }

        [Fact]
        public void UpdateProgressOpensStepsAndClosesWhenAllWentWell()
        {
            // Two steps in total.
            UpdateProgress progress = new UpdateProgress { ProgressMax = 2 };
            progress.Show();
            Screen.Pump();
            // Progress records the step's text as Topic.
            progress.Progress("Copying");
            Assert.Equal("Copying", progress.Topic);
            progress.ShowProgress();
            // The test expects ShowProgress to close and dispose the form once the step went well.
            Assert.True(progress.IsDisposed);
        }
    }
}
