/*
 * Builds a search screen from two grids: a criteria SearchGridControl docked on the left and a
 * results GridControl that fills the rest. The constructors create the results grid if it is
 * missing and attach a bottom panel with OK and Cancel buttons to it. On Load the criteria grid is
 * created if needed, its search and clear events are wired, both grids are docked as panels, and
 * then the row selection mode and its matching context menu are applied. A search click calls the
 * virtual Search, which derived controls override, and then raises OnSearchClick. OK calls the
 * overridable OnOkButtonClick and then closes the form, while Cancel only closes it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraEditors;
using Zenvedex.nTier.Framework.Client.Common;
using Zenvedex.nTier.Framework.Client.UI.Common;
using Zenvedex.nTier.Framework.Shared.Communication;
using Zenvedex.nTier.Framework.Shared.Communication.Messaging;

namespace Zenvedex.nTier.Framework.Client.Controls
{
    /// <summary>
    /// This class is the base class for SearchControl
    /// </summary>
    public class SearchControl : BaseUserControl, IGridEvents
    {

        private System.ComponentModel.IContainer components;

        public delegate void FirstButtonClicked(object sender, EventArgs e);
        /// <summary>
        /// Backing delegate for the OnFirstButtonClicked event. The custom add/remove accessors
        /// change it, and buttonFirst_Click invokes it.
        /// </summary>
        private FirstButtonClicked mFirstButtonClicked;
       
        #region Grid Control Initialization
        /// <summary>
        /// The criteria grid stays null until it is assigned through SearchGridControl or created
        /// in SearchControl_Load.
        /// </summary>
        private SearchGridControl vGridControl;
        /// <summary>
        /// Raised when the criteria grid raises its own clear event, with that grid as sender.
        /// </summary>
        public event EventHandler OnClearClick;
        /// <summary>
        /// Raised after Search has run for a criteria grid search click.
        /// </summary>
        public event SearchClickEventHandler OnSearchClick;

        /// <summary>
        /// Because not every module is using multiselect type gridcontrol, this control's RowSelecionMode property will
        /// take one more inputs form client assembly and add those to searchtype specific context menu.
        /// </summary>
        public RowSelectionType RowSelectionMode { get; set; }

        /// <summary>
        /// This property is suppose to subclass GridControl
        /// </summary>
        public object GridDataSource
        {
            // The results grid exists from construction onward, because both constructors run
            // InitGridControl.
            get { return gridControl.DataSource; }
            set { gridControl.DataSource = value; }
        }

        public object VerticalGridDataSource
        {
            // This needs the criteria grid to exist, so it works only after SearchGridControl is
            // assigned or Load has run.
            get { return vGridControl.DataSource; }
            set { vGridControl.DataSource = value; }
        }


        protected virtual GridControl GridControl
        {
            get { return gridControl; }
            set
            {
                // Replacing the grid builds a fresh OK/Cancel panel on the new grid, so buttonOK
                // then refers to the new grid's button.
                gridControl = value;
                LoadOkAndCancelButtons(); /* apply this to search results only */
            }
        }

        public SearchGridControl SearchGridControl
        {
            get { return vGridControl; }
            // A grid assigned before Load is reused and wired by SearchControl_Load. One assigned
            // after Load does not get the search and clear handlers.
            set { vGridControl = value; }
        }

        public string OKButtonCaption
        {
            get
            {
                // An empty string is returned when there is no OK button. The constructors always
                // create one.
                string text = string.Empty;
                if (buttonOK != null)
                {
                    text = buttonOK.Text;
                }
                return text;
            }
            set
            {
                // The caption is ignored while no OK button exists.
                if (buttonOK != null)
                {
                    buttonOK.Text = value;
                }
            }
        }

        #endregion
        private GridControl gridControl;
        /// <summary>
        /// Always refers to the button made by the latest LoadOkAndCancelButtons call.
        /// </summary>
        private SimpleButton buttonOK;

        /// <summary>
        /// Holds the last list given to DisplaySearchRows. It is kept even when no criteria grid
        /// exists to apply it to.
        /// </summary>
        List<string> displaySearchRows;
        /// <summary>
        /// This is the default constructor for SearchControl
        /// </summary>
        public SearchControl()
        {
            // InitializeComponent hooks the Load handler before ConfigureSearchControl builds the
            // grid and buttons.
            InitializeComponent();
            ConfigureSearchControl();
        }
        /// <summary>
        /// this is the overloaded constructor for dashboard to avoid multiple messages
        /// </summary>
        /// <param name="controller"></param>
        public SearchControl(MessageController controller)
            : base(controller)
        {
            // Same setup as the default constructor, with the controller passed to the base class.
            InitializeComponent();
            ConfigureSearchControl();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Loads the toolbar image list from resources, names its images by index, and hooks
        /// SearchControl_Load, which does all the docking once the control loads.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchControl));
            ((System.ComponentModel.ISupportInitialize)(this.barItemImageCollection)).BeginInit();
            this.SuspendLayout();
            // 
            // barItemImageCollection
            // 
            this.barItemImageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("barItemImageCollection.ImageStream")));
            this.barItemImageCollection.Images.SetKeyName(0, "Zenvedex.nTier.Framework.Client.Close16.png");
            this.barItemImageCollection.Images.SetKeyName(1, "Zenvedex.nTier.Framework.Client.Save16.png");
            this.barItemImageCollection.Images.SetKeyName(2, "Zenvedex.nTier.FrameWork.Client.Refresh16.png");
            this.barItemImageCollection.Images.SetKeyName(3, "Zenvedex.nTier.FrameWork.Client..Filter16.png");
            this.barItemImageCollection.Images.SetKeyName(4, "Zenvedex.nTier.FrameWork.Client.Copy16.png");
            this.barItemImageCollection.Images.SetKeyName(5, "Zenvedex.nTier.FrameWork.Client.Cut16.png");
            this.barItemImageCollection.Images.SetKeyName(6, "Zenvedex.nTier.FrameWork.Client.Export.CSV16.png");
            this.barItemImageCollection.Images.SetKeyName(7, "Zenvedex.nTier.FrameWork.Client.Export.PDF16.png");
            this.barItemImageCollection.Images.SetKeyName(8, "Zenvedex.nTier.FrameWork.Client.Export.RTF16.png");
            this.barItemImageCollection.Images.SetKeyName(9, "Zenvedex.nTier.FrameWork.Client.Export.XLS16.png");
            this.barItemImageCollection.Images.SetKeyName(10, "Zenvedex.nTier.FrameWork.Client.Export16.png");
            this.barItemImageCollection.Images.SetKeyName(11, "Zenvedex.nTier.FrameWork.Client.Paste16.png");
            this.barItemImageCollection.Images.SetKeyName(12, "Zenvedex.nTier.FrameWork.Client.SelectAll16.png");
            this.barItemImageCollection.Images.SetKeyName(13, "Zenvedex.nTier.FrameWork.Client.ClearSelection16.png");
            this.barItemImageCollection.Images.SetKeyName(14, "Zenvedex.nTier.FrameWork.Client.Undo16.png");
            this.barItemImageCollection.Images.SetKeyName(15, "Zenvedex.nTier.FrameWork.Client.Help16.png");
            this.barItemImageCollection.Images.SetKeyName(16, "Zenvedex.nTier.FrameWork.Client.About16.png");
            // 
            // SearchControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SearchControl";
            this.Load += new System.EventHandler(this.SearchControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.barItemImageCollection)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// This method is to configure search control 
        /// </summary>
        private void ConfigureSearchControl()
        {
            // This must run first: LoadOkAndCancelButtons adds its panel to gridControl and hooks
            // its Enter event, so a null grid would throw.
            InitGridControl();
            LoadOkAndCancelButtons();

        }

        /// <summary>
        /// This method initialize the Gridcontrol. This will re instaniate the Gridcontrol object only if it's null
        /// User control that inherits Search control can override this method if they have
        /// their own implementation of Gridcontrol
        /// </summary>
        protected void InitGridControl()
        {
            // OverView already had gridControl which is also SearchControl, so don't have to create a new one
            if (gridControl == null)
            {
                this.gridControl = new GridControl();
            }
        }

        /// <summary>
        /// This method is really to construct context menu that only specific to SearchControl
        /// </summary>
        /// <param name="type"></param>
        private void ConstructToolBarItems(RowSelectionType type)
        {
            // The grid supplies context menu items for the selection type. A null result adds
            // nothing.
            var barItems = gridControl.GetPopupContextMenuItems(type);
            if (barItems != null)
                AddToolBarItems(barItems, DisplayMenuType.ContextMenu);
        }






        /// <summary>
        /// This method sets the row selection mode of the grid control.
        /// User control can decide to have multiple selected row in the results shown in the result grid
        /// or just single 
        /// </summary>
        /// <param name="value"></param>
        private void SetGridRowSelectionMode(RowSelectionType value)
        {
            if (gridControl != null)
            {
                // RowSelectionType.Single turns multiple selection off, and every other value
                // turns it on.
                if (value == RowSelectionType.Single)
                    gridControl.AllowSelectMultiple = false;
                else
                    gridControl.AllowSelectMultiple = true;

            }
            // Adds the results grid's context menu items for the selection type. This private
            // method has only one caller, SearchControl_Load, so it runs once per Load.
            ConstructToolBarItems(value);

        }




        /// <summary>
        /// This method intializees the OK and Cancel button for SearchControl 
        /// </summary>
        private void LoadOkAndCancelButtons()
        {
            // Each call creates new buttons and a new panel. It is called by the constructors and
            // by the GridControl setter.
            buttonOK = new SimpleButton();
            var buttonCancel = new SimpleButton();
            var panelControl1 = new PanelControl();
            panelControl1.Dock = DockStyle.Bottom;
            panelControl1.Location = new System.Drawing.Point(0, 311);
            panelControl1.Name = "panelControl1";
            panelControl1.Size = new System.Drawing.Size(600, 32);

            // Buttons sit at x 440 and 520, each 75 wide, so they end at 515 and 595. That leaves
            // a 5-pixel gap and a 5-pixel right margin in the 600-wide panel, and the bottom-right
            // anchor keeps them there on resize.
            buttonOK.Location = new System.Drawing.Point(440, 5);
            buttonOK.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
            buttonOK.Name = "buttonOk";
            buttonOK.Size = new System.Drawing.Size(75, 23);
            buttonOK.TabIndex = 4;
            buttonOK.Text = "OK";
            buttonOK.Click += new EventHandler(buttonOK_Click);

            buttonCancel.Location = new System.Drawing.Point(520, 5);
            buttonCancel.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(75, 23);
            buttonCancel.TabIndex = 5;
            buttonCancel.Text = "Cancel";
            buttonCancel.Click += new EventHandler(buttonCancel_Click);

            panelControl1.Controls.Add(buttonOK);
            panelControl1.Controls.Add(buttonCancel);
            // The panel goes inside the results grid rather than this control, so the buttons
            // appear with the results.
            this.gridControl.Controls.Add(panelControl1);
            // enabling Focus events only on gridcontrol is either Popup or GridControl (new Grid)
            gridControl.Enter += new EventHandler(gridControl_Enter);
        }

        private void buttonFirst_Click(object sender, EventArgs e)
        {
            // Invoked only when at least one handler is attached.
            if (mFirstButtonClicked != null)
                mFirstButtonClicked(sender, e);
        }
        public event FirstButtonClicked OnFirstButtonClicked
        {
            // Delegate.Combine and Delegate.Remove treat null as empty. The first add stores the
            // handler, and removing the last one sets the field back to null.
            add { mFirstButtonClicked = (FirstButtonClicked)System.Delegate.Combine(mFirstButtonClicked, value); }
            remove { mFirstButtonClicked = (FirstButtonClicked)System.Delegate.Remove(mFirstButtonClicked, value); }
        }


        /// <summary>
        /// Derived classes can call this method to set mandatory fields for search results
        /// </summary>
        /// <param name="fieldsList"> fields list</param>
        protected void SetGridMandatoryFields(List<string> fieldsList)
        {
            // This does nothing when there is no results grid.
            if (gridControl != null)
            {
                gridControl.MandatoryFields = fieldsList;
            }
        }
        /// <summary>
        /// Derived classes need to routes call to set mandatory fields to search grid
        /// </summary>
        /// <param name="fieldsList"> fields list</param>
        protected void SetSearchGridMandatoryFields(List<string> fieldsList)
        {
            // Before Load, with no grid assigned, vGridControl is null and the list is dropped.
            if (vGridControl != null)
            {
                vGridControl.MandatoryFields = fieldsList;
            }
        }

        private void vGridControl_OnClearClick(object sender, EventArgs e)
        {
            if (OnClearClick != null)
                OnClearClick(sender, e);
        }

        private void SearchControl_Load(object sender, EventArgs e)
        {
            // A criteria grid assigned through SearchGridControl is reused; otherwise a new one is
            // created here.
            if (this.vGridControl == null)
                vGridControl = new SearchGridControl();

            // Handlers are attached each time this Load handler runs.
            vGridControl.OnSearchClick += new SearchClickEventHandler(vGridControl_SearchEvent);
            vGridControl.OnClearClick += new EventHandler(vGridControl_OnClearClick);
            // The criteria grid is docked on the left, titled Search, with no close button.
            PanelOptions panelOptions = new PanelOptions();
            panelOptions.DockStyle = DevExpress.XtraBars.Docking.DockingStyle.Left;
            panelOptions.Title = "Search";
            panelOptions.ShowCloseButton = false;
            ShowAsPanel(vGridControl, panelOptions);
            if (gridControl != null)
            {
                // The results are read-only and get the auto filter row.
                gridControl.EnableAutoFilter = true;
                gridControl.IsReadOnly = true;
                gridControl.OnStatusBarSetEvent += new StatusBarInfo(gridControl_StatusBarEvent);
                PanelOptions gridPanelOptions = new PanelOptions();
                gridPanelOptions.DockStyle = DevExpress.XtraBars.Docking.DockingStyle.Fill;
                // A null or empty grid Title gives the panel the title "Results".
                if (!string.IsNullOrEmpty(gridControl.Title))
                    gridPanelOptions.Title = gridControl.Title;
                else
                    gridPanelOptions.Title = "Results";
                gridPanelOptions.ShowCloseButton = false;
                gridPanelOptions.ShowAutoHideButton = false;
                ShowAsPanel(gridControl, gridPanelOptions); ;
            }

            // RowSelectionMode must be set before Load to take effect, because this is the only
            // place it is applied.
            SetGridRowSelectionMode(this.RowSelectionMode);
        }

        private void gridControl_Enter(object sender, EventArgs e)
        {
            this.SetButtonFocus((Control)sender, buttonOK);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            CloseForm();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The returned rows are discarded here. Derived classes override OnOkButtonClick to
            // act on the selection before the form closes.
            OnOkButtonClick();
            CloseForm();
        }

        void gridControl_StatusBarEvent(string message)
        {
            // Forwards the results grid's status message to the inherited status bar text.
            SetStatusBarText = message;
        }

        void vGridControl_SearchEvent(object sender, SearchClickEventArgs e)
        {
            // Search runs first, and its result is ignored; then subscribers get the same sender
            // and arguments.
            Search(sender, e.SearchCriteria);
            if (this.OnSearchClick != null)
                OnSearchClick(sender, e);
        }

        public List<string> DisplayColumns
        {
            set
            {
                // Write-only property, passed straight to the results grid.
                gridControl.SetDisplayColumns(value);
            }
        }

        public List<string> DisplaySearchRows
        {
            get { return this.displaySearchRows; }
            set
            {
                // Set VerticalGridDataSource first: with a criteria grid but no data source, this
                // throws. Without a criteria grid, the list is only stored.
                if (this.vGridControl != null)
                {
                    if (vGridControl.DataSource == null)
                        throw new Exception("Can not set the value DisplaySearchRows before SearchGridControl datasource");
                    this.vGridControl.SetDisplayRows(value);
                }
                displaySearchRows = value;
            }
        }

        /// <summary>
        /// This method occur in Searchcontrol
        /// </summary>
        /// <param name="dtoBase"> allow a object to have the return from search</param>
        /// <returns>List of DTOBase</returns>
        [Obsolete("Use overload method Search(object sender, object dtoBase)")]
        public virtual List<DTOBase> Search(object dtoBase)
        {
            return null;
        }

        public virtual List<DTOBase> Search(object sender, object dtoBase)
        {
            // The base version returns null and does nothing. Derived controls override it to run
            // a query on the criteria from vGridControl_SearchEvent.
            return null;
        }

        protected virtual List<DTOBase> OnOkButtonClick()
        {
            // Returns the results grid's selected rows. Overrides can act on them before the form
            // closes.
            return gridControl.GetSelectedRows();
        }
        public IList<DTOBase> GetSelectedRows
        {
            get
            {
                // Reads the same selection that the base OnOkButtonClick returns.
                return gridControl.GetSelectedRows();
            }
        }

        public override bool Validate()
        {
            // The && short-circuits, so base.Validate runs only when every child validates.
            return base.ValidateChildren() && base.Validate();
        }
    }
}
