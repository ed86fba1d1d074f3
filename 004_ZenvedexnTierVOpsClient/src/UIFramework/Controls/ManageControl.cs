/*
 * A Windows Forms management control that shows a wait cursor and creates a grid tied to the
 * inherited bar manager when it is constructed, then initialises the grid and restores the default
 * cursor when it loads.
 */
using System;
using System.Windows.Forms;

using Zenvedex.nTier.Framework.Client.Controls;
using Zenvedex.nTier.Framework.Shared.Communication.Messaging;

namespace Zenvedex.nTier.VOps.Client.UIFramework.Controls
{
    public class ManageControl : Zenvedex.nTier.Framework.Client.Controls.ManageControl
    {
        private GridControl gridControl;
        /// <summary>
        /// Hides the base property. Setting it updates both this field and the base, so both refer
        /// to the same grid.
        /// </summary>
        public new GridControl GridControl
        {
            get { return gridControl; }
            set { gridControl = value; base.GridControl = value; }
        }

        #region Constructors

        public ManageControl()
        {
            InitManageControl();
        }

        public ManageControl(MessageController controller) : base(controller)
        {
            InitManageControl();
        }

        private void ManageControl_Load(object sender, EventArgs e)
        {
            InitGridControl();
            Cursor.Current = Cursors.Default;
        }

        private void InitManageControl()
        {
            Cursor.Current = Cursors.WaitCursor;
            gridControl = new GridControl();
            gridControl.BarManager = barManager;
            // Assigned through the property so that the base class receives the grid too.
            GridControl = gridControl;
            this.Load += new System.EventHandler(ManageControl_Load);
        }

        #endregion


    }
}
