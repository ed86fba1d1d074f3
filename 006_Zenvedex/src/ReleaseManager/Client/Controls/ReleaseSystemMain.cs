/*
 * Shows the release profiles in a grid and runs profile management and the upgrade flow from it.
 * The constructor wires the designer-built bar items into the toolbar, main menu and grid context
 * menu, and hooks the grid events. Load fills the grid from Util and subscribes the validation
 * delegate. Add, Edit, Duplicate and double-click open AddEditProfile in a modal BaseForm, and the
 * grid reloads when that form reports a created profile. Upgrade disables commands and validates
 * the profile through the delegate's BeginInvoke; the callback returns to the UI thread to show an
 * error or open ReleaseMain. validateProfileInProgress, validatingProfile and the three version
 * fields are shared between the click, EnableDisableBarItems, the worker and the callback.
 */
#region NameSpace references

using System;
using System.Collections.Generic;
using System.Drawing;
using Zenvedex.ReleaseManager.Client.DTO;
using Zenvedex.nTier.VOps.Client.UI.Dialogs;
using Zenvedex.ReleaseManager.Client.ReleaseService;
using Zenvedex.ReleaseManager.Logging;
using Zenvedex.nTier.ReleaseManager.Client;
using Zenvedex.nTier.VOps.Client.UIFramework.Dialogs;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Zenvedex.nTier.VOps.Client.UIFramework.Controls;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Zenvedex.ReleaseManager.Client.Service;
using System.IO;

#endregion

namespace Zenvedex.ReleaseManager.Client.Controls
{
    /// <summary>
    /// This is the main control for release system 
    /// </summary>
    public partial class ReleaseSystemMain : MainControl
    {
        #region declaration

        /// <summary>
        /// Signature of the validation run through BeginInvoke/EndInvoke: it takes the profile and
        /// returns null or empty when it passes, otherwise the message text to show.
        /// </summary>
        private delegate string ValidateProfileDelegate(ReleaseProfileDTO selectedProfile);
        /// <summary>
        /// Used only to marshal ShowUpgradeWindow(string) back onto the UI thread from the async
        /// callback.
        /// </summary>
        private delegate void MethodHandlerDelegate(string message);

        /// <summary>
        /// Null until ReleaseSystemMainLoad subscribes ValidateSelectedProfileDetails. The Upgrade
        /// click starts validation only when this is non-null, and the callback calls EndInvoke on
        /// it.
        /// </summary>
        private event ValidateProfileDelegate ValidateProfileHandler;
        /// <summary>
        /// Replaced on each load or reload and bound directly as the grid's data source.
        /// </summary>
        private List<ReleaseProfileDTO> lstProfileDetails = new List<ReleaseProfileDTO>();
        /// <summary>
        /// A new instance is created by every Add, Edit, Duplicate, Delete and double-click.
        /// ShowProfileWindow and ProfileBaseformClosed read whichever instance was assigned last.
        /// </summary>
        private AddEditProfile addEditProfile;
        /// <summary>
        /// Holds the upgrade control from the last ShowUpgradeWindow(profile) call, so that
        /// ReleaseFormClosing can query and stop its status control.
        /// </summary>
        private ReleaseMain releaseMain;
        private List<ReleaseProfileDTO> vGridSource = new List<ReleaseProfileDTO>();
        /// <summary>
        /// Rebuilt on each ShowProfileWindow call, so every profile dialog gets its own FormClosed
        /// subscription.
        /// </summary>
        private BaseForm profileBaseform;
        /// <summary>
        /// Recomputed on every mouse press and read on double click, so double click can tell
        /// whether the press landed inside a data row. Null until the first press.
        /// </summary>
        GridHitInfo hitInfo;
        /// <summary>
        /// Set on the worker thread by validation. All three version fields are read later on the
        /// UI thread, when ShowUpgradeWindow(profile) passes them to the package generation
        /// control.
        /// </summary>
        private int clientFromRelease;
        private int clientToRelease;
        private int applicableClientToRelease;
        /// <summary>
        /// True from the Upgrade click until ShowUpgradeWindow(string) runs. While it is true,
        /// EnableDisableBarItems keeps Upgrade disabled.
        /// </summary>
        private bool validateProfileInProgress = false;
        /// <summary>
        /// Overwritten by every command that reads the focused row, including while a validation is
        /// running.
        /// </summary>
        private ReleaseProfileDTO selectedProfile;
        /// <summary>
        /// The profile chosen at the Upgrade click; other commands do not change it.
        /// </summary>
        private ReleaseProfileDTO validatingProfile;
        
        #endregion

        #region constructor

        /// <summary>
        /// This is the basic constructor.
        /// </summary>
        /// <remarks>
        /// This constructor 
        /// <list>
        /// <item><description> Initialize the component.</description></item>
        /// <item><description> Configure the main control.</description></item>
        /// <item><description> Attach the grid event.</description></item>
        /// </list>
        /// </remarks>
        public ReleaseSystemMain()
        {
            // Must run first: the bar items that ConfigureMainControl adds to menus are created in
            // InitializeComponent.
            InitializeComponent();
            ConfigureMainControl();

            // Double click opens the edit dialog, a change of focused row recomputes the bar
            // items, and a mouse press records the hit info that the double-click handler checks.
            GridControl.baseGridView.DoubleClick += new EventHandler(BaseGridViewDoubleClick);
            GridControl.BaseGridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(BaseGridViewFocusedRowChanged);
            GridControl.BaseGridView.MouseDown += new MouseEventHandler(BaseGridViewMouseDown);
            // Reading Application Credentials from App.Config file
            Util.Instance.ProcessCredentialsAppSettings();
        }

        #endregion


        #region configuration methods

        /// <summary>
        /// This method allows configuration for the main control.
        /// </summary>
        /// <remarks>
        /// Following operations are carried out when this method is called.
        /// <list>
        /// <item><description> Adding toolbar items in the tools and main menubar.</description></item>
        /// <item><description> Adding context menu items.</description></item>
        /// </list>
        /// </remarks>
        private void ConfigureMainControl()
        {
            //to add in the toolbar
            AddToolbarItems();
            // The same five items go to the main menubar, passed with the same ContextMenu display
            // type used for the toolbar.
            AddMenubarItems();
            //to add in contexr menu items
            AddContextMenuItems();
        }

        #endregion

        #region VesselOps UI methods

        /// <summary>
        /// This method is called when the release system main view is loaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReleaseSystemMainLoad(object sender, EventArgs e)
        {
            // Any failure shows a dialog and is logged. The steps after the failing one are
            // skipped, including the subscription of the validation handler.
            try
            {
                // Read-only grid with docking and the panel header off.
                GridControl.IsEditable = false;
                dockContainer.EnableDocking = false;
                EnablePanelHeader = false;
                GridControl.EnableRowStyleOnDelete = false;
                // The result may be null; the check below treats null like an empty list.
                lstProfileDetails = Util.Instance.GetAllReleaseProfile();
                GridControl.DataSource = lstProfileDetails;
                GridControl.SetDisplayColumns(ReleaseManagerConstants.ProfileHeaderStrings);
                // Applied after SetDisplayColumns and targets whichever column ends up at index 1.
                GridControl.baseGridView.Columns[1].Width = 250;
                if (lstProfileDetails != null && lstProfileDetails.Count > 0)
                {
                    // With no profiles, Duplicate, Edit, Delete and Upgrade are disabled. Add is
                    // never touched by EnableDisableBarItems, so it stays usable.
                    EnableDisableBarItems(true);
                }
                else
                {
                    EnableDisableBarItems(false);
                }
                // Subscribed here rather than in the constructor, so Upgrade validates only after
                // a successful load.
                ValidateProfileHandler += new ValidateProfileDelegate(ValidateSelectedProfileDetails);
            }
            catch (Exception ex)
            {
                UserInteractionDialogs.ShowMessageDialog("An error occured while loading the application.", "Release Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Logger.LogError(this, ex.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
            }
        }

        /// <summary>
        /// This method adds the toolbar items.
        /// </summary>
        /// <remarks>
        /// Adds the Add,Edit,Duplicate,Delete and Upgrade toolbar items in the tools/main menubar 
        /// to perform Profile management operations.
        /// </remarks>
        private void AddToolbarItems()
        {
            // Items are listed in order: Add, Edit, Duplicate, Delete, Upgrade. The group indexes
            // below depend on this order.
            List<BarItem> addItems = new List<BarItem>();
            addItems.Add(barItemAddProfile);
            addItems.Add(barItemEditProfile);
            addItems.Add(barItemDuplicateProfile);
            addItems.Add(barItemDeleteProfile);
            addItems.Add(barItemVesselOpsUpgrade);
            AddToolBarItems(addItems,Zenvedex.nTier.Framework.Client.UI.Common.DisplayMenuType.ContextMenu);
            // Separators are placed by link position (3 and 4). Adding or reordering links ahead
            // of them moves the separators.
            barTools.ItemLinks[3].BeginGroup = true;
            barTools.ItemLinks[4].BeginGroup = true;
        }

        /// <summary>
        /// This method adds the same items to the main menubar.
        /// </summary>
        private void AddMenubarItems()
        {
            List<BarItem> menuItems = new List<BarItem>();
            menuItems.Add(barItemAddProfile);
            menuItems.Add(barItemEditProfile);
            menuItems.Add(barItemDuplicateProfile);
            menuItems.Add(barItemDeleteProfile);
            menuItems.Add(barItemVesselOpsUpgrade);
            AddMenuBarItems(menuItems, Zenvedex.nTier.Framework.Client.UI.Common.DisplayMenuType.ContextMenu);
        }

        /// <summary>
        /// This method adds the context menu items.
        /// </summary>
        /// <remarks>
        /// Adds the Add,Edit,Duplicate,Delete and Upgrade context menus for Profile management operations.
        /// </remarks>
        private void AddContextMenuItems()
        {
            // Builds the same five-item list for the grid's popup menu, registered with this
            // control's barManager.
            List<BarItem> contextMenu = new List<BarItem>();
            contextMenu.Add(barItemAddProfile);
            contextMenu.Add(barItemEditProfile);
            contextMenu.Add(barItemDuplicateProfile);
            contextMenu.Add(barItemDeleteProfile);
            contextMenu.Add(barItemVesselOpsUpgrade);
            GridControl.AddPopupMenuItems(contextMenu, barManager);
            // As on the toolbar, group starts are set by index into the popup's link list.
            this.GridControl.PopupContextMenu.ItemLinks[3].BeginGroup = true;
            this.GridControl.PopupContextMenu.ItemLinks[4].BeginGroup = true;
        }

        /// <summary>
        /// This method enables and disables the toolbar items.
        /// </summary>
        /// <param name="enable">True/False</param>
        private void EnableDisableBarItems(bool enable)
        {
            // Add is never changed here. The other three follow the argument directly.
            barItemDuplicateProfile.Enabled = enable;
            barItemEditProfile.Enabled = enable;
            barItemDeleteProfile.Enabled = enable;
            // Upgrade also needs no validation running. For example, enable=true while validating
            // gives false.
            barItemVesselOpsUpgrade.Enabled = enable && !validateProfileInProgress;
            
            // The focused row is read into a local that shares the field's name, so the field
            // selectedProfile is not changed by this call.
            ReleaseProfileDTO selectedProfile = GridControl.BaseGridView.GetRow(GridControl.BaseGridView.FocusedRowHandle) as ReleaseProfileDTO;
            // Edit and Delete stay disabled only while the focused row is the profile being
            // validated, matched by ProfileName; focusing any other row enables them again and
            // clears the wait message. Upgrade stays disabled until the validation ends.
            if (validateProfileInProgress && this.validatingProfile != null && selectedProfile != null && this.validatingProfile.ProfileName == selectedProfile.ProfileName)
            {
                barItemEditProfile.Enabled = false;
                barItemDeleteProfile.Enabled = false;
                barItemVesselOpsUpgrade.Enabled = false;
                // This is the same wait text the Upgrade click shows, so it reappears when focus
                // returns to the profile being validated.
                base.ShowMessage("Validating the profile details. Please wait...", Zenvedex.nTier.Framework.Client.UI.Common.MessageType.Information, Zenvedex.nTier.Framework.Client.UI.Common.BarIndexType.ToolBar);

            }
            else
            {
                // Any toolbar message is cleared on every other path, including a validation error
                // left by ShowUpgradeWindow(string), so moving the focused row removes it.
                base.HideMessage(Zenvedex.nTier.Framework.Client.UI.Common.BarIndexType.ToolBar);
            }
        }

        /// <summary>
        /// This method loads the release profiles in the grid.
        /// </summary>
        private void LoadProfiles()
        {
            // Rebinds the grid only. Bar item states are not recomputed here, and column settings
            // from Load are not reapplied.
            lstProfileDetails = Util.Instance.GetAllReleaseProfile();
            GridControl.DataSource = lstProfileDetails;
        }

        /// <summary>
        /// This method shows the profile window with the specified title
        /// </summary>
        /// <param name="title">Profile screen title</param>
        /// <param name="isEdit">true/false</param>
        private void ShowProfileWindow(string title, bool isEdit)
        {
            // The caller must assign addEditProfile first. If it is null, the next lines throw and
            // the catch below reports a loading error.
            try
            {
                base.HideMessage(Zenvedex.nTier.Framework.Client.UI.Common.BarIndexType.ToolBar);
                // Edit passes true; Add and Duplicate pass false.
                addEditProfile.IsProfileEditing = isEdit;
                profileBaseform = new BaseForm();
                profileBaseform.EnableCaptionPrefix = false;
                profileBaseform.Text = title;
                profileBaseform.IsResizable = false;
                profileBaseform.Icon = Properties.Resources.ReleaseManager;
                profileBaseform.AddControl(addEditProfile);
                profileBaseform.Size = new System.Drawing.Size(810, 380);
                profileBaseform.FormBorderStyle = FormBorderStyle.FixedSingle;
                profileBaseform.StartPosition = FormStartPosition.CenterParent;
                // Subscribed on the fresh form, so each dialog raises ProfileBaseformClosed
                // exactly once.
                profileBaseform.FormClosed += new FormClosedEventHandler(ProfileBaseformClosed);
                // Modal: this call returns only after the dialog closes and ProfileBaseformClosed
                // has run.
                profileBaseform.ShowDialog();

            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                Logger.LogError(this, ex.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
                base.ShowMessage("An error occured while loading the profile window.", Zenvedex.nTier.Framework.Client.UI.Common.MessageType.Error, Zenvedex.nTier.Framework.Client.UI.Common.BarIndexType.ToolBar);

            }
        }
        #endregion

        #region  Event Handlers

        /// <summary>
        /// Occurs when the Profile window is closed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProfileBaseformClosed(object sender, FormClosedEventArgs e)
        {
            // Reloads only when the dialog set ProfileCreated. The flag is then reset, so a later
            // close of the same instance does not reload again.
            if (addEditProfile != null && addEditProfile.ProfileCreated)
            {
                LoadProfiles();
                addEditProfile.ProfileCreated = false;
            }
        }

        /// <summary>
        /// Occurs when the focused row is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BaseGridViewFocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {

            // A negative handle is not a data row (for example, an empty grid), so Duplicate,
            // Edit, Delete and Upgrade are turned off.
            if (this.GridControl.BaseGridView.FocusedRowHandle < 0)
            {
                EnableDisableBarItems(false);
                return;
            }
            EnableDisableBarItems(true);
        }

        /// <summary>
        /// Occurs when the click on the grid is double clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BaseGridViewDoubleClick(object sender, EventArgs e)
        {
            // No mouse press recorded yet means nothing to act on.
            if (hitInfo != null)
            {
                // Double click follows the Edit button's enabled state. It is therefore blocked
                // when the focused row is the profile under validation, or when no data row is
                // focused.
                if (hitInfo.InRow && barItemEditProfile.Enabled)
                {
                    addEditProfile = new AddEditProfile();
                    // The focused row, not the clicked point, supplies the profile. The press that
                    // produced hitInfo normally focuses that row.
                    selectedProfile = GridControl.BaseGridView.GetRow(GridControl.BaseGridView.FocusedRowHandle) as ReleaseProfileDTO;
                    if (selectedProfile != null)
                    {
                        addEditProfile.SelectedProfile = selectedProfile;
                        ShowProfileWindow("Edit Profile " + selectedProfile.ProfileName, true);
                    }
                }
            }
        }

        private void BaseGridViewMouseDown(object sender, MouseEventArgs e)
        {
            // Mouse coordinates are already in grid space, so they are passed straight to
            // CalcHitInfo.
            hitInfo = GridControl.BaseGridView.CalcHitInfo(new Point(e.X, e.Y));
        }

        /// <summary>
        /// Occures when the menu item is clicked for profile adding.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BarItemAddProfileItemClick(object sender, ItemClickEventArgs e)
        {
            // A null SelectedProfile together with isEdit=false opens the dialog for a new
            // profile.
            addEditProfile = new AddEditProfile();
            addEditProfile.SelectedProfile = null;
            ShowProfileWindow("Add Profile", false);
        }

        /// <summary>
        /// Occures when the menu item is clicked for profile editing.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BarItemEditProfileItemClick(object sender, ItemClickEventArgs e)
        {
            // Requires a data row, mirroring the check in BaseGridViewFocusedRowChanged.
            if (this.GridControl.BaseGridView.FocusedRowHandle > -1)
            {
                addEditProfile = new AddEditProfile();
                selectedProfile = GridControl.BaseGridView.GetRow(GridControl.BaseGridView.FocusedRowHandle) as ReleaseProfileDTO;
                if (selectedProfile != null)
                {
                    addEditProfile.SelectedProfile = selectedProfile;
                    ShowProfileWindow("Edit Profile " + selectedProfile.ProfileName, true);
                }
            }
        }

        /// <summary>
        /// Occures when the menu item is clicked for profile duplicating.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BarItemDuplicateProfileItemClick(object sender, ItemClickEventArgs e)
        {
            if (this.GridControl.BaseGridView.FocusedRowHandle > -1)
            {
                addEditProfile = new AddEditProfile();
                selectedProfile = GridControl.BaseGridView.GetRow(GridControl.BaseGridView.FocusedRowHandle) as ReleaseProfileDTO;
                if (selectedProfile != null)
                {
                    // The name is pre-filled with a suffix: profile "Prod" opens as "Prod_Copy".
                    // The source profile is passed in, and the dialog opens with isEdit=false.
                    addEditProfile.ProfileName = selectedProfile.ProfileName + "_Copy";
                    addEditProfile.SelectedProfile = selectedProfile;
                    ShowProfileWindow("Duplicate Profile " + selectedProfile.ProfileName, false);
                }
            }
        }

        /// <summary>
        /// Occures when the menu item is clicked for profile deleting.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BarItemDeleteProfileItemClick(object sender, ItemClickEventArgs e)
        {
            //confirmation dialog for profile deleting
            if (this.GridControl.BaseGridView.FocusedRowHandle > -1)
            {
                addEditProfile = new AddEditProfile();
                selectedProfile = GridControl.BaseGridView.GetRow(GridControl.BaseGridView.FocusedRowHandle) as ReleaseProfileDTO;
                if (selectedProfile != null)
                {
                    // Deletion happens only on Yes. The grid is then reloaded so the removed row
                    // disappears.
                    if (UserInteractionDialogs.ShowMessageDialog(string.Format("Are you sure you want to delete '{0}' profile?", selectedProfile.ProfileName), "Confirm Profile Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        Util.Instance.DeleteProfile(selectedProfile);
                        LoadProfiles();
                    }
                }
            }
        }

        /// <summary>
        /// Occures when the menu item is clicked for upgrading vessel ops
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BarItemUpgradeVesselOpsItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Without a focused data row the click does nothing.
                if (this.GridControl.BaseGridView.FocusedRowHandle > -1)
                {
                    //Switches for disabling editing of toolbar items once we have started upgrade process.
                    validateProfileInProgress = true;

                    base.HideMessage(Zenvedex.nTier.Framework.Client.UI.Common.BarIndexType.ToolBar);
                    
                    selectedProfile = GridControl.BaseGridView.GetRow(GridControl.BaseGridView.FocusedRowHandle) as ReleaseProfileDTO;
                    // This snapshot is what the worker validates and what the upgrade window later
                    // opens. Edit, Duplicate and Delete may overwrite selectedProfile in the
                    // meantime.
                    validatingProfile = selectedProfile;
                    barItemEditProfile.Enabled = false;
                    barItemDeleteProfile.Enabled = false;
                    barItemVesselOpsUpgrade.Enabled = false;
                    base.ShowMessage("Validating the profile details. Please wait...", Zenvedex.nTier.Framework.Client.UI.Common.MessageType.Information, Zenvedex.nTier.Framework.Client.UI.Common.BarIndexType.ToolBar);

                    if (ValidateProfileHandler != null)
                    {
                        // Runs ValidateSelectedProfileDetails asynchronously with the snapshot.
                        // When it finishes, ValidateSelectedProfileDetailsAsynResult is called on
                        // the worker side.
                        ValidateProfileHandler.BeginInvoke(validatingProfile, new AsyncCallback(ValidateSelectedProfileDetailsAsynResult), null);
                    }
                }
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                Logger.LogError(this, ex.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
                base.ShowMessage("An error occured while loading the upgrade window.", Zenvedex.nTier.Framework.Client.UI.Common.MessageType.Error, Zenvedex.nTier.Framework.Client.UI.Common.BarIndexType.ToolBar);
            }
            finally
            {
                // Runs as soon as validation has been started, not when it completes.
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Runs off the UI thread and touches no controls. The checks run in order: DSN, client ID,
        /// release server URL, client authentication, package path, proxy, current version, target
        /// release, update availability. The first four return on the first error. Package path and
        /// proxy messages accumulate, each ending in "\n". A null return means the profile passed.
        /// </summary>
        private string ValidateSelectedProfileDetails(ReleaseProfileDTO selectedProfile)
        {
            string errorMessage = null;
            string errorMessages = null;
            bool isValidClientId = false;

            //Testing for VesselOps DataSource name
            bool isDataSource = ClientRepository.Instance.TestDSN(selectedProfile.DataSourceName, selectedProfile.SQLServerUserName, selectedProfile.SQLServerUserPassword, out errorMessage);
            // If the DSN test fails but reports no message, validation continues with
            // isValidClientId still false. The version and availability steps below are then
            // skipped.
            if (!isDataSource)
            {
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    return errorMessage;
                }
            }
            else
            {
                if (!ClientRepository.Instance.IsClientGUID(selectedProfile.ClientID, selectedProfile.DataSourceName, selectedProfile.SQLServerUserName, selectedProfile.SQLServerUserPassword))
                {
                    isValidClientId = false;
                    return "Invalid Client ID with the selected profile.";
                }
                else
                {
                    isValidClientId = true;
                }
            }

            //Validating Release Server Proper
            errorMessage = null;
            // Failure is judged by the error text, not the return value. isReleaseServer still
            // gates the proxy check and the target-release lookup below.
            bool isReleaseServer = ClientRepository.Instance.TestURL(selectedProfile.ReleaseServer, null, "release server", null, null, out errorMessage);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                return errorMessage;
            }

            //Authenticating the release server with client dll
            bool isAuthenticate = ReleaseServiceProxy.Instance.AuthenticateClient(selectedProfile.ReleaseServer, new Guid(selectedProfile.ClientID), out errorMessage);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                return errorMessage;
            }
            else if (!isAuthenticate)
            {
                return "Invalid Client ID with the selected profile.";
            }


            //Validating package path
            if (!Directory.Exists(selectedProfile.PackagePath))
            {
                errorMessages += "Package Path does not exist.\n";
            }

            else if (!Util.Instance.IsDirectoryWriteAccess(selectedProfile.PackagePath))
            {
                errorMessages += "Package Path does not have write access.\n";
            }

            //Validating proxy server 
            if (isReleaseServer && !string.IsNullOrEmpty(selectedProfile.ProxyServer))
            {
                errorMessage = null;
                ClientRepository.Instance.TestURL(selectedProfile.ProxyServer + ":" + selectedProfile.ProxyPort, selectedProfile.ReleaseServer, "proxy server", selectedProfile.ProxyUserName, selectedProfile.ProxyUserPassword, out errorMessage);
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    errorMessages += errorMessage + "\n";
                }
            }

            //Get the client current version
            if (isDataSource)
            {
                if (isValidClientId)
                {
                    // Needs a working DSN and a confirmed client ID. On error this assignment
                    // replaces errorMessages, so only this message is returned.
                    clientFromRelease = ClientRepository.Instance.GetClientCurrentVersion(selectedProfile.ClientID, selectedProfile.DataSourceName, selectedProfile.SQLServerUserName, selectedProfile.SQLServerUserPassword, out errorMessage);
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        errorMessages = errorMessage + "\n";
                        return errorMessages;
                    }
                }
            }

            //get the client to release 
            if (isReleaseServer)
            {
                if (isValidClientId)
                {
                    // The current version just read is sent to the release server, which answers
                    // with the target and applicable releases.
                    ToReleaseResult result = ReleaseServiceProxy.Instance.GetClientToRelease(selectedProfile.ReleaseServer, new Guid(selectedProfile.ClientID), clientFromRelease, out errorMessage);
                    if (result == null)
                    {
                        // A null result leaves both targets at 0, which the availability check
                        // below reports as "No updates are available".
                        clientToRelease = applicableClientToRelease = 0;
                    }
                    else
                    {
                        clientToRelease = result.ClientToRelease;
                        applicableClientToRelease = result.ApplicableToRelease;
                    }
                    // Checked after the fields are assigned, so they hold values even when an
                    // error is returned.
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        errorMessages = errorMessage + "\n";
                        return errorMessages;
                    }
                }
            }
            
            //to check for update availability
            if (isDataSource)
            {
                if (isReleaseServer)
                {
                    if (isValidClientId)
                    {
                        // Example: from=5, to=7, applicable=6 passes with no message; from=6,
                        // applicable=6 gives "No further updates"; to=0 gives "No updates are
                        // available". Either message replaces any package or proxy text collected
                        // above.
                        if (clientToRelease == 0 || applicableClientToRelease == 0)
                        {
                            errorMessage = string.Format("No updates are available for profile {0} (Client ID {1}). Please contact the Zenvedex support.", selectedProfile.ProfileName, selectedProfile.ClientID);
                            errorMessages = errorMessage + "\n";
                        }
                        else if (clientFromRelease == clientToRelease || clientFromRelease == applicableClientToRelease)
                        {
                            errorMessage = string.Format("No further updates are available for profile '{0}' (Client ID {1}). The latest version of Zenvedex (release {2}) is already installed.", selectedProfile.ProfileName, selectedProfile.ClientID, clientFromRelease);
                            errorMessages = errorMessage + "\n";
                        }
                    }
                }
            }

            // Null when no step added text, which ShowUpgradeWindow(string) takes as success.
            return errorMessages;
        }

        private void ValidateSelectedProfileDetailsAsynResult(IAsyncResult result)
        {
            string errorMessage;
            try
            {
                // EndInvoke returns the validation result, or rethrows any exception raised during
                // validation. The catch replaces that exception with a fixed message.
                errorMessage = ValidateProfileHandler.EndInvoke(result);
            }
            catch (Exception ex)
            {
                Logger.LogError(this, ex.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
                errorMessage = "An error occured while validating the profile details.";
            }
            // Called on the worker side; ShowUpgradeWindow(string) switches to the UI thread
            // itself.
            ShowUpgradeWindow(errorMessage);
        }

        private void ShowUpgradeWindow(string errorMessage)
        {
            // Invoke runs the call synchronously on the UI thread. The worker therefore waits,
            // including while the modal upgrade window stays open.
            if (InvokeRequired)
            {
                MethodHandlerDelegate handler = new MethodHandlerDelegate(ShowUpgradeWindow);
                Invoke(handler, new object[] { errorMessage });
                return;
            }

            // Clears the in-progress state and re-enables Edit, Delete and Upgrade directly. The
            // focused row is not consulted here.
            validateProfileInProgress = false;
            barItemEditProfile.Enabled = true;
            barItemDeleteProfile.Enabled = true;
            barItemVesselOpsUpgrade.Enabled = true;

            // A non-empty message is shown as information in the toolbar and no window opens. Null
            // or empty opens the upgrade window.
            if (!string.IsNullOrEmpty(errorMessage))
            {
                base.ShowMessage(errorMessage, Zenvedex.nTier.Framework.Client.UI.Common.MessageType.Information, Zenvedex.nTier.Framework.Client.UI.Common.BarIndexType.ToolBar);
            }
            else
            {
                base.HideMessage(Zenvedex.nTier.Framework.Client.UI.Common.BarIndexType.ToolBar);
                // The ReleaseProfileDTO argument selects the other overload, opening the window
                // for the profile captured at the click.
                ShowUpgradeWindow(validatingProfile);
            }
        }

        /// <summary>
        /// This method shows the upgrade window based the selected profile.
        /// </summary>
        /// <param name="selectedProfile"></param>
        private void ShowUpgradeWindow(ReleaseProfileDTO selectedProfile)
        {
            // Builds ReleaseMain on this control's barManager and stores it in releaseMain for
            // ReleaseFormClosing. Errors are logged and reported in the toolbar.
            try
            {
                //release control window
                releaseMain = new ReleaseMain(barManager, selectedProfile);
                releaseMain.Title = string.Format("VesselOps Upgrade {0}", selectedProfile.ProfileName);
                BaseForm window = new BaseForm();
                window.AddControl(releaseMain);
                // The versions computed by the latest validation are handed to package generation
                // before the window is shown.
                releaseMain.PackageGenerationControl.ClientFromRelease = clientFromRelease;
                releaseMain.PackageGenerationControl.ClientToRelease = clientToRelease;
                releaseMain.PackageGenerationControl.ApplicableClientToRelease = applicableClientToRelease;
                //release window
                window.Text = string.Format("VesselOps Upgrade {0}", selectedProfile.ProfileName);
                window.StartPosition = FormStartPosition.CenterParent;
                window.Icon = Properties.Resources.ReleaseManager;
                // Lets the user keep the window open while an upgrade is running.
                window.FormClosing += new FormClosingEventHandler(ReleaseFormClosing);
                window.Size = new System.Drawing.Size(490, 380);
                window.IsResizable = false;
                // Modal; this returns after the window closes.
                window.ShowDialog();
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                Logger.LogError(this, ex.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
                base.ShowMessage("An error occured while loading the upgrade window.", Zenvedex.nTier.Framework.Client.UI.Common.MessageType.Error, Zenvedex.nTier.Framework.Client.UI.Common.BarIndexType.ToolBar);
            }
        }

        #endregion
        /// <summary>
        /// This method is called when the release window is closed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReleaseFormClosing(object sender, FormClosingEventArgs e)
        {
            // If an upgrade is running, the status control's UpgradeStatus text is used as the
            // Yes/No question. No cancels the close; Yes stops the upgrade. If nothing is running,
            // StopUpgrade is still called before closing.
            if (releaseMain.PackageGenerationStatusControl.ReleaseInProgress)
            {
                //ask whether user want to cancel upgrade?
                if (UserInteractionDialogs.ShowMessageDialog(releaseMain.PackageGenerationStatusControl.UpgradeStatus, "Upgrade", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    e.Cancel = true;
                }
                else
                {
                    releaseMain.PackageGenerationStatusControl.StopUpgrade();
                }
            }
            else
            {
                releaseMain.PackageGenerationStatusControl.StopUpgrade();
            }
        }

        /// <summary>
        /// This method refreshes the grid data(optional override).
        /// </summary>
        protected override bool DoOnRefreshClick()
        {
            // The refresh command reloads the list the same way as after an add or delete.
            LoadProfiles();
            return true;
        }

        /// <summary>
        /// Overridden method for view help.
        /// </summary>
        /// <param name="HelpFileFolder"></param>
        /// <param name="HelpFileName"></param>
        /// <param name="HelpNavigator"></param>
        protected override void OnViewHelpClick(string HelpFileFolder, string HelpFileName, string HelpNavigator)
        {
            // The folder, file and topic passed in are not used; fixed values are always sent to
            // Util.ShowHelp.
            Util.Instance.ShowHelp(FindForm(), "Q-Cards & Help Fields", "ReleaseManager.chm", "ReleaseManager.html");
        }

        /// <summary>
        /// Adds nothing to the base about behavior.
        /// </summary>
        protected override void OnAboutHelpClick()
        {
            base.OnAboutHelpClick();
        }

    }
}
