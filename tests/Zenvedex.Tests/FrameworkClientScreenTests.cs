/*
 * Drives Framework.Client controls inside a DockContainer shown through the Screen helper. Each
 * control opens as a modeless window through Window, and user input is simulated by invoking
 * Control's protected handlers by reflection, with a message pump after each step. Dialogs raised
 * during a step are answered through Screen.Answering, and the tests count and inspect the
 * messages it returns. The start-up test seeds the in-memory user configuration proxy under a
 * fresh session, starts the application and reads the resulting global wildcard. Afterwards it
 * restores the static settings it touched.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using Xunit;
using Zenvedex.nTier.Framework.Client.Common;
using Zenvedex.nTier.Framework.Client.Controls;
using Zenvedex.nTier.Framework.Client.Dialogs;
using Zenvedex.nTier.Framework.Client.UI.Common;
using Zenvedex.nTier.Framework.Shared.Communication;
using Zenvedex.nTier.VOps.Client.Configuration;
using Zenvedex.nTier.VOps.Client.UIFramework.Common;
using ConfigModule = Zenvedex.nTier.VOps.Shared.ConfigSettingEnums.ConfigModule;
using Setting = Zenvedex.nTier.VOps.Shared.ConfigSettingEnums.SSLUserConfigSetting;

namespace Zenvedex.Tests
{
    /// <summary>002 Framework.Client's screens as ShowAsWindow shows them (grid, close and save, search, documents, manage and main screens), mandatory labels, and 004's start-up settings.</summary>
    public class FrameworkClientScreenTests
    {
        /// <summary>
        /// Rows for the grid tests. PaidAmount is the column given a total, and Amount is the
        /// column sorted on.
        /// </summary>
        public class PaymentDTO : DTOBase
        {
            public string Payee { get; set; }
            public decimal Amount { get; set; }
            public decimal PaidAmount { get; set; }
        }

        private static List<PaymentDTO> Payments()
        {
            // Each code gives a payee letter and a one-digit amount. For example, "A5" gives Payee
            // "A" and Amount '5' - '0' = 5. The list order is A, B, C, D, so sorting by Amount
            // shows C(1), B(3), A(5), D(7).
            return new[] { "A5", "B3", "C1", "D7" }.Select(p => new PaymentDTO { Payee = p.Substring(0, 1), Amount = p[1] - '0' }).ToList();
        }

        /// <summary>Shows the control in a window of a host container, as a program's screen opens it; the window goes with the host.</summary>
        private static BaseForm Window(DockContainer host, BaseControl control, string title)
        {
            // Modeless, so ShowAsWindow returns without blocking the test thread.
            BaseForm window = host.ShowAsWindow(control, new FormOptions { Title = title, TypeOfForm = FormType.Modeless });
            // Disposing the host also disposes the window, so the main form's using block cleans
            // it up.
            host.Disposed += (sender, e) => window.Dispose();
            Screen.Pump();
            return window;
        }

        /// <summary>Hands a key or mouse event to the control as the user's input would.</summary>
        private static void Input(Control control, string handler, EventArgs e)
        {
            // OnKeyDown and OnMouseDown are protected members of Control and can only be reached
            // by reflection. Pumping afterwards lets work that the handlers queued run before the
            // next assertion.
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
            Screen.Pump();
        }

        [Fact]
        public void SortedGridTintsDeletesAndTotalsTheRecordsShown()
        {
            DockContainer host = new DockContainer();
            using (Form main = Screen.Show(host))
            {
                GridControl grid = new GridControl();
                Window(host, grid, "Payments");
                List<PaymentDTO> payments = Payments();
                // All rows except C1, index 2, which is the row deleted below, in their original
                // list order.
                PaymentDTO[] kept = { payments[0], payments[1], payments[3] };
                grid.DataSource = payments;
                grid.SortColumn("Amount", DevExpress.Data.ColumnSortOrder.Ascending);
                DataGridView cells = Screen.Rows(grid);
                Dictionary<int, Color> tints = new Dictionary<int, Color>();
                // Records the back colour of each row handle every time the view styles a row, so
                // tints can be checked after a refresh.
                grid.BaseGridView.RowStyle += (sender, e) => tints[e.RowHandle] = e.Appearance.BackColor;

                // Totals go to the named column only; a null list asks for none.
                grid.TotalColumnFormat(null);
                // The null list sets no totals. The second call gives PaidAmount a summary and
                // leaves Amount at None.
                grid.TotalColumnFormat(new List<TotalColumnFormat> { new TotalColumnFormat("PaidAmount") });
                Assert.Equal(DevExpress.Data.SummaryItemType.None, grid.BaseGridView.Columns.ColumnByFieldName("Amount").SummaryItem.SummaryType);

                // C shows first; editing it tints that row.
                cells.CurrentCell = cells[0, 0];
                cells.BeginEdit(true);
                cells.EditingControl.Text = "C2";
                cells.EndEdit();
                cells.CurrentCell = cells[0, 1];
                cells.Refresh();
                Screen.Pump();
                // Row handle 0 is the edited C row and is tinted. Row handle 2, A, was not edited.
                Assert.Equal(Color.OldLace, tints[0]);
                Assert.NotEqual(Color.OldLace, tints[2]);

                // Ctrl+Delete on it, then clearing the deletes, removes C.
                cells.CurrentCell = cells[0, 0];
                // Exactly one confirmation is shown and answered Yes. Clearing the deletes then
                // removes C from the bound list itself, leaving A, B and D.
                Assert.Single(Screen.Answering(() => Input(cells, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.Delete)), DialogResult.Yes));
                grid.ClearDeletedDTOList();
                Assert.Equal(kept, payments);

                // Rows deleted at once: Ctrl+Delete of every checked row deletes them all.
                grid.EnableRowStyleOnDelete = false;
                grid.AllowSelectMultiple = true;
                grid.DataSource = payments;
                GridColumn checkMarks = grid.BaseGridView.Columns.ColumnByName("checkEditGridColumn");
                // Checks all three remaining rows through the check-box column, so one Ctrl+Delete
                // confirmed with Yes empties the bound list.
                for (int row = 0; row < 3; row++)
                {
                    grid.BaseGridView.SetRowCellValue(row, checkMarks, true);
                }
                Assert.Single(Screen.Answering(() => Input(cells, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.Delete)), DialogResult.Yes));
                Assert.Empty(payments);
            }
        }

        private class VoyageScreen : TransactionControl
        {
            /// <summary>
            /// Counts DoOnSaveClick calls, so a test can tell whether a save got past validation.
            /// </summary>
            public int Saves;

            protected override bool DoOnSaveClick()
            {
                Saves++;
                return true;
            }
        }

        private class InvalidPart : BaseControl
        {
            /// <summary>
            /// Always invalid, so a validated save stops at this part.
            /// </summary>
            public override bool Validate()
            {
                return false;
            }
        }

        [Fact]
        public void SaveAndCloseCheckTheDockedPartsAndAskAboutTheScreenClosed()
        {
            DockContainer host = new DockContainer();
            using (Form main = Screen.Show(host))
            {
                BaseForm ports = Window(host, new BaseUserControl(), "Port list");
                VoyageScreen voyage = new VoyageScreen();
                InvalidPart cargo = new InvalidPart { Title = "Cargo" };
                DockPanel cargoPanel = voyage.AddControl(cargo);
                BaseForm window = Window(host, voyage, "Voyage 17");

                // Save validates the docked parts first.
                Screen.BarItem(window, "&Save").PerformClick();
                // The save stops at the docked Cargo part, so DoOnSaveClick is never reached.
                Assert.Equal(0, voyage.Saves);

                // Closing the panel of a modified part asks about that part.
                cargo.IsModified = true;
                // The question names the part's Title. Cancel keeps the panel visible.
                Assert.Contains("Cargo?", Assert.Single(Screen.Answering(cargoPanel.Close, DialogResult.Cancel)));
                Assert.Equal(DockVisibility.Visible, cargoPanel.Visibility);

                // Yes to saving on Close saves the screen.
                voyage.IsModified = true;
                // The question names the window title. Answering Yes runs the save once and
                // disposes the window.
                Assert.Contains("Voyage 17?", Assert.Single(Screen.Answering(() => Screen.BarItem(window, "&Close").PerformClick(), DialogResult.Yes)));
                Assert.True(window.IsDisposed);
                Assert.Equal(1, voyage.Saves);

                // A window closed later asks nothing about the one closed before.
                Assert.Empty(Screen.Answering(ports.Close, DialogResult.No));
                Assert.True(ports.IsDisposed);
            }
        }

        [Fact]
        public void GridMenuOffersSelectionOnCellsOnlyAndCopiesRowsTopDown()
        {
            DockContainer host = new DockContainer();
            using (Form main = Screen.Show(host))
            {
                GridControl grid = new GridControl();
                Window(host, grid, "Payments");
                grid.DataSource = Payments();
                grid.AllowSelectMultiple = true;
                DataGridView cells = Screen.Rows(grid);
                BarItemLink[] links = grid.PopupContextMenu.ItemLinks.Cast<BarItemLink>().ToArray();
                // The & marks the mnemonic letter in the caption.
                BarItemLink selectAll = links.Single(l => l.Caption == "Select &All");

                // Five pixels inside the cell at column 0, row 1, hits a cell. The second click
                // uses the same x near the grid's bottom edge, below the four rows when the grid
                // is taller than them.
                Rectangle cell = cells.GetCellDisplayRectangle(0, 1, false);
                RightClick(cells, new MouseEventArgs(MouseButtons.Right, 1, cell.X + 5, cell.Y + 5, 0));
                Assert.Contains(selectAll.Caption, MenuShown(grid.PopupContextMenu));
                RightClick(cells, new MouseEventArgs(MouseButtons.Right, 1, cell.X + 5, cells.Height - 5, 0));
                Assert.DoesNotContain(selectAll.Caption, MenuShown(grid.PopupContextMenu));

                // GridControl's Select All, Invert Selection and Copy Row are written for a view that
                // selects several rows; nothing in this code turns that on.
                grid.BaseGridView.OptionsSelection.MultiSelect = true;
                grid.BaseGridView.SelectAll();
                links.Single(l => l.Caption == "Copy Row").Item.PerformClick();
                // The clipboard holds one line per row, and each line starts with the payee.
                // "ABCD" means the unsorted list was copied top-down.
                Assert.Equal("ABCD", string.Concat(Clipboard.GetText().Split('\n').Select(line => line[0])));
            }
        }

        private static void RightClick(Control control, MouseEventArgs e)
        {
            // Down then up together make one right click.
            Input(control, "OnMouseDown", e);
            Input(control, "OnMouseUp", e);
        }

        private static string[] MenuShown(PopupMenu menu)
        {
            // The items shown live in PopupMenu's private "strip" field, which only reflection can
            // read.
            ContextMenuStrip strip = (ContextMenuStrip)typeof(PopupMenu).GetField("strip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(menu);
            return strip.Items.Cast<ToolStripItem>().Select(item => item.Text).ToArray();
        }

        public class PortCriteria
        {
            public string PortName { get; set; }
        }

        private class PortSearch : SearchControl
        {
            public readonly List<object> Senders = new List<object>();

            public override List<DTOBase> Search(object sender, object criteria)
            {
                // Records the sender of each call. The null result leaves nothing to show.
                Senders.Add(sender);
                return null;
            }
        }

        [Fact]
        public void SearchRunsWithItsSenderAndOnlyWhileItsButtonsAreEnabled()
        {
            DockContainer host = new DockContainer();
            using (Form main = Screen.Show(host))
            {
                PortSearch search = new PortSearch();
                Window(host, search, "Ports");
                // Setting DisplaySearchRows before VerticalGridDataSource throws a plain Exception
                // with this message.
                Exception early = Assert.Throws<Exception>(() => search.DisplaySearchRows = new List<string> { "PortName" });
                Assert.Equal("Can not set the value DisplaySearchRows before SearchGridControl datasource", early.Message);

                search.VerticalGridDataSource = new PortCriteria { PortName = "Rostock" };
                SimpleButton button = Screen.Named<SimpleButton>(search, "btnSearch");
                button.PerformClick();
                // The search button itself is passed as the sender.
                Assert.Same(button, Assert.Single(search.Senders));

                SearchGridControl criteria = search.SearchGridControl;
                criteria.EnableButtons = false;
                // Return in the criteria grid while the buttons are disabled starts no search, so
                // the count stays at one.
                Input(criteria.VerticalGridControl, "OnKeyDown", new KeyEventArgs(Keys.Return));
                Assert.Single(search.Senders);

                criteria.ResizeRowHeaders = true;
                Assert.True(criteria.VerticalGridControl.OptionsBehavior.ResizeRowHeaders);
            }
        }

        private class DocumentScreen : BaseControl
        {
            public readonly DocumentViewer Viewer = new DocumentViewer { Dock = DockStyle.Fill };
            public readonly TextBox Note = new TextBox { Dock = DockStyle.Top };

            public DocumentScreen()
            {
                Controls.Add(Viewer);
                // Note sits outside the viewer and gives focus somewhere to go when leaving the
                // document.
                Controls.Add(Note);
            }
        }

        [Fact]
        public void OfficeDocumentsOfAnyCaseOpenInTheOfficeHostAndCloseOnLeave()
        {
            using (TempFolder folder = new TempFolder())
            {
                // The upper-case extension checks that the document type is recognised regardless
                // of case.
                string report = folder.File("Report.DOC");
                File.WriteAllText(report, "Voyage report");
                DockContainer host = new DockContainer();
                using (Form main = Screen.Show(host))
                {
                    DocumentScreen screen = new DocumentScreen();
                    BaseForm window = Window(host, screen, "Documents");
                    screen.Viewer.DisplayDocument(report, 7);
                    Screen.Pump();
                    // Exactly one framer control is expected to host the document.
                    AxOfficeCtrl.AxFramerControl office = Screen.All<AxOfficeCtrl.AxFramerControl>(screen).Single();
                    Assert.Equal(report, office.DocumentName);

                    window.Activate();
                    office.Focus();
                    Screen.Pump();
                    screen.Note.Focus();
                    Screen.Pump();
                    // Moving focus from the office control to Note clears the document it held.
                    Assert.Null(office.DocumentName);
                }
            }
        }

        private class UserSettings : VOpsUserConfigurationBase
        {
            public UserSettings(string session) : base(session, "VOpsTests") { }
        }

        private class Starter : ApplicationStarterUIBase
        {
            public Starter(VOpsUserConfigurationBase configuration) { UserConfiguration = configuration; }
        }

        [Fact]
        public void StartUpReadsTheEllipseWildcardSettingByName()
        {
            // MessageLength and UserConfiguration are static and shared with other tests, so the
            // finally block puts them back.
            int length = GlobalSettingsBase.MessageLength;
            List<AutoWildCardType> read = new List<AutoWildCardType>();
            try
            {
                foreach (string name in new[] { "None", "Both", "Contains" })
                {
                    // Each name gets a fresh session, because the proxy keys settings by session,
                    // module and setting. An earlier iteration's value therefore cannot answer.
                    string session = "vops-" + Guid.NewGuid().ToString("N");
                    Zenvedex.nTier.UtilityServices.Client.UserConfigurationServiceProxy.Instance.SetUserConfigurationSetting(session, ConfigModule.AcrossUI, Setting.SSLEllipseAutoWildCard, name);
                    UserSettings settings;
                    using (TempFolder folder = new TempFolder())
                    {
                        // The path is pointed at a temporary folder only while the configuration
                        // is built, and the folder is deleted right after.
                        Zenvedex.nTier.Framework.Shared.FrameworkSharedGlobals.Paths.UserConfigFilePath = folder.Path;
                        settings = new UserSettings(session);
                    }
                    new Starter(settings).StartApplication(null, null);
                    // The wildcard is read from the global settings after start-up, once for each
                    // setting name.
                    read.Add(GlobalSettings.EllipseAutoWildCard);
                }
            }
            finally
            {
                GlobalSettingsBase.MessageLength = length;
                GlobalSettingsBase.UserConfiguration = null;
            }
            // Contains is the same wildcard as Both: "%text%".
            Assert.NotEqual(read[0], read[1]);
            Assert.Equal(read[1], read[2]);
        }

        private class PaymentManager : ManageControl
        {
            public PaymentManager()
            {
                // The grid is assigned before any data is set, so the first fill has a grid to
                // show it in.
                GridControl = new GridControl();
            }

            public GridControl Grid
            {
                get { return GridControl; }
            }

            public void Fill(object rows)
            {
                GridDataSource = rows;
            }
        }

        private class PaymentMain : MainControl
        {
            public PaymentMain()
            {
                GridControl = new GridControl();
            }

            public void Fill(object criteria, object rows)
            {
                GridDataSource = rows;
                VerticalGridDataSource = criteria;
            }
        }

        [Fact]
        public void ManageAndMainScreensShowTheirFirstDataWhole()
        {
            DockContainer host = new DockContainer();
            using (Form main = Screen.Show(host))
            {
                // The manage screen's first data already has the check-box column.
                PaymentManager manager = new PaymentManager();
                Window(host, manager, "Payments");
                manager.Fill(Payments());
                // The check-box column is expected straight after the first fill, without a second
                // data source.
                Assert.NotNull(manager.Grid.BaseGridView.Columns.ColumnByName("checkEditGridColumn"));

                // The search panel that the criteria reveal leaves the results beside it on screen.
                PaymentMain search = new PaymentMain();
                Window(host, search, "Payment search");
                // MainControl keeps the same precondition as SearchControl: search rows cannot be
                // set before the criteria data source.
                Exception early = Assert.Throws<Exception>(() => search.DisplaySearchRows = new List<string> { "PortName" });
                Assert.Equal("Can not set the value DisplaySearchRows before SearchGridControl datasource", early.Message);
                search.Fill(new PortCriteria { PortName = "Rostock" }, Payments());
                Screen.Pump();
                DockPanel results = Screen.All<DockPanel>(search).Single(p => p.Text == "Results");
                // A positive width and a right edge within the parent's client area mean the
                // results panel stays on screen. The bounds are printed if the check fails.
                Assert.True(results.Width > 0 && results.Right <= results.Parent.ClientSize.Width, results.Bounds.ToString());
            }
        }

        private class CargoEditor : BaseControl
        {
            public readonly LabelControl Label = new LabelControl { Name = "lblCargoName", Text = "Cargo" };

            public CargoEditor()
            {
                Controls.Add(Label);
                // The test expects LoadMandatoryFields to colour the label named lblCargoName for
                // the mandatory CargoName field. The field's list of extra names is empty.
                MandatoryFieldInfo = new Dictionary<string, List<string>> { { "CargoName", new List<string>() } };
                LoadMandatoryFields();
            }
        }

        [Fact]
        public void MandatoryLabelsTakeTheColourOfTheConfiguration()
        {
            // The tests' app.config sets MandatoryFieldColor to Green.
            Assert.Equal(Color.Green.ToArgb(), new CargoEditor().Label.ForeColor.ToArgb());
        }
    }
}
