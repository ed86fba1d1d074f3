/*
 * Tests the framework's client controls under xUnit: mandatory-field colouring, the information
 * bars, docking as panels and tabs, the prompt on closing with unsaved changes, grid editing and
 * deletion tracking, search selection, saved user configuration and RGB parsing. Most tests host a
 * control in a form through Screen.Show, which the tests dispose with using. They call Screen.Pump
 * between a UI action and the assertion that depends on it. Several tests assign static
 * GlobalSettingsBase values first, so each expected colour or configuration is one the test set
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using Xunit;
using Zenvedex.nTier.Framework.Client.Common;
using Zenvedex.nTier.Framework.Client.Controls;
using Zenvedex.nTier.Framework.Client.Dialogs;
using Zenvedex.nTier.Framework.Shared.Communication;

namespace Zenvedex.Tests
{
    /// <summary>002 Framework.Client: the screen frames, on the virtual screen.</summary>
    public class FrameworkClientTests
    {
        /// <summary>
        /// A minimal DTOBase row type. VesselName is the column the grid and search tests show and
        /// edit. Capacity is the column SetDisplayColumns hides.
        /// </summary>
        public class VesselDTO : DTOBase
        {
            public string VesselName { get; set; }
            public int Capacity { get; set; }
        }

        /// <summary>
        /// Builds a new list on every call. The grid test asserts that the bound list itself loses
        /// a row, so shared instances would let one test's edits and deletions reach another.
        /// </summary>
        private static List<VesselDTO> Vessels()
        {
            return new List<VesselDTO>
            {
                new VesselDTO { VesselName = "Aurora", Capacity = 1200 },
                new VesselDTO { VesselName = "Borealis", Capacity = 800 },
                new VesselDTO { VesselName = "Cassiopeia", Capacity = 450 }
            };
        }

        /// <summary>
        /// A BaseControl with one label and one editor. MandatoryFieldInfo maps the field name
        /// "VesselName" to the editor names that must be filled, here txtVesselName.
        /// </summary>
        private class VoyageEditor : BaseControl
        {
            public readonly LabelControl Label = new LabelControl { Name = "lblVesselName", Text = "Vessel" };
            public readonly TextEdit Editor = new TextEdit { Name = "txtVesselName" };

            public VoyageEditor()
            {
                Controls.Add(Label);
                Controls.Add(Editor);
                // The colour and the field map are assigned before LoadMandatoryFields is called.
                // The test expects the label in this colour as soon as the constructor returns.
                MandatoryFieldColor = Color.Blue;
                MandatoryFieldInfo = new Dictionary<string, List<string>> { { "VesselName", new List<string> { "txtVesselName" } } };
                LoadMandatoryFields();
            }

            /// <summary>
            /// Raises OnEditChanged for the editor. The test relies on this call to set IsModified
            /// and to recolour an empty mandatory editor.
            /// </summary>
            public void Edited()
            {
                OnEditChanged(Editor);
            }
        }

        [Fact]
        public void MandatoryFieldsColourTheirLabelsAndEmptyEditors()
        {
            VoyageEditor editor = new VoyageEditor();
            // Only the label takes MandatoryFieldColor (Blue); the empty editor is checked for
            // Yellow instead.
            Assert.Equal(Color.Blue, editor.Label.ForeColor);

            editor.Edited();
            Assert.True(editor.IsModified);
            Assert.Equal(Color.Yellow, editor.Editor.BackColor);

            editor.Editor.Text = "Aurora";
            editor.Edited();
            // After text is entered, the next edit must drop the Yellow; no particular colour is
            // required in its place.
            Assert.NotEqual(Color.Yellow, editor.Editor.BackColor);
        }

        /// <summary>
        /// Exposes the protected ShowMessage and HideMessage. Bar finds a control by name anywhere
        /// below the screen, and Single throws unless exactly one control has that name.
        /// </summary>
        private class MessageScreen : BaseUserControl
        {
            public void Show(string text, Zenvedex.nTier.Framework.Client.UI.Common.MessageType type, Zenvedex.nTier.Framework.Client.UI.Common.BarIndexType bar)
            {
                ShowMessage(text, type, bar);
            }

            public void Hide(Zenvedex.nTier.Framework.Client.UI.Common.BarIndexType bar)
            {
                HideMessage(bar);
            }

            public Control Bar(string name)
            {
                return Controls.Find(name, true).Single();
            }
        }

        [Fact]
        public void MessagesShowOnTheTopOrBottomInformationBarAndHide()
        {
            // The colours are assigned before the screen is built because the bars' BackColor is
            // asserted against these exact values. MessageLength is 0 here, and the whole text is
            // then expected on the bar.
            GlobalSettingsBase.SuccessMessageColor = Color.LightGreen;
            GlobalSettingsBase.ErrorMessageColor = Color.LightPink;
            GlobalSettingsBase.MessageLength = 0;
            MessageScreen screen = new MessageScreen();
            using (Form form = Screen.Show(screen))
            {
                Control top = screen.Bar("informationBarTop");
                Control bottom = screen.Bar("informationBarBottom");
                // The top bar stays hidden until a message is sent to it.
                Assert.False(top.Visible);

                screen.Show("Profile 'Main' saved successfully.", Zenvedex.nTier.Framework.Client.UI.Common.MessageType.Success, Zenvedex.nTier.Framework.Client.UI.Common.BarIndexType.Top);
                Screen.Pump();
                Assert.True(top.Visible);
                Assert.Equal("Profile 'Main' saved successfully.", top.Text);
                Assert.Equal(Color.LightGreen, top.BackColor);
                // A message for Top leaves the bottom bar hidden.
                Assert.False(bottom.Visible);

                // Any bar other than Top is the bottom one; a Warning takes the error colour.
                screen.Show("Check the DSN.", Zenvedex.nTier.Framework.Client.UI.Common.MessageType.Warning, Zenvedex.nTier.Framework.Client.UI.Common.BarIndexType.ToolBar);
                Screen.Pump();
                Assert.True(bottom.Visible);
                Assert.Equal(Color.LightPink, bottom.BackColor);

                screen.Hide(Zenvedex.nTier.Framework.Client.UI.Common.BarIndexType.Top);
                Screen.Pump();
                // Hiding one bar leaves the other as it was.
                Assert.False(top.Visible);
                Assert.True(bottom.Visible);
            }
        }

        [Fact]
        public void DockContainerShowsControlsAsPanelsAndTabs()
        {
            DockContainer container = new DockContainer();
            using (Form form = Screen.Show(container))
            {
                BaseControl search = new BaseControl { Title = "Search" };
                BaseControl results = new BaseControl { Title = "Results" };
                // The panel takes its caption and dock side from PanelOptions.
                // GetControlFromDockPanel must map the panel back to the same control instance.
                DockPanel searchPanel = container.ShowAsPanel(search, new PanelOptions { Title = "Search", DockStyle = DockingStyle.Left });
                Assert.Equal("Search", searchPanel.Text);
                Assert.Equal(DockingStyle.Left, searchPanel.Dock);
                Assert.Same(search, container.GetControlFromDockPanel(searchPanel));

                // The tab joins the panel that was active under one tab container.
                DockPanel resultsPanel = container.ShowAsTab(results, TabsPosition.Top);
                Screen.Pump();
                Assert.Equal("Results", resultsPanel.Text);
                // Walks up from the tab to the nearest DockPanel ancestor. That ancestor
                // containing searchPanel shows that both tabs share one container.
                Control tabs = resultsPanel.Parent;
                while (tabs != null && !(tabs is DockPanel))
                {
                    tabs = tabs.Parent;
                }
                Assert.NotNull(tabs);
                Assert.True(tabs.Contains(searchPanel));
                // OrderBy on a bool puts false (Search) before true (Results), so the comparison
                // holds whatever order GetControlsFromDockManager returns.
                Assert.Equal(new[] { search, results }, container.GetControlsFromDockManager().OrderBy(c => c.Title == "Results").ToArray());
            }
        }

        [Fact]
        public void TransactionControlHostsControlsAndAsksBeforeClosingOnUnsavedChanges()
        {
            DockContainer host = new DockContainer();
            TransactionControl transaction = new TransactionControl();
            BaseControl details = new BaseControl { Title = "Voyage details" };
            DockPanel panel = transaction.AddControl(details);
            Assert.Same(details, transaction.dockContainer.GetControlFromDockPanel(panel));
            // Adding null yields null rather than an empty panel.
            Assert.Null(transaction.AddControl(null));

            BaseForm form = host.ShowAsWindow(transaction, new FormOptions { Title = "Voyage", TypeOfForm = FormType.Modeless });
            Screen.Pump();
            details.IsModified = true;

            // As the asserts use it, Answering runs form.Close with each prompt answered by the
            // given result and returns one string per prompt. Cancel gives one prompt naming the
            // title "Voyage", keeps the form open and leaves Cancel in ModifiedResult.
            string[] asked = Screen.Answering(form.Close, DialogResult.Cancel);
            Assert.Contains("Voyage", Assert.Single(asked));
            Assert.False(form.IsDisposed);
            Assert.Equal(DialogResult.Cancel, form.ModifiedResult);

            // Answering No still prompts once and lets the form close and be disposed.
            asked = Screen.Answering(form.Close, DialogResult.No);
            Assert.Single(asked);
            Assert.True(form.IsDisposed);

            // A modified part nested under a child that is not the last one is asked about too.
            BaseControl remarks = new BaseControl { Title = "Remarks" };
            Panel inner = new Panel();
            inner.Controls.Add(remarks);
            Panel outer = new Panel();
            // remarks sits two panels deep under outer, whose last child is a Label. The single
            // expected prompt shows the search reaches a modified control that is not under the
            // last child.
            outer.Controls.AddRange(new Control[] { inner, new Label() });
            BaseControl voyage = new BaseControl { Title = "Voyage" };
            voyage.Controls.Add(outer);
            form = host.ShowAsWindow(voyage, new FormOptions { Title = "Voyage", TypeOfForm = FormType.Modeless });
            Screen.Pump();
            remarks.IsModified = true;
            Assert.Single(Screen.Answering(form.Close, DialogResult.No));
        }

        [Fact]
        public void GridShowsChosenColumnsTracksUpdatedAndDeletedRowsAndReportsItsStatus()
        {
            GridControl grid = new GridControl();
            List<string> status = new List<string>();
            // Every status message is collected, so status.Last() is the current text.
            grid.OnStatusBarSetEvent += message => status.Add(message);
            using (Form form = Screen.Show(grid))
            {
                List<VesselDTO> vessels = Vessels();
                // Rows 0 and 2 are the rows expected to remain once row 1 is deleted and the
                // deletes are cleared.
                VesselDTO[] kept = { vessels[0], vessels[2] };
                grid.DataSource = vessels;
                // The focused row counts as selected.
                Assert.Equal("3 Rows, 1 Selected", status.Last());

                grid.SetDisplayColumns(new List<string> { "VesselName" });
                // After this only VesselName is visible, so column 0 of the cell grid below edits
                // VesselName.
                Assert.Equal(new[] { "VesselName" }, grid.BaseGridView.VisibleColumns.Cast<DevExpress.XtraGrid.Columns.GridColumn>().Select(c => c.FieldName).ToArray());

                // A row edited by the user is tracked as updated once it is left.
                DataGridView cells = Screen.Rows(grid);
                cells.CurrentCell = cells[0, 0];
                cells.BeginEdit(true);
                cells.EditingControl.Text = "Aurora II";
                cells.EndEdit();
                // Moving to row 2 leaves the edited row; only then is the edit expected in the DTO
                // and in UpdatedDTOList.
                cells.CurrentCell = cells[0, 2];
                Screen.Pump();
                Assert.Equal("Aurora II", vessels[0].VesselName);
                Assert.Same(vessels[0], Assert.Single(grid.UpdatedDTOList));

                // Selects row 1, Borealis, which DeleteSelectedRows then puts in DeletedDTOList.
                Screen.ClickRow(grid.BaseGridView, 1);
                grid.DeleteSelectedRows();
                Assert.Same(vessels[1], Assert.Single(grid.DeletedDTOList));
                // The deleted row stays shown, marked, until the deletes are cleared.
                grid.AllowSelectMultiple = false;
                // The deleted row still counts among the 3 rows, reported as "1 Deleted" beside
                // the selection.
                Assert.Equal("3 Rows, 1 Selected, 1 Deleted", status.Last());
                grid.ClearDeletedDTOList();
                Assert.Equal(kept, Enumerable.Range(0, grid.VisibleRowsCount).Select(i => grid.BaseGridView.GetRow(i)).ToArray());
                // Clearing the deletes removes Borealis from the shown rows and from the bound
                // list itself, leaving Aurora and Cassiopeia.
                Assert.Equal(kept, vessels);
            }
        }

        private class VesselSearch : SearchControl
        {
            public VesselSearch()
            {
                // MultipleRow mode is set in the constructor; the test then marks rows through the
                // column named checkEditGridColumn.
                RowSelectionMode = Zenvedex.nTier.Framework.Client.UI.Common.RowSelectionType.MultipleRow;
            }

            public GridControl Results
            {
                get { return GridControl; }
            }

            public List<DTOBase> Chosen { get; private set; }

            /// <summary>
            /// Keeps what the base OK handler returns so the test can read it after the form has
            /// closed.
            /// </summary>
            protected override List<DTOBase> OnOkButtonClick()
            {
                Chosen = base.OnOkButtonClick();
                return Chosen;
            }
        }

        [Fact]
        public void SearchControlReturnsTheSelectedRowsOnOk()
        {
            VesselSearch search = new VesselSearch();
            using (Form form = Screen.Show(search))
            {
                List<VesselDTO> vessels = Vessels();
                search.GridDataSource = vessels;
                // Several rows are chosen through the check mark column.
                DevExpress.XtraGrid.Columns.GridColumn checkMarks = search.Results.BaseGridView.Columns.Cast<DevExpress.XtraGrid.Columns.GridColumn>().Single(c => c.Name == "checkEditGridColumn");
                search.Results.BaseGridView.SetRowCellValue(0, checkMarks, true);
                search.Results.BaseGridView.SetRowCellValue(2, checkMarks, true);

                // The checked rows come back in row order: index 0, then 2.
                Assert.Equal(new DTOBase[] { vessels[0], vessels[2] }, search.GetSelectedRows.ToArray());
                ((SimpleButton)search.Controls.Find("buttonOk", true).Single()).PerformClick();
                Screen.Pump();
                Assert.Equal(new DTOBase[] { vessels[0], vessels[2] }, search.Chosen.ToArray());
                // Clicking OK must also close and dispose the hosting form.
                Assert.True(form.IsDisposed);
            }
        }

        private class ReleaseUserConfiguration : Zenvedex.nTier.Framework.Client.Configuration.UserConfigurationBase
        {
            public ReleaseUserConfiguration() : base("ReleaseManager") { }
        }

        [Fact]
        public void UserAndFormConfigurationAreSavedAndReadBack()
        {
            using (TempFolder folder = new TempFolder())
            {
                // The path is set and the user configuration refreshed before the configuration
                // object is built, so everything it saves goes to the temporary folder.
                Zenvedex.nTier.Framework.Shared.FrameworkSharedGlobals.Paths.UserConfigFilePath = folder.Path;
                Zenvedex.nTier.Framework.Shared.Configuration.ConfigurationFactory.RefreshConfiguration(Zenvedex.nTier.Framework.Shared.Configuration.ConfigurationConstants.ConfigType.User);
                ReleaseUserConfiguration configuration = new ReleaseUserConfiguration();
                GlobalSettingsBase.UserConfiguration = configuration;
                configuration.XMLUserConfiguration.SetString("Theme", "The Asphalt World", "Look");
                configuration.FlushConfiguration();

                using (Form window = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(40, 30), Size = new Size(640, 480) })
                {
                    window.Show();
                    // Stores the shown form's bounds, (40, 30) and 640 x 480, under the name
                    // "Voyage Entry"; the entry is later read back at index 0 under "VoyageEntry".
                    configuration.UnloadFormData(window, "Voyage Entry");
                }
                Zenvedex.nTier.Framework.Client.Configuration.UserControlConfiguration.Instance.SetUserControlConfiguration("VoyageEntry", new List<Zenvedex.nTier.Framework.Client.Configuration.UserControlSetting>
                {
                    new Zenvedex.nTier.Framework.Client.Configuration.UserControlSetting { Name = "VoyageGrid", Attributes = new List<Zenvedex.nTier.Framework.Client.Configuration.AttributeSetting> { new Zenvedex.nTier.Framework.Client.Configuration.AttributeSetting { AttributeName = "Path", AttributeValue = "grid.xml" } } }
                });
                // Saves the VoyageGrid setting registered just above under the VoyageEntry key.
                configuration.UnloadUserCustomConfiguration("VoyageEntry");

                configuration.RefreshConfiguration();
                // A second instance built after the refresh must read back the theme, the form
                // bounds and the grid path.
                ReleaseUserConfiguration reread = new ReleaseUserConfiguration();
                Assert.Equal("The Asphalt World", reread.XMLUserConfiguration.GetString("", "Theme", "Look"));
                Assert.Equal(0, reread.XMLUserConfiguration.GetIndexInList("Forms/Form", "", "Name", "VoyageEntry"));
                using (Form window = new Form { StartPosition = FormStartPosition.Manual })
                {
                    reread.LoadFormLayout(window, "Voyage Entry");
                    Assert.Equal(new Rectangle(40, 30, 640, 480), window.Bounds);
                }
                Assert.Equal("grid.xml", reread.CreateUserCustomConfiguration("VoyageEntry").GetStringInList("", "UserControls/UserControl", 0, "", "Path"));
                // The static user configuration is cleared so tests run later do not see this
                // temporary one.
                GlobalSettingsBase.UserConfiguration = null;
            }
        }

        [Fact]
        public void GlobalSettingsParseRgbColours()
        {
            Assert.Equal(Color.FromArgb(10, 20, 30), GlobalSettingsBase.GetColorFromRGB("10,20,30"));
            // A component that does not parse becomes 0, so "1,x,3" gives (1, 0, 3).
            Assert.Equal(Color.FromArgb(1, 0, 3), GlobalSettingsBase.GetColorFromRGB("1,x,3"));
            // Text that is not three comma-separated parts, and null, give Color.Empty.
            Assert.Equal(Color.Empty, GlobalSettingsBase.GetColorFromRGB("Blue"));
            Assert.Equal(Color.Empty, GlobalSettingsBase.GetColorFromRGB(null));
        }
    }
}
