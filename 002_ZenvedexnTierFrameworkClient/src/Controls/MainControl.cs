/*
 * Docks a search panel on the left and a results grid filling the remaining space, and relays the
 * search panel's search and clear clicks to subscribers of this control. The grid and the search
 * grid come in through properties, but the panels are only built in the Load handler. A subclass
 * must therefore assign GridControl before the control loads, or no results panel appears. The
 * search panel starts hidden unless the search grid already has a data source, and assigning
 * VerticalGridDataSource later shows it. DisplayColumns and DisplaySearchRows throw if set before
 * their grid's data source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Zenvedex.nTier.Framework.Client.Common;
using Zenvedex.nTier.Framework.Shared.Communication.Messaging;
using DevExpress.XtraBars.Docking;

namespace Zenvedex.nTier.Framework.Client.Controls
{
    /// <summary>
    /// BaseControl with a grid control and a search panel
    /// </summary>
    public class MainControl : BaseUserControl, IGridEvents
    {

        #region Private properties

        private IContainer components = null;

        private GridControl gridControl;
        private SearchGridControl vGridControl;

        private DockPanel vGridDockPanel;

        private List<string> displayColumns;
        private List<string> displaySearchRows;

        #endregion

        #region Protected properties

        /// <summary>
        /// Gets or sets the gridControl datasource
        /// </summary>
        protected object GridDataSource { get { return gridControl.DataSource; } set { if (gridControl != null) gridControl.DataSource = value; } }
        
        /// <summary>
        /// Setting this creates a search grid if none exists yet. Once the dock panel has been
        /// built, it also makes the panel visible, so assigning data after load reveals the hidden
        /// search panel.
        /// </summary>
        protected virtual object VerticalGridDataSource { get { return vGridControl.DataSource; } set { if (vGridControl == null) vGridControl = new SearchGridControl(); vGridControl.DataSource = value; if (vGridDockPanel != null) vGridDockPanel.Visibility = DockVisibility.Visible; } }

        #endregion
        #region Public properties

        /// <summary>
        /// Principal or manager grid control
        /// </summary>
        public virtual GridControl GridControl { get { return gridControl; } set { gridControl = value; } }

        /// <summary>
        /// A search grid assigned here before Load is reused by the Load handler instead of a new
        /// empty one.
        /// </summary>
        public SearchGridControl SearchGridControl { get { return vGridControl; } set { vGridControl = value; } }

        #endregion        

        /// <summary>
        /// Controller empty contructor
        /// </summary>
        public MainControl()
        {
            InitializeComponent();

            ConfigureDefaultSettings();
        }

        /// <summary>
        /// Controller contructor that needs an element to communicate with
        /// </summary>
        /// <param name="controller">Element to initialize and communicate with by messaging</param>
        public MainControl(MessageController controller)
            : base(controller)
        {
            // Both constructors run the same two steps, so the Load handler is wired and the menu
            // bar enabled whichever constructor is used.
            InitializeComponent();

            ConfigureDefaultSettings();
        }

        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on an explicit Dispose, when disposing is true,
            // before the base class cleans up.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wiring Load here defers panel building until load time, giving subclass constructors the
        /// chance to assign GridControl and SearchGridControl first.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Load += new EventHandler(MainControl_Load);
        }

        /// <summary>
        /// Creates a new search grid, wires its search and clear clicks to this control's relays,
        /// and docks it on the left as a hidden, non-closable panel.
        /// </summary>
        private void InitVerticalGridControl()
        {
            vGridControl = new SearchGridControl();
            vGridControl.OnSearchClick += new SearchClickEventHandler(vGridControl_SearchEvent);
            vGridControl.OnClearClick += new EventHandler(vGridControl_OnClearClick);

            PanelOptions options = new PanelOptions();
            options.DockStyle = DevExpress.XtraBars.Docking.DockingStyle.Left;
            options.Title = "Search";
            options.ShowCloseButton = false;

            vGridDockPanel = ShowAsPanel(vGridControl, options);


            vGridDockPanel.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            
        }

        private void ConfigureDefaultSettings()
        {
            EnableMenuBar = true;
        }

        /// <summary>
        /// Does nothing if no grid is assigned yet; the list is not kept for later.
        /// </summary>
        protected void SetGridMandatoryFields(List<string> fieldsList)
        {
            if (gridControl != null)
                gridControl.MandatoryFields = fieldsList;
        }

        /// <summary>
        /// Does nothing if no search grid exists yet; the list is not kept for later.
        /// </summary>
        protected void SetSearchGridMandatoryFields(List<string> fieldsList)
        {
            if (vGridControl != null)
                vGridControl.MandatoryFields = fieldsList; 
        }

        /// <summary>
        /// Builds the search panel and the results panel when the control is loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainControl_Load(object sender, EventArgs e)
        {
            // Keeps a search grid that was supplied earlier through a property, otherwise uses an
            // empty one.
            if (vGridControl == null)
                vGridControl = new SearchGridControl();
            vGridControl.OnSearchClick += new SearchClickEventHandler(vGridControl_SearchEvent);
            vGridControl.OnClearClick += new EventHandler(vGridControl_OnClearClick);

            PanelOptions options = new PanelOptions();
            options.DockStyle = DevExpress.XtraBars.Docking.DockingStyle.Left;
            options.Title = "Search";
            options.ShowCloseButton = false;

            vGridDockPanel = ShowAsPanel(vGridControl, options);

            // The panel stays hidden without data; the VerticalGridDataSource setter shows it once
            // data is assigned.
            vGridDockPanel.Visibility = vGridControl.DataSource != null ? DevExpress.XtraBars.Docking.DockVisibility.Visible : DevExpress.XtraBars.Docking.DockVisibility.Hidden;

            // Without an assigned grid, no results panel is docked at all.
            if (gridControl != null)
            {
                gridControl.EnableAutoFilter = true;
                // Status messages from the grid end up in this control's status bar through
                // gridControl_StatusBarEvent.
                gridControl.OnStatusBarSetEvent += new StatusBarInfo(gridControl_StatusBarEvent);

                PanelOptions panelOptions = new PanelOptions();
                panelOptions.DockStyle = DevExpress.XtraBars.Docking.DockingStyle.Fill;
                // A null or empty grid Title falls back to "Results".
                if (!String.IsNullOrEmpty(gridControl.Title))
                    panelOptions.Title = gridControl.Title;
                else
                    panelOptions.Title = "Results";
                panelOptions.ShowCloseButton = false;
                panelOptions.ShowAutoHideButton = false;

                this.ShowAsPanel(gridControl, panelOptions);
            }

        }

        /// <summary>
        /// Set the statusbar text
        /// </summary>
        /// <param name="message"></param>
        private void gridControl_StatusBarEvent(string message)
        {
            SetStatusBarText = message;
        }

        #region Events

        private void vGridControl_SearchEvent(object sender, SearchClickEventArgs e)
        {
            // The event is raised only if something subscribed to OnSearchClick, and the sender
            // passed on is the search grid, not this control.
            if (_searchClick != null)
            {
                _searchClick.Invoke(sender, e);
            }
        }

        private void vGridControl_OnClearClick(object sender, EventArgs e)
        {
            // The event is raised only if something subscribed to OnClearClick, and the sender
            // passed on is the search grid.
            if (_clearClick != null)
            {
                _clearClick.Invoke(sender, e);
            }
        }
        #endregion


        /// <summary>
        /// This backing delegate for OnClearClick is invoked by vGridControl_OnClearClick.
        /// </summary>
        private EventHandler _clearClick;
        /// <summary>
        /// Raise event when clear button is clicked...
        /// </summary>
        public event EventHandler OnClearClick
        {
            add { _clearClick += value; }
            remove { _clearClick -= value; }
        }

        /// <summary>
        /// This backing delegate for OnSearchClick is invoked by vGridControl_SearchEvent.
        /// </summary>
        private SearchClickEventHandler _searchClick;
        /// <summary>
        /// Raise event when search button is clicked...
        /// </summary>
        public event SearchClickEventHandler OnSearchClick
        {
            add { _searchClick += value; }
            remove { _searchClick -= value; }
        }

        #region IGridEvents Members

        /// <summary>
        /// Gets or sets the list of columns that will be displayed and its positions
        /// </summary>
        public List<string> DisplayColumns
        {
            get
            {
                return displayColumns;
            }
            set
            {
                // With no grid assigned, the list is only stored here and is not applied to any
                // grid.
                if (gridControl != null)
                {
                    // If the grid exists but has no data source, this throws before storing, so
                    // the stored field keeps its old value.
                    if (gridControl.DataSource == null)
                        throw new Exception("Can not set the value DisplayColumns before GridControl datasource");
                    gridControl.SetDisplayColumns(value);
                }
                displayColumns = value;
            }
        }

        /// <summary>
        /// Gets or sets the list of vertical rows that will be displayed and its positions
        /// </summary>
        public List<string> DisplaySearchRows
        {
            get
            {
                return displaySearchRows;
            }
            set
            {
                // With no search grid, the list is only stored and not applied.
                if (vGridControl != null)
                {
                    // If the search grid has no data source, this throws before storing, so
                    // VerticalGridDataSource must be assigned first.
                    if (vGridControl.DataSource == null)
                        throw new Exception("Can not set the value DisplaySearchRows before SearchGridControl datasource");
                    vGridControl.SetDisplayRows(value);
                }
                displaySearchRows = value;
            }
        }

        #endregion
    }
}
