/*
 * Drives the library's dialogs, data-binding containers, tab and grid controls, grid cell editors
 * and entry controls on a live Windows Forms message loop. The Screen helpers show the forms, pump
 * messages, answer message boxes and handle modal windows that open while an action runs. Each
 * test builds its own controls and forms. Tests that touch shared state put it back in finally
 * blocks, as with the validation list and the registered object creators, or use a fresh
 * GUID-based name, so saved dialog positions and grid layouts from other runs are not seen. Small
 * nested model and control classes supply the parent objects, list accessors and overridden
 * read/write hooks that the containers are expected to find and call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using Xunit;
using Zenvedex.Data.Types;
using Zenvedex.Runtime;
using Zenvedex.UI.Controls;
using Zenvedex.UI.Controls.GridCellEditors;
using Zenvedex.UI.Data;
using Zenvedex.UI.Dialogs;
using ZvxComboBox = Zenvedex.UI.Controls.ComboBox;
using ZvxDecimal = Zenvedex.UI.Controls.Decimal;
using ZvxGridControl = Zenvedex.UI.Controls.GridControl;
using ZvxTextEdit = Zenvedex.UI.Controls.TextEdit;
using Validation = Zenvedex.Runtime.Tools.Validation;

namespace Zenvedex.Tests
{
    /// <summary>001's UI jobs (controls, grid cell editors, grid and tabs, data containers, dialogs) on the virtual screen, with no SQL Server logon.</summary>
    public class ZenvedexControlsTests
    {
        /// <summary>
        /// Gives each dialog a unique AppName built from a new GUID, so anything kept under that
        /// name starts fresh for every test. A dialog with no name warns when it loads, as the test
        /// after next shows.
        /// </summary>
        private static ZenvedexDialogBase Dialog()
        {
            return new ZenvedexDialogBase { AppName = "ZvxDialog" + Guid.NewGuid().ToString("N") };
        }

        // ---- dialog base, progress form, message boxes ----

        [Fact]
        public void DialogClosesOnOkOrCancelUnlessValidationCancelsOrAutoCloseIsOff()
        {
            ZenvedexDialogBase dialog = Dialog();
            // A validation handler that sets Cancel keeps the dialog open with DialogResult still
            // None. Once the handler is removed, OK sets the result and disposes the form.
            ZenvedexDialogBase.ValidateOnOkButtonClickDelegate refuse = (s, e) => e.Cancel = true;
            dialog.ValidateOnOkButtonClick += refuse;
            dialog.Show();
            Screen.Pump();
            Screen.Named<SimpleButton>(dialog, "simpleButtonOK").PerformClick();
            Assert.False(dialog.IsDisposed);
            Assert.Equal(DialogResult.None, dialog.DialogResult);
            dialog.ValidateOnOkButtonClick -= refuse;
            Screen.Named<SimpleButton>(dialog, "simpleButtonOK").PerformClick();
            Assert.Equal(DialogResult.OK, dialog.DialogResult);
            Assert.True(dialog.IsDisposed);

            // With AutoCloseOnClick off, OK still asks the validation handler once, but neither
            // button closes the dialog. Turning it back on lets Cancel close it with
            // DialogResult.Cancel.
            int asked = 0;
            ZenvedexDialogBase manual = Dialog();
            manual.AutoCloseOnClick = false;
            manual.ValidateOnOkButtonClick += (s, e) => asked++;
            manual.Show();
            Screen.Pump();
            Screen.Named<SimpleButton>(manual, "simpleButtonOK").PerformClick();
            Screen.Named<SimpleButton>(manual, "simpleButtonCancel").PerformClick();
            Assert.Equal(1, asked);
            Assert.False(manual.IsDisposed);
            manual.AutoCloseOnClick = true;
            Screen.Named<SimpleButton>(manual, "simpleButtonCancel").PerformClick();
            Assert.Equal(DialogResult.Cancel, manual.DialogResult);
            Assert.True(manual.IsDisposed);
        }

        [Fact]
        public void DialogWithoutAnApplicationNameWarnsWhenItLoads()
        {
            using (ZenvedexDialogBase dialog = new ZenvedexDialogBase())
            {
                // The warning is a modal message box raised during Show, so Show and the pump run
                // inside Answering, which clicks OK. Exactly one box is expected.
                string[] shown = Screen.Answering(() => { dialog.Show(); Screen.Pump(); }, DialogResult.OK);
                Assert.Contains("application name could not been initialized", Assert.Single(shown));
            }
        }

        [Fact]
        public void ButtonsAreLaidOutLeftRightOrCentredForTheButtonsShown()
        {
            using (ZenvedexDialogBase dialog = Dialog())
            {
                dialog.Show();
                Screen.Pump();
                SimpleButton ok = Screen.Named<SimpleButton>(dialog, "simpleButtonOK");
                SimpleButton cancel = Screen.Named<SimpleButton>(dialog, "simpleButtonCancel");
                // A 12 px margin, a 6 px gap, both buttons as wide as Cancel (scaled with the font).
                int width = ok.Parent.Width;
                int button = cancel.Width;
                Assert.Equal(new[] { 12, 12 + button + 6 }, new[] { ok.Left, cancel.Left });

                dialog.ButtonAlign = ButtonAlignment.Right;
                // Right alignment mirrors the layout from the right edge. With a parent 300 wide
                // and buttons 75 wide, OK sits at 300-12-150-6 = 132 and Cancel at 300-12-75 =
                // 213.
                Assert.Equal(new[] { width - 12 - 2 * button - 6, width - 12 - button }, new[] { ok.Left, cancel.Left });
                Assert.Equal(AnchorStyles.Bottom | AnchorStyles.Right, ok.Anchor);

                dialog.ButtonAlign = ButtonAlignment.Center;
                // The pair's total width, 2*button+6, is centred and truncated to int. With width
                // 300 and button 75 that is (int)(150-78) = 72 for OK and 72+75+6 = 153 for
                // Cancel.
                Assert.Equal((int)(width / 2.0 - (2 * button + 6) / 2.0), ok.Left);
                Assert.Equal(ok.Left + button + 6, cancel.Left);

                // With one button shown it alone is placed; Cancel takes OK's place when OK is hidden.
                dialog.ShowButtons = ButtonsToShow.Cancel;
                Assert.False(ok.Visible);
                // A lone button is centred on its own width: (int)(150-37.5) = 112 for the same
                // numbers. Right alignment puts it 12 px from the edge.
                Assert.Equal((int)(width / 2.0 - button / 2.0), cancel.Left);
                dialog.ButtonAlign = ButtonAlignment.Right;
                Assert.Equal(width - 12 - button, cancel.Left);
                dialog.ShowButtons = ButtonsToShow.OK;
                Assert.True(ok.Visible);
                Assert.False(cancel.Visible);
                Assert.Equal(width - 12 - button, ok.Left);
            }
        }

        [Fact]
        public void UserControlIsShownUnderItsHeadingAndTheDialogKeepsItsPosition()
        {
            string name = "VoyageDetails" + Guid.NewGuid().ToString("N");
            ZenvedexUserControl details = new ZenvedexUserControl { Name = name, Heading = "Voyage details", Size = new Size(300, 120) };
            DialogResult result = DialogResult.None;
            // ShowUserControl runs modally, so the handler runs from the timer tick while the
            // dialog is open. It checks that the form took the heading as its caption, the control
            // docked in with its group box hidden, and Cancel shows the given caption. It then
            // moves the form and clicks OK.
            Screen.WithModal(() => result = ZenvedexDialogBase.ShowUserControl(null, details, "Save", "Close"), form =>
            {
                Assert.Equal("Voyage details", form.Text);
                Assert.Equal(FormBorderStyle.SizableToolWindow, form.FormBorderStyle);
                Assert.Same(form, details.Parent);
                Assert.Equal(DockStyle.Fill, details.Dock);
                Assert.False(details.ShowGroupBox);
                Assert.Equal("Close", Screen.Named<SimpleButton>(form, "simpleButtonCancel").Text);
                form.Location = new Point(123, 87);
                Screen.Named<SimpleButton>(form, "simpleButtonOK").PerformClick();
            });
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(DockStyle.None, details.Dock);

            // The position was saved under the control's name and is restored by the next dialog.
            Point reopened = Point.Empty;
            // Only the Name matches the first control. The new control's dialog opens at the saved
            // location, and closing the form without a button yields Cancel.
            Screen.WithModal(() => result = ZenvedexDialogBase.ShowUserControl(null, new ZenvedexUserControl { Name = name }), form =>
            {
                reopened = form.Location;
                form.Close();
            });
            Assert.Equal(DialogResult.Cancel, result);
            Assert.Equal(new Point(123, 87), reopened);
        }

        [Fact]
        public void ProgressFormAddsStepsStepsFromAnyThreadAndHidesWhenFinished()
        {
            using (ProgressForm progress = new ProgressForm())
            {
                progress.Show();
                Screen.Pump();
                ProgressBarControl bar = Screen.All<ProgressBarControl>(progress).Single();
                // AddSteps accumulates, so 10 and then 5 give a Maximum of 15.
                progress.AddSteps(10);
                progress.AddSteps(5);
                Assert.Equal(15, bar.Properties.Maximum);

                // Step runs on a worker thread while this loop keeps pumping messages, so a Step
                // that marshals onto the UI thread can finish. Blocking with Wait would then
                // deadlock. Any failure surfaces in worker.Exception.
                Task worker = Task.Run(() => progress.Step());
                while (!worker.IsCompleted)
                {
                    Application.DoEvents();
                }
                Assert.Null(worker.Exception);
                progress.Step();
                // One step from the worker plus one here give Position 2.
                Assert.Equal(2, bar.Position);

                // Finish fills the bar and hides it.
                progress.Finish();
                Assert.Equal(15, bar.Position);
                Assert.False(progress.Visible);
            }
        }

        [Fact]
        public void FailedTransactionAsksWhetherToSendTheErrorToSupport()
        {
            // Handle raises a Yes/No message box, which is answered No. The single box must name
            // the operation type and the table, ask about sending the error on, and carry the
            // database error caption.
            Zenvedex.Database.TransactionFailedException failure = new Zenvedex.Database.TransactionFailedException(null, Zenvedex.Database.Tools.SqlObjectHandler.Type.Commit, "Orders");
            string[] shown = Screen.Answering(failure.Handle, DialogResult.No);
            Assert.Contains("An error occurred while performing a Commit on Orders", Assert.Single(shown));
            Assert.Contains("Do you want to send this error message to Contoso Support?", shown[0]);
            Assert.Contains("Database Error", shown[0]);
        }

        // ---- data-binding containers ----

        public class Voyage
        {
            public string Name { get; set; }

            public string Port { get; set; }

            /// <summary>
            /// Returns Name so the Calls log reads as voyage names, e.g. "add New for 2".
            /// </summary>
            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// Parent object with a child list and add/remove methods named after that list, which the
        /// binding source is expected to use. Adds and removes made through the methods are logged
        /// in Calls; direct changes to Voyages are not logged.
        /// </summary>
        public class Charter
        {
            public readonly List<Voyage> Voyages = new List<Voyage>();
            public readonly List<string> Calls = new List<string>();

            public List<Voyage> CharterID_Voyage_list
            {
                get { return Voyages; }
            }

            /// <summary>
            /// Logs before adding. The test expects exactly one add and one remove in Calls.
            /// </summary>
            public void CharterID_Voyage_list_add(Voyage voyage)
            {
                Calls.Add("add " + voyage);
                Voyages.Add(voyage);
            }

            public void CharterID_Voyage_list_remove(Voyage voyage)
            {
                Calls.Add("remove " + voyage);
                Voyages.Remove(voyage);
            }
        }

        /// <summary>
        /// Parent whose VoyageID property holds the Voyage that VoyageEditor is expected to pick
        /// out when a whole Fixture is set as its EditValue.
        /// </summary>
        public class Fixture
        {
            public Voyage VoyageID { get; set; }
        }

        /// <summary>
        /// Records each object handed to ReadValues and WriteValues, and exposes the protected
        /// helpers GetParentEditValue and MergeDataList to the tests.
        /// </summary>
        private class VoyageEditor : ZenvedexDataControl
        {
            public readonly List<object> Read = new List<object>();
            public readonly List<object> Written = new List<object>();

            /// <summary>
            /// Declares Voyage as the edited type. A Voyage is then edited directly, and from a
            /// Fixture the Voyage-typed property is taken.
            /// </summary>
            protected internal override Type EditValueObjectType
            {
                get { return typeof(Voyage); }
            }

            protected override void ReadValues(object obj)
            {
                Read.Add(obj);
            }

            protected override void WriteValues(object obj)
            {
                Written.Add(obj);
            }

            public Fixture ParentFixture()
            {
                return GetParentEditValue<Fixture>();
            }

            public static void Merge(object parent, BindingSource source)
            {
                MergeDataList<Voyage>(parent, source);
            }
        }

        /// <summary>
        /// Puts two plain text boxes inside the panel's group control, so tests can watch their
        /// Enabled state, and exposes the group caption.
        /// </summary>
        private class CargoPanel : ZenvedexUserControl
        {
            public readonly Control Grade = new System.Windows.Forms.TextBox();
            public readonly Control Quantity = new System.Windows.Forms.TextBox();

            public CargoPanel()
            {
                groupControlMain.Controls.Add(Grade);
                groupControlMain.Controls.Add(Quantity);
            }

            public string Caption
            {
                get { return groupControlMain.Text; }
            }
        }

        [Fact]
        public void SelectingAUserControlEnablesItsFieldsAndHandlersMayKeepSomeOut()
        {
            // The heading carries stray spaces: "  Cargo " is shown trimmed as "Cargo", and with
            // four leading spaces once Selectable is on.
            CargoPanel panel = new CargoPanel { Heading = "  Cargo " };
            using (Form form = Screen.Show(panel))
            {
                Assert.Equal("Cargo", panel.Caption);
                panel.Selectable = true;
                Assert.Equal("    Cargo", panel.Caption);
                int changes = 0;
                panel.SelectedChanged += (s, e) => changes++;

                panel.Selected = true;
                Assert.True(panel.Grade.Enabled && panel.Quantity.Enabled);
                panel.Selected = false;
                Assert.False(panel.Grade.Enabled || panel.Quantity.Enabled);
                // Setting the same value again still raises the change, so the state is applied again.
                panel.Selected = false;
                // Three raises are counted: true, false and the repeated false.
                Assert.Equal(3, changes);

                // A ControlStateChange handler may add controls to IgnoreControls. Quantity then
                // keeps its earlier disabled state while Grade is enabled.
                panel.ControlStateChange += (s, e) => e.IgnoreControls.Add(panel.Quantity);
                panel.Selected = true;
                Assert.True(panel.Grade.Enabled);
                Assert.False(panel.Quantity.Enabled);
                // Handlers accumulate. With Handled set, the panel changes no fields, so Grade
                // stays enabled after Selected goes false.
                panel.ControlStateChange += (s, e) => e.Handled = true;
                panel.Selected = false;
                Assert.True(panel.Grade.Enabled);
            }
        }

        [Fact]
        public void DataControlEditsTheObjectNamedByTheParentAndWritesItBackOnValidation()
        {
            // Setting the Fixture reads its VoyageID, because the editor edits Voyage. Validating
            // the form writes that same Voyage back.
            Fixture fixture = new Fixture { VoyageID = new Voyage { Name = "V1" } };
            VoyageEditor editor = new VoyageEditor();
            ZenvedexUserControl host = new ZenvedexUserControl();
            host.Controls.Add(editor);
            using (Form form = Screen.Show(host))
            {
                editor.EditValue = fixture;
                Assert.Same(fixture.VoyageID, Assert.Single(editor.Read));
                Assert.True(form.ValidateChildren());
                Assert.Same(fixture.VoyageID, Assert.Single(editor.Written));

                // An object of the edited type itself is edited directly; any other object is refused.
                Voyage alone = new Voyage { Name = "V2" };
                editor.EditValue = alone;
                Assert.Same(alone, editor.Read[1]);
                Assert.Throws<ZenvedexException>(() => editor.EditValue = "not a voyage");

                // Before the host has an EditValue, GetParentEditValue throws
                // NullReferenceException. After the host gets the Fixture, it returns that
                // Fixture.
                Assert.Throws<NullReferenceException>(() => editor.ParentFixture());
                host.EditValue = fixture;
                Assert.Same(fixture, editor.ParentFixture());
            }
        }

        /// <summary>
        /// Object creator the binding source consults on AddNew. It only builds Voyages, named
        /// after how many voyages the parent already holds, e.g. "New for 2" with two present. For
        /// any other type it returns null.
        /// </summary>
        private sealed class VoyageCreator : IObjectCreator
        {
            public object CreateNew(Type t, object forObject)
            {
                return t == typeof(Voyage) ? new Voyage { Name = "New for " + ((Charter)forObject).Voyages.Count } : null;
            }
        }

        [Fact]
        public void BindingSourceCreatesAndRemovesChildrenThroughTheParentObject()
        {
            Charter charter = new Charter();
            charter.Voyages.Add(new Voyage { Name = "V1" });
            charter.Voyages.Add(new Voyage { Name = "V2" });
            // The DataSource is set to the type, then Merge fills the source from the charter's
            // voyage list. The add method is not called, so Calls stays empty.
            ZenvedexBindingSource source = new ZenvedexBindingSource { DataSource = typeof(Voyage) };
            VoyageEditor.Merge(charter, source);
            Assert.Equal(new[] { "V1", "V2" }, source.Cast<Voyage>().Select(v => v.Name).ToArray());
            Assert.Empty(charter.Calls);

            VoyageCreator creator = new VoyageCreator();
            // Registered creators are static, so this one is deregistered in finally to leave
            // other tests unaffected.
            ZenvedexBindingSource.RegistorObjectCreator(creator);
            try
            {
                // AddNew asks the creator, then adds through the parent's add method. The new
                // voyage becomes charter.Voyages[2], and "add New for 2" is logged.
                Voyage added = (Voyage)source.AddNew();
                Assert.Equal("New for 2", added.Name);
                Assert.Same(added, charter.Voyages[2]);
            }
            finally
            {
                ZenvedexBindingSource.DeregistorObjectCreator(creator);
            }
            // The handlers are asked before the parent loses the item; a cancel keeps it in both.
            source.RemovingItem += (s, e) => e.Cancel = ((Voyage)e.Item).Name == "V1";
            // Removing V1 is cancelled, which leaves three items in both the source and the parent
            // and logs nothing. RemoveAt(1) then removes V2 from both through the remove method.
            source.Remove(source[0]);
            Assert.Equal(3, source.Count);
            Assert.Equal(new[] { "V1", "V2", "New for 2" }, charter.Voyages.Select(v => v.Name).ToArray());
            source.RemoveAt(1);
            Assert.Equal(new[] { "V1", "New for 2" }, source.Cast<Voyage>().Select(v => v.Name).ToArray());
            Assert.Equal(new[] { "add New for 2", "remove V2" }, charter.Calls.ToArray());
        }

        public class Fee { }

        /// <summary>
        /// FeeID holds the overridable Fee. FeeID_override is the flag expected to stay false when
        /// an override is cancelled.
        /// </summary>
        public class Hire
        {
            public Fee FeeID { get; set; }
            public bool FeeID_override { get; set; }
        }

        /// <summary>
        /// Minimal overridable control over Fee, with empty read/write hooks, that exposes its
        /// override check box.
        /// </summary>
        private class FeeEditor : ZenvedexOverridableControl
        {
            protected internal override Type EditValueObjectType { get { return typeof(Fee); } }
            protected override void ReadValues(object obj) { }
            protected override void WriteValues(object obj) { }
            public CheckEdit Box { get { return checkEditOverride; } }
        }

        [Fact]
        public void OverrideCancelledByASubscriberPutsTheBoxBackWithoutAsking()
        {
            Hire hire = new Hire { FeeID = new Fee() };
            FeeEditor editor = new FeeEditor();
            using (Form form = Screen.Show(editor))
            {
                editor.EditValue = hire;
                int changes = 0;
                // Only the first OverrideChanged sets CancelOverride, because changes++ == 0 is
                // true just once. The box must uncheck with no message box, so Answering returns
                // no texts, and the flag on Hire stays false.
                editor.OverrideChanged += (s, e) => e.CancelOverride = changes++ == 0;
                Assert.Empty(Screen.Answering(() => editor.Box.Checked = true, DialogResult.No));
                Assert.False(editor.Box.Checked);
                Assert.False(hire.FeeID_override);
            }
        }

        // ---- tab controls, grid ----

        [Fact]
        public void ReducedHeaderSizeWrapsTheTabsEightyPixelsEarlier()
        {
            int[] pageTops = new int[2];
            for (int i = 0; i < 2; i++)
            {
                // The two passes differ only in ReducedHeaderSize. Each records the top of the
                // first page, which moves down when the tab headers need a second row.
                ZenvedexTabControl tabs = new ZenvedexTabControl { ReducedHeaderSize = i == 1, Bounds = new Rectangle(0, 0, 360, 200) };
                using (Form form = new Form { Width = 500, Height = 300 })
                {
                    form.Controls.Add(tabs);
                    foreach (string name in new[] { "Voyage", "Cargo", "Costs" })
                    {
                        tabs.TabPages.Add(name).TabPageWidth = 100;
                    }
                    form.Show();
                    Screen.Pump();
                    pageTops[i] = tabs.TabPages[0].Top;
                }
            }
            // Three 112 px tabs fit one row of 360 px but not of 280 px.
            Assert.True(pageTops[1] > pageTops[0], string.Join(",", pageTops));
        }

        [Fact]
        public void GridLayoutIsSavedPerDialogUserAndViewAndRestoredOnTheNextLoad()
        {
            // One app name per run, shared by both passes, so the second dialog loads the layout
            // the first one saved.
            string app = "ZvxGrid" + Guid.NewGuid().ToString("N");
            bool[] shown = new bool[2];
            for (int i = 0; i < 2; i++)
            {
                using (ZenvedexDialogBase dialog = new ZenvedexDialogBase { AppName = app, Size = new Size(500, 300) })
                {
                    ZvxGridControl grid = new ZvxGridControl { Dock = DockStyle.Fill };
                    // Both passes use the same view name, since the layout is kept per view.
                    GridView view = new GridView { Name = "gridViewVoyages" };
                    grid.MainView = view;
                    view.Columns.AddVisible("Name");
                    view.Columns.AddVisible("Port");
                    grid.DataSource = new List<Voyage> { new Voyage { Name = "V1" } };
                    dialog.Controls.Add(grid);
                    dialog.Show();
                    Screen.Pump();
                    // Checks whether a visible Port column appears in the underlying DataGridView
                    // that shows the rows.
                    shown[i] = Screen.Rows(grid).Columns.Cast<DataGridViewColumn>().Any(column => column.Visible && column.HeaderText == "Port");
                    if (i == 0)
                    {
                        // Hides Port and toggles mouse capture on the grid before closing. The
                        // second pass expects Port hidden, so the layout in force at close is what
                        // gets saved.
                        view.Columns[1].Visible = false;
                        grid.Capture = true;
                        grid.Capture = false;
                    }
                    dialog.Close();
                }
            }
            Assert.Equal(new[] { true, false }, shown);
        }

        [Fact]
        public void GridShowsDatesWithTheInvariantFormatsAndTheMinimumAsEmpty()
        {
            ZvxGridControl grid = new ZvxGridControl();
            GridColumn plain = new GridColumn();
            GridColumn dateOnly = new GridColumn { ColumnEdit = new RepositoryItemDateTimeEditor { AcceptsTime = false } };
            DateTime when = new DateTime(2024, 3, 5, 14, 30, 0);
            // Calls the grid's display-text handler directly with a fresh event whose DisplayText
            // starts as "raw", and returns what the handler leaves there.
            Func<GridColumn, object, string> text = (column, value) =>
            {
                CustomColumnDisplayTextEventArgs e = new CustomColumnDisplayTextEventArgs(0, column, value, "raw");
                grid.GridControl_CustomColumnDisplayText(grid, e);
                return e.DisplayText;
            };
            // Dates use the helper formats with the invariant culture: date and time for a plain
            // column, and date only when the column's editor does not accept time.
            // DateTime.MinValue shows as empty, and a non-date value keeps "raw".
            Assert.Equal(when.ToString(DateTimeHelper.StringDateTimeFormat(), System.Globalization.CultureInfo.InvariantCulture), text(plain, when));
            Assert.Equal(when.ToString(DateTimeHelper.StringDateFormat(), System.Globalization.CultureInfo.InvariantCulture), text(dateOnly, when));
            Assert.Equal("", text(plain, DateTime.MinValue));
            Assert.Equal("raw", text(plain, "not a date"));
        }

        // ---- grid cell editors ----

        [Fact]
        public void DecimalCellItemSharesOneEditorAndShowsItsValueAsText()
        {
            // CreateEditor hands back one shared editor, even from a copy made with Assign. Null
            // displays as an empty string.
            RepositoryItemDecimalEditor item = new RepositoryItemDecimalEditor();
            BaseEdit editor = item.CreateEditor();
            Assert.Same(editor, item.CreateEditor());
            RepositoryItemDecimalEditor copy = new RepositoryItemDecimalEditor();
            copy.Assign(item);
            Assert.Same(editor, copy.CreateEditor());
            Assert.Equal("", item.GetDisplayText(null));
            Assert.Equal("12.5", item.GetDisplayText(12.5m));
        }

        [Fact]
        public void MoneyCellEditorCopiesTheValueAndItsViewInfoShowsIt()
        {
            RepositoryItemMoneyEditor item = new RepositoryItemMoneyEditor();
            // Looks up the registration under the item's EditorTypeName. Its CreateViewInfo is
            // used below for the display text.
            EditorClassInfo info = EditorRegistrationInfo.Default.Editors[item.EditorTypeName];
            MoneyEditor editor = (MoneyEditor)item.CreateEditor();
            // Unlike the decimal item, each CreateEditor call yields a new editor.
            Assert.NotSame(editor, item.CreateEditor());

            MoneyValue freight = new MoneyValue(1250.5m, "USD");
            editor.EditValue = freight;
            // Setting EditValue stores a copy rather than the MoneyValue given, keeping the amount
            // and currency, and the inner Money control shows the amount. Null leaves a MoneyValue
            // whose Value is null.
            Assert.NotSame(freight, editor.EditValue);
            Assert.Equal(1250.5m, editor.MoneyValue.Value);
            Assert.Equal("USD", editor.MoneyValue.Currency);
            Assert.Equal(1250.5m, Screen.All<Money>(editor).Single().Value);
            editor.EditValue = null;
            Assert.Null(editor.MoneyValue.Value);

            DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo view = info.CreateViewInfo(item);
            Assert.IsType<MoneyEditViewInfo>(view);
            view.EditValue = freight;
            // After UpdateEditValue, DisplayText is the MoneyValue's ToString. A null EditValue
            // shows as empty.
            view.UpdateEditValue();
            Assert.Equal(freight.ToString(), view.DisplayText);
            view.EditValue = null;
            Assert.Equal("", view.DisplayText);
        }

        // ---- data-entry controls (no delta field: no logon) ----

        [Fact]
        public void MandatoryTextAndComboFieldsAreListedForValidationUntilFilled()
        {
            // The validation list is static, so the test installs its own ArrayList and puts null
            // back in finally.
            ArrayList list = new ArrayList();
            Zenvedex.UI.Controls.Tools.Init.ValidationList = list;
            try
            {
                Panel page = new Panel();
                // Neither field may be empty, and the combo also checks its text against its
                // Items.
                ZvxTextEdit vessel = new ZvxTextEdit { Name = "txtVessel", EmptyAllowed = false };
                ZvxComboBox port = new ZvxComboBox { Name = "cboPort", EmptyAllowed = false, ValidateAgainstList = true };
                foreach (string item in new[] { "Bergen", "Oslo", "Tromso" }) port.Items.Add(item);
                page.Controls.Add(vessel);
                page.Controls.Add(port);
                using (Form form = Screen.Show(page))
                {
                    form.ValidateChildren();
                    // Each failing field adds one entry in control order, with its Name and a
                    // Route that runs from the page (the form's direct child) down to the control.
                    Assert.Equal(new[] { "txtVessel", "cboPort" }, list.Cast<Validation>().Select(v => v.Name).ToArray());
                    Assert.Equal(new object[] { page, vessel }, ((Validation)list[0]).Route.ToArray());
                    Assert.False(vessel.Valid || port.Valid);

                    vessel.Text = "Aurora";
                    // "oslo" passes the list check, so the match ignores case. Filled fields drop
                    // out of the list.
                    port.Text = "oslo";
                    form.ValidateChildren();
                    Assert.Empty(list);
                    Assert.True(vessel.Valid && port.Valid);

                    // Text that is not in the list fails validation.
                    port.Text = "Hamburg";
                    form.ValidateChildren();
                    Assert.False(port.Valid);
                    // A list filled by hand is kept when the combo is reset without a lookup.
                    port.ResetAndPrefill();
                    Assert.Equal(3, port.Items.Count);
                }
            }
            finally
            {
                Zenvedex.UI.Controls.Tools.Init.ValidationList = null;
            }
        }

        [Fact]
        public void DecimalParsesTypedTextAndFormatsItsValue()
        {
            // DecimalPlaces 2 formats Value with "n2", e.g. 1234.5 as 1,234.50 in a culture that
            // groups with commas.
            ZvxDecimal amount = new ZvxDecimal { DecimalPlaces = 2 };
            using (Form form = Screen.Show(amount))
            {
                System.Windows.Forms.TextBox typing = Screen.All<System.Windows.Forms.TextBox>(amount).Single();
                amount.Value = 1234.5m;
                Assert.Equal(1234.5m.ToString("n2"), amount.Text);
                // Typed text is parsed in the current culture. Invalid text marks the field
                // invalid but keeps the last good Value, and empty text gives null while empty is
                // allowed.
                typing.Text = (-12.25m).ToString();
                Assert.Equal(-12.25m, amount.Value);
                Assert.True(amount.Valid);
                typing.Text = "abc";
                Assert.False(amount.Valid);
                Assert.Equal(-12.25m, amount.Value);
                typing.Text = "";
                Assert.Null(amount.Value);

                // With EmptyAllowed off, a null Value becomes 0.
                amount.EmptyAllowed = false;
                amount.Value = null;
                Assert.Equal(0m, amount.Value);
                // Text that is no number keeps the focus in a field that may not be empty.
                typing.Text = "abc";
                Assert.False(form.ValidateChildren());
                amount.Format = "g";
                amount.DecimalPlaces = 0;
                // A whole-number field drops a typed character that is not part of a number.
                typing.Text = "42x";
                Assert.Equal(42m, amount.Value);
                Assert.True(amount.Valid);
                // CustomFormat follows DecimalPlaces, so three places give "#,##0.000".
                Assert.Equal("#,##0.000", new ZvxDecimal { DecimalPlaces = 3 }.CustomFormat);
            }
        }

        [Fact]
        public void LaycanKeepsOnlyDatesAndDateRanges()
        {
            // A single date sets LaycanFrom and leaves LaycanTo at DateTime.MinValue, while "from
            // - to" sets both. Text with no date, or with three parts, is refused, and the
            // previous range text remains.
            Laycan laycan = new Laycan();
            using (Form form = Screen.Show(laycan))
            {
                laycan.Text = "20 Apr 2024";
                Assert.Equal(new DateTime(2024, 4, 20), laycan.LaycanFrom.Date);
                Assert.Equal(DateTime.MinValue, laycan.LaycanTo);
                laycan.Text = "2 Mar 2024 - 12 Mar 2024";
                Assert.Equal(new DateTime(2024, 3, 2), laycan.LaycanFrom.Date);
                Assert.Equal(new DateTime(2024, 3, 12), laycan.LaycanTo.Date);
                foreach (string wrong in new[] { "no date", "1 - 2 - 3" })
                {
                    laycan.Text = wrong;
                    Assert.Equal("2 Mar 2024 - 12 Mar 2024", laycan.Text);
                }
            }
        }
    }
}
