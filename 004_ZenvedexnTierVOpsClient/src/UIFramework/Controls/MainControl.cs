using System;
using System.Windows.Forms;
using Zenvedex.nTier.Framework.Shared.Communication.Messaging;
using Zenvedex.nTier.VOps.Client.UI.Dialogs;
using AboutForm = Zenvedex.UI.Dialogs.AboutForm;

namespace Zenvedex.nTier.VOps.Client.UIFramework.Controls
{
    /// <summary>
    /// Self sufficient client window that employees the idea of having both edit and search on the same window real estate
    /// using tabs.
    /// </summary>
    public class MainControl : Zenvedex.nTier.Framework.Client.Controls.MainControl
    {
        #region Fields

        GridControl gridControl;
        SearchGridControl searchGridControl;

        #endregion

        #region Constructor
        /// <summary>
        /// Default Constructor.
        /// </summary>
        public MainControl()
        {
            // Passing null leaves the child grids without a message controller.
            InitMainControl(null);
        }

        /// <summary>
        /// Constructor that takes a MessageController object which helped passed logging throughout the main control.
        /// </summary>
        /// <param name="controller"></param>
        public MainControl(MessageController controller)
            : base(controller)
        {
            // The same controller is handed to both the grid and the search grid so they share
            // logging.
            InitMainControl(controller);
        }
   
        #endregion

        #region Properties

        /// <summary>
        /// Hides the base property so both this class and the base hold the same grid.
        /// </summary>
        public GridControl GridControl 
        {
            get { return gridControl; }
            set
            {
                gridControl = value;
                // The base copy must be updated too, or the base keeps working with the old grid.
                base.GridControl = value;
            }
        }
        #endregion

        #region Private Methods

        private void InitMainControl(MessageController controller)
        {
            // The wait cursor is reset to the default in the Load handler once the control has
            // loaded.
            Cursor.Current = Cursors.WaitCursor;

            //Instantiate the control that holds all grids in the form.
            gridControl = new GridControl(controller);
            // The grid needs the bar manager before the base class is given the grid.
            gridControl.BarManager = this.barManager;

            //Provide the Base class with the GridControl object.
            base.GridControl = gridControl;

            //Instantiate the control that displays rows one by one (used in quicksearch).
            this.searchGridControl = new SearchGridControl(controller);

            //Provide the Base class with the SearchGridControl.
            base.SearchGridControl = this.searchGridControl;

            //Add events for this base class.
            Load += new EventHandler(MainControl_Load);
           
        }

        #endregion

        #region Protected Event Methods

        protected override void OnAboutHelpClick()
        {
            try
            {
                // The dialog is disposed after closing, before the base handler runs.
                using (AboutForm dlg = new AboutForm())
                {
                    dlg.ShowDialog(this);
                }

                // The base handler runs only after the dialog closes, and it is skipped if showing
                // the dialog throws.
                base.OnAboutHelpClick();
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Handles the VM Help request event and
        /// passes the event args back to the caller
        /// </summary>
        /// <param name="HelpFileFolder"></param>
        /// <param name="HelpFileName"></param>
        /// <param name="HelpNavigator"></param>
        protected override void OnViewHelpClick(string HelpFileFolder, string HelpFileName, string HelpNavigator)
        {
            base.OnViewHelpClick(HelpFileFolder, HelpFileName, HelpNavigator);
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Sets the mouse back to normal from a WaitCursor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainControl_Load(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.Default;
        }
        #endregion
    }
}
