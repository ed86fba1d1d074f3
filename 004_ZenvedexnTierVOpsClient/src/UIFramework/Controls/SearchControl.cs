/*
 * Extends the framework search control by supplying its own grid and search-grid controls, both
 * built from the same message controller, which is null for the parameterless constructor.
 * Construction shows a wait cursor. The Load handler restores the default cursor and then
 * initializes the grid, so the wait cursor lasts until the control loads.
 */
using System;
using System.Windows.Forms;
using Zenvedex.nTier.Framework.Shared.Communication.Messaging;

namespace Zenvedex.nTier.VOps.Client.UIFramework.Controls
{
    public class SearchControl : Zenvedex.nTier.Framework.Client.Controls.SearchControl
    {
        #region Fields (2)

        private GridControl gridControl;
        private SearchGridControl searchGridControl;

        #endregion Fields

        #region Properties (1)

        /// <summary>
        /// Returns the grid control for searching
        /// </summary>
        public new GridControl GridControl
        {
            get { return gridControl; }
            // The setter writes both the local field and the base property, so the two always
            // refer to the same grid.
            set
            {
                gridControl = value;
                base.GridControl = value;
            }
        }

        #endregion Properties

        #region Constructors (2)

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchControl"/> class.
        /// </summary>
        public SearchControl()
        {
            // Set before InitSearchControl so the cursor already shows waiting while the child
            // controls are built.
            Cursor.Current = Cursors.WaitCursor;
            InitSearchControl(null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchControl"/> class.
        /// </summary>
        /// <param name="controller">The controller.</param>
        public SearchControl(MessageController controller): base(controller)
        {
            Cursor.Current = Cursors.WaitCursor;
            InitSearchControl(controller);
        }


        #endregion Constructors

        #region Methods (3)

        // Private Methods (3) 

        /// <summary>
        /// Initializes the search control.
        /// </summary>
        /// <param name="controller">The controller.</param>
        private void InitSearchControl(MessageController controller)
        {
            Cursor.Current = Cursors.WaitCursor;
            gridControl = new GridControl(controller);
            // The new grid gets this control's bar manager before it is registered with the base
            // class.
            gridControl.BarManager = barManager;
            base.GridControl = gridControl;
            searchGridControl = new SearchGridControl(controller);
            base.SearchGridControl = searchGridControl;

            // Grid initialization waits for the Load event, which also ends the wait cursor
            // started during construction.
            Load += new EventHandler(SearchControl_Load);
        }

        /// <summary>
        /// Handles the Load event of the SearchControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void SearchControl_Load(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.Default;
            InitGridControl();
        }

        /// <summary>
        /// Initializes the designer layout of the control.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchControl));
            ((System.ComponentModel.ISupportInitialize)(barItemImageCollection)).BeginInit();
            SuspendLayout();
            // 
            // dockContainer
            // 
            dockContainer.Size = new System.Drawing.Size(686, 391);
            // 
            // barItemImageCollection
            // 
            barItemImageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("barItemImageCollection.ImageStream")));
            barItemImageCollection.Images.SetKeyName(0, "Zenvedex.nTier.Framework.Client.Close16.png");
            barItemImageCollection.Images.SetKeyName(1, "Zenvedex.nTier.Framework.Client.Save16.png");
            barItemImageCollection.Images.SetKeyName(2, "Zenvedex.nTier.FrameWork.Client.Refresh16.png");
            barItemImageCollection.Images.SetKeyName(3, "Zenvedex.nTier.FrameWork.Client..Filter16.png");
            barItemImageCollection.Images.SetKeyName(4, "Zenvedex.nTier.FrameWork.Client.Copy16.png");
            barItemImageCollection.Images.SetKeyName(5, "Zenvedex.nTier.FrameWork.Client.Cut16.png");
            barItemImageCollection.Images.SetKeyName(6, "Zenvedex.nTier.FrameWork.Client.Export.CSV16.png");
            barItemImageCollection.Images.SetKeyName(7, "Zenvedex.nTier.FrameWork.Client.Export.PDF16.png");
            barItemImageCollection.Images.SetKeyName(8, "Zenvedex.nTier.FrameWork.Client.Export.RTF16.png");
            barItemImageCollection.Images.SetKeyName(9, "Zenvedex.nTier.FrameWork.Client.Export.XLS16.png");
            barItemImageCollection.Images.SetKeyName(10, "Zenvedex.nTier.FrameWork.Client.Export16.png");
            barItemImageCollection.Images.SetKeyName(11, "Zenvedex.nTier.FrameWork.Client.Paste16.png");
            barItemImageCollection.Images.SetKeyName(12, "Zenvedex.nTier.FrameWork.Client.SelectAll16.png");
            barItemImageCollection.Images.SetKeyName(13, "Zenvedex.nTier.FrameWork.Client.ClearSelection16.png");
            barItemImageCollection.Images.SetKeyName(14, "Zenvedex.nTier.FrameWork.Client.Undo16.png");
            barItemImageCollection.Images.SetKeyName(15, "Zenvedex.nTier.FrameWork.Client.Help16.png");
            barItemImageCollection.Images.SetKeyName(16, "Zenvedex.nTier.FrameWork.Client.About16.png");
            // 
            // SearchControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            Name = "SearchControl";
            ((System.ComponentModel.ISupportInitialize)(barItemImageCollection)).EndInit();
            ResumeLayout(false);
        }

        #endregion Methods
    }
}
