/*
 * User control that hosts a GridControl assigned by a subclass and shows it in a docked panel when
 * the control loads. A subclass sets the grid through the GridControl property before Load. The
 * Load handler then forwards the grid's status messages to the status bar and displays the grid
 * filling a panel. That panel is titled with the grid's title, or with the control's own title
 * when the grid's is empty. The other members pass the data source, display columns, mandatory
 * fields, total formats and the updated and deleted DTO lists straight through to the grid, and
 * SetGridData holds a parameterless refresh callback.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using Zenvedex.nTier.Framework.Client.Common;
using Zenvedex.nTier.Framework.Shared.Communication.Messaging;
using Zenvedex.nTier.Framework.Shared.Communication;


namespace Zenvedex.nTier.Framework.Client.Controls
{
    /// <summary>
    /// ManageControl class that is a user control that manages data and has generic ADD,VIEW,MODIFY and DELETE behaviours
    /// </summary>
    public class ManageControl : BaseUserControl, IGridEvents
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// RefreshData invokes this with no arguments, so it must wrap a parameterless method such
        /// as one matching DelegateRefreshData.
        /// </summary>
        protected System.Delegate SetGridData;
        protected delegate void DelegateRefreshData();

        /// <summary>
        /// Disposes the unmanaged code
        /// </summary>
        /// <param name="disposing">flag to indicate whether disposed</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer components are released when disposing is true, while the base
            // call runs in every case.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Load += new System.EventHandler(this.ManageControl_Load);
        }

        #region Grid related
        GridControl gridControl;

        protected object GridDataSource
        {
            set
            {
                // Multiple selection is re-enabled on every assignment, just before the data is
                // bound.
                this.gridControl.AllowSelectMultiple = true;
                this.gridControl.DataSource = value;
            }
        }

        protected virtual GridControl GridControl
        {
            get
            {
                return this.gridControl;
            }
            set
            {
                this.gridControl = value;
            }
        }
        #endregion

        #region Constructors
        public ManageControl()
        {
            InitializeComponent();
            // Both constructors run the same setup, so default toolbar items are enabled whichever
            // one is used.
            ConfigureDefaultSettings();
        }


        public ManageControl(MessageController controller)
            : base(controller)
        {
            InitializeComponent();
            ConfigureDefaultSettings();
        }

        #endregion

        protected void InitGridControl()
        {
            // Unlike SetGridMandatoryFields, this and the other grid pass-throughs do not check
            // for a null grid, so the grid must be assigned first.
            this.gridControl.IsReadOnly = true;
            this.gridControl.EnableNewRow = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Top;
        }


        private void ConfigureDefaultSettings()
        {
            //enabling  default toolbarItems

            this.EnableDefaultToolBarItems = true;
        }

        /// <summary>
        /// sets the columns that have to be mandatory validated
        /// </summary>
        protected void SetGridMandatoryFields(List<string> fieldsList)
        {
            if (this.gridControl != null)
                this.gridControl.MandatoryFields = fieldsList;
        }

        private void RefreshData()
        {
            // Does nothing when no callback has been set.
            if (this.SetGridData != null)
                this.SetGridData.DynamicInvoke();
        }

        private void ManageControl_Load(object sender, EventArgs e)
        {
            // Without an assigned grid, nothing is subscribed or shown.
            if (this.gridControl != null)
            {
                this.gridControl.OnStatusBarSetEvent += new StatusBarInfo(gridControl_StatusBarEvent);
                PanelOptions panelOptions = new PanelOptions();
                panelOptions.DockStyle = DevExpress.XtraBars.Docking.DockingStyle.Fill;

                if (!string.IsNullOrEmpty(gridControl.Title))
                    panelOptions.Title = gridControl.Title;

                else
                    panelOptions.Title = this.Title;
                panelOptions.ShowCloseButton = false;
                panelOptions.ShowAutoHideButton = false;
                this.ShowAsPanel(this.gridControl, panelOptions);

            }

        }

        private void gridControl_StatusBarEvent(string message)
        {
            this.SetStatusBarText = message;
        }

        public event SearchClickEventHandler OnSearchClick;

        /// <summary>
        /// sets the display columns list
        /// </summary>
        public List<string> DisplayColumns
        {
            set { this.gridControl.SetDisplayColumns(value); }
        }

        /// <summary>
        /// Updated DTO List
        /// </summary>
        protected List<Zenvedex.nTier.Framework.Shared.Communication.DTOBase> UpdatedDTOList
        {
            get { return this.gridControl.UpdatedDTOList; }
        }

        /// <summary>
        /// deleted DTO List
        /// </summary>
        protected List<Zenvedex.nTier.Framework.Shared.Communication.DTOBase> DeletedDTOIDList
        {
            get { return this.gridControl.DeletedDTOList; }
        }

        public override bool Validate()
        {
            // The && short-circuits, so base.Validate runs only when every child validates.
            return this.ValidateChildren() && base.Validate();
        }

        protected void TotalColumnFormat(IList<TotalColumnFormat> listTotalColumnFormat)
        {
            this.gridControl.TotalColumnFormat(listTotalColumnFormat);
        }
    }
}
