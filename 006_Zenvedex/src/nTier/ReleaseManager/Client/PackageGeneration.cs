/*
 * Collects the settings for one release package run (generate a package, apply a package, or both)
 * and turns them into a ReleasePackageDetailsDTO for the caller. The radio buttons set upgradeType
 * and reshape the form: Apply shows the read-only package release boxes and asks for a .zip file,
 * while the other two modes ask for a download folder. In Apply mode, choosing or typing a package
 * file decrypts ConfigSetting.PackageKey, reads the package's from/to releases through
 * PackageManager and caches the PackageInfo. Callers should set ConfigSetting and SelectedProfile
 * first, read IsValidData (which runs every check and may call the release service), and then read
 * ReleasePackageDetails and AlertMessage.
 */
using Zenvedex.ReleaseManager.Client.ReleaseService;
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Zenvedex.ReleaseManager.Packaging;
using Zenvedex.ReleaseManager.Client;
using Zenvedex.ReleaseManager.Client.Enums;
using Zenvedex.ReleaseManager.Client.DTO;
using System.IO;
using Zenvedex.ReleaseManager.Cryptography;
using Zenvedex.ReleaseManager.Client.Service;
using Zenvedex.ReleaseManager.Client.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Controls;
using Zenvedex.nTier.VOps.Client.UIFramework.Controls;
using Zenvedex.ReleaseManager.Logging;
using System.Linq;
using BaseControl = Zenvedex.nTier.VOps.Client.UIFramework.Controls.BaseControl;

namespace Zenvedex.nTier.ReleaseManager.Client
{
    /// <summary>
    /// Represents package generation.
    /// </summary>
    public partial class PackageGeneration : BaseControl
    {
        #region Fields

        /// <summary>
        /// Starts as Apply, but the Load handler checks the Generate button, so once the control
        /// has loaded the mode is Generate until the user picks another.
        /// </summary>
        private ReleaseEnums.UpgradeType upgradeType = ReleaseEnums.UpgradeType.Apply;
        /// <summary>
        /// Supplies the default extract and package paths and, through ReleaseServer and ClientID,
        /// the target of the service-side package check.
        /// </summary>
        private ReleaseProfileDTO selectedProfile;
        /// <summary>
        /// Set by ReadPackageFileReleaseVersions; it is null when the read failed or the file was
        /// not a package, and ValidateUserInput then reports an invalid package.
        /// </summary>
        private PackageInfo packageInfo;
        /// <summary>
        /// Holds the value last given to ClientFromRelease, not the text shown in txtFromRelease,
        /// which is one higher.
        /// </summary>
        private int clientCurrentRelease;
        /// <summary>
        /// Set on every edit of the package path and cleared only after a package is read; both the
        /// lost-focus handler and ReadPackageFileReleaseVersions do nothing while it is false, so
        /// an unchanged path is not read twice.
        /// </summary>
        private bool packagePathModified;
        /// <summary>
        /// Write-only value that is passed through unchanged into ReleasePackageDetails.
        /// </summary>
        private int applicableClientToRelease;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of <see cref="PackageGeneration"/>
        /// </summary>
        public PackageGeneration()
        {
            // Must run first, because the handlers wired below attach to controls created here.
            this.InitializeComponent();
            // Marks the path as edited on any change, which arms the lost-focus re-read of the
            // package file.
            this.btnEditPackagePath.EditValueChanging += new ChangingEventHandler(this.OnPackagePathValueChanging);
            this.btnEditPackagePath.LostFocus += new EventHandler(this.EditPackagePathOnLostFocus);
            // Mode selection is deferred to Load so the CheckedChanged handler runs once the
            // control exists and SelectedProfile may already be set.
            this.Load += new EventHandler(this.PackageGenerationLoad);
        }

        #endregion

        #region Events

        /// <summary>
        /// Handles the load event of the <see cref="PackageGeneration"/> control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
        private void PackageGenerationLoad(object sender, EventArgs e)
        {
            // Raises PackageUpdateCheckedChanged, which sets upgradeType to Generate and fills the
            // package path from the selected profile.
            this.rBtnGenerate.Checked = true;
        }

        /// <summary>
        /// Handles the event value changing event for package path.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An <see cref="DevExpress.XtraEditors.Controls.ChangingEventArgs"/> that contains the event data.</param>
        private void OnPackagePathValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            // Only flags the change; the file is not read until focus leaves the editor.
            this.packagePathModified = true;
        }

        /// <summary>
        /// Handles the lost focus event of the package path.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
        private void EditPackagePathOnLostFocus(object sender, EventArgs e)
        {
            // Leaving the editor without typing keeps the current package details and errors
            // untouched.
            if (!this.packagePathModified)
            {
                return;
            }

            // Clears old errors and the package release boxes before the new path is checked, so
            // stale versions from a previous file are never shown beside a new path.
            this.dxErrorProvider.SetError(this.btnEditPackagePath, string.Empty);
            this.dxErrorProvider.SetError(this.txtPackageFromRelease, string.Empty);
            this.dxErrorProvider.SetError(this.txtPackageToRelease, string.Empty);
            this.txtPackageFromRelease.Text = this.txtPackageToRelease.Text = string.Empty;

            // Only Apply mode takes a file here; in the other modes the path is a folder and is
            // checked later by ValidatePackagePath.
            if (this.rBtnApply.Checked && !(this.btnEditPackagePath.Text.Trim() == string.Empty))
            {
                if (!File.Exists(this.btnEditPackagePath.Text.Trim()))
                {
                    this.dxErrorProvider.SetError(this.btnEditPackagePath, "Package Path does not exist.");
                    return;
                }

                // The comparison is ordinal, so only a lowercase ".zip" extension is accepted; for
                // example "pkg.ZIP" gets the invalid file type error.
                if (Path.GetExtension(this.btnEditPackagePath.Text.Trim()) == ".zip")
                {
                    // packagePathModified is still true at this point, so the read is not skipped.
                    this.ReadPackageFileReleaseVersions(this.btnEditPackagePath.Text.Trim());
                }
                else
                {
                    this.dxErrorProvider.SetError(
                        this.btnEditPackagePath,
                        string.Format("Invalid Package file type. Please select {0} file.", ".zip"));
                }
            }
        }

        /// <summary>
        /// Handles the check changed event for Package Update.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
        private void PackageUpdateCheckedChanged(object sender, EventArgs e)
        {
            // Runs for the button being unchecked as well as the one being checked, so every
            // branch below tests Checked and only the newly checked button changes the mode.
            this.dxErrorProvider.ClearErrors();
            var selectedTab = sender as RadioButton;
            if (this.selectedProfile != null)
            {
                // Restores the profile's default extract path; Generate mode clears it again just
                // below.
                this.btnEditExtractPath.Text = this.selectedProfile.PackagePath;
            }

            if (selectedTab != null)
            {
                this.pnlPkgDetails.Visible = false;
                // The package path is reset on every mode change because it holds a folder in
                // Generate modes but a .zip file in Apply mode.
                this.btnEditPackagePath.Text = string.Empty;
                if (selectedTab.Name == this.rBtnGenerate.Name && selectedTab.Checked == true)
                {
                    // Generate does not extract anything, so the extract path is emptied and
                    // disabled; ReleasePackageDetails ignores it in this mode.
                    this.btnEditExtractPath.Text = string.Empty;
                    this.lblPath.Text = "Package download Path:";
                    this.lblExtractPath.Enabled = false;
                    this.btnEditExtractPath.Enabled = false;
                    this.upgradeType = ReleaseEnums.UpgradeType.Generate;
                    if (this.selectedProfile != null)
                    {
                        this.btnEditPackagePath.Text = this.selectedProfile.PackagePath;
                    }
                }
                else
                {
                    // Also runs for the Generate button when it is being unchecked, which
                    // re-enables the extract path for the mode taking its place.
                    this.lblExtractPath.Enabled = true;
                    this.btnEditExtractPath.Enabled = true;
                }

                if (selectedTab.Name == this.rBtnApply.Name && selectedTab.Checked == true)
                {
                    // The package release boxes are shown only in Apply mode, where they are
                    // filled from the chosen package file.
                    this.pnlPkgDetails.Visible = true;
                    this.lblPath.Text = "Package File:";
                    this.txtPackageFromRelease.Text = string.Empty;
                    this.txtPackageToRelease.Text = string.Empty;
                    this.upgradeType = ReleaseEnums.UpgradeType.Apply;
                }

                if (selectedTab.Name == this.rBtnGeneratenApply.Name && selectedTab.Checked == true)
                {
                    // Same layout as Generate, except that the extract path stays enabled because
                    // this mode also applies the package.
                    this.pnlPkgDetails.Visible = false;
                    this.btnEditPackagePath.Text = string.Empty;
                    this.lblPath.Text = "Package download Path:";
                    this.upgradeType = ReleaseEnums.UpgradeType.GenerateAndApply;
                    if (this.selectedProfile != null)
                    {
                        this.btnEditPackagePath.Text = this.selectedProfile.PackagePath;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the button click event for Edit Package Control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An <see cref="DevExpress.XtraEditors.Controls.ButtonPressedEventArgs"/> that contains the event data.</param>
        private void EditPackagePathButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // Apply mode opens a file picker for the package; the other modes open a folder picker
            // for the download location.
            var buttonEdit = sender as ButtonEdit;
            if (this.rBtnApply.Checked)
            {
                this.ShowDialog(buttonEdit, true);
            }
            else
            {
                this.ShowDialog(buttonEdit, false);
            }
        }

        /// <summary>
        /// Handles the button click event for Extract Path Control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An <see cref="DevExpress.XtraEditors.Controls.ButtonPressedEventArgs"/> that contains the event data.</param>
        private void ExtractPathButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The extract path is always a folder, whatever the mode.
            var buttonEdit = sender as ButtonEdit;
            this.ShowDialog(buttonEdit, false);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the update upgrade type.
        /// </summary>
        public ReleaseEnums.UpgradeType UpgradeType
        {
            // Reflects the last checked radio button; see the field for the value before Load.
            get
            {
                return this.upgradeType;
            }
        }

        /// <summary>
        /// Gets or sets Client current release.
        /// </summary>
        public int ClientFromRelease
        {
            // Returns the stored release, not the text box value, which is one higher and may have
            // been edited.
            get
            {
                return this.clientCurrentRelease;
            }

            set
            {
                // Zero and negative values are ignored, keeping the previous text and field; for
                // example setting 12 shows "13" in From Release and the getter then returns 12.
                if (value > 0)
                {
                    this.txtFromRelease.Text = (value + 1).ToString();
                    this.clientCurrentRelease = value;
                }
            }
        }
        
        /// <summary>
        /// Sets Client To Release
        /// </summary>
        public int ClientToRelease
        {
            // Non-positive values are ignored, so the text box keeps its earlier content.
            set
            {
                if (value > 0)
                {
                    this.txtToRelease.Text = value.ToString();
                }
            }
        }

        /// <summary>
        /// Sets Applicable ClientToRelease
        /// </summary>
        public int ApplicableClientToRelease
        {
            // No check is made on the value; it is only copied into the DTO.
            set
            {
                this.applicableClientToRelease = value;
            }
        }

        /// <summary>
        /// Gets or sets the ConfigSetting.
        /// </summary>
        public ConfigSetting ConfigSetting { get; set; }

        /// <summary>
        /// Gets or sets the alert message.
        /// </summary>
        public string AlertMessage { get; set; }

        /// <summary>
        /// Gets the release package details.
        /// </summary>
        public ReleasePackageDetailsDTO ReleasePackageDetails
        {
            // Builds a new DTO on each read from the current field and text box values, so it
            // should be read after IsValidData has passed.
            get
            {
                var releasePkgDetailsDTO = new ReleasePackageDetailsDTO();
                releasePkgDetailsDTO.UpgradeType = this.upgradeType;
                // The common values are filled for every mode; the switch below adds only the
                // paths and releases that mode uses.
                releasePkgDetailsDTO.ClientCurrentRelease = this.clientCurrentRelease;

                // The release numbers are passed on as trimmed text, not parsed here.
                releasePkgDetailsDTO.ClientFromRelease = this.txtFromRelease.Text.Trim();
                releasePkgDetailsDTO.ClientToRelease = this.txtToRelease.Text.Trim();
                releasePkgDetailsDTO.ApplicableClientToRelease = this.applicableClientToRelease;

                // Holds whatever the last package read produced, which may be from an earlier file
                // if the path was later changed to a folder mode.
                releasePkgDetailsDTO.PackageInfo = this.packageInfo;

                switch (this.upgradeType)
                {
                    // Apply passes the package file, the extract folder and the releases read from
                    // the package.
                    case ReleaseEnums.UpgradeType.Apply:
                        releasePkgDetailsDTO.PackageFile = this.btnEditPackagePath.Text.Trim();
                        releasePkgDetailsDTO.ExtractPath = this.btnEditExtractPath.Text.Trim();
                        releasePkgDetailsDTO.PackageFromRelease = this.txtPackageFromRelease.Text;
                        releasePkgDetailsDTO.PackageToRelease = this.txtPackageToRelease.Text;
                        break;
                    // Generate needs only the folder the package is written to.
                    case ReleaseEnums.UpgradeType.Generate:
                        releasePkgDetailsDTO.PackageDownLoadPath = this.btnEditPackagePath.Text.Trim();
                        break;
                    // GenerateAndApply uses both the download folder and the extract folder, but
                    // no package file or package releases.
                    case ReleaseEnums.UpgradeType.GenerateAndApply:
                        releasePkgDetailsDTO.PackageDownLoadPath = this.btnEditPackagePath.Text.Trim();
                        releasePkgDetailsDTO.ExtractPath = this.btnEditExtractPath.Text.Trim();
                        break;
                }

                return releasePkgDetailsDTO;
            }
        }

        /// <summary>
        /// Gets or sets the selected <see cref="ReleaseProfileDTO"/>.
        /// </summary>
        public ReleaseProfileDTO SelectedProfile
        {
            // The same object given to the setter; it is not copied.
            get
            {
                return this.selectedProfile;
            }

            set
            {
                // Null is accepted; the extract path and read-only flags are then left as the else
                // branch sets them.
                this.selectedProfile = value;
                if (this.selectedProfile != null)
                {
                    // The profile's PackagePath is the default extract path; the mode handler
                    // overwrites it for Generate.
                    this.btnEditExtractPath.Text = this.selectedProfile.PackagePath;
                }

                // The release range is editable only when the profile's SQLServerUserName is
                // exactly "Admin" (case-sensitive); any other profile, or none, locks both boxes.
                if (this.selectedProfile != null && this.selectedProfile.SQLServerUserName == "Admin")
                {
                    this.txtFromRelease.Properties.ReadOnly = false;
                    this.txtToRelease.Properties.ReadOnly = false;
                }
                else
                {
                    this.txtFromRelease.Properties.ReadOnly = true;
                    this.txtToRelease.Properties.ReadOnly = true;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the user input is valid.
        /// </summary>
        public bool IsValidData
        {
            // Each read runs the full validation again, which clears and resets errors, may set
            // AlertMessage and, in Apply mode, calls the release service.
            get
            {
                return this.ValidateUserInput();
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Displays the dialog.
        /// </summary>
        /// <param name="btnlookUpPath">The button lookup path.</param>
        /// <param name="IsFileDialog">if set to <c>true</c> [is file dialog].</param>
        private void ShowDialog(ButtonEdit btnlookUpPath, bool IsFileDialog)
        {
            // Only the package path button in Apply mode asks for a file; every other call opens a
            // folder browser.
            if (IsFileDialog)
            {
                var fileDialog = new OpenFileDialog();
                if (btnlookUpPath.Name == this.btnEditPackagePath.Name)
                {
                    // Restricts the picker to .zip files, the only type the other checks accept.
                    fileDialog.Filter = "Zip Files|*.zip";
                }

                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    if (btnlookUpPath != null)
                    {
                        // Setting the text raises EditValueChanging, which sets
                        // packagePathModified before the package is read below.
                        btnlookUpPath.Text = fileDialog.FileName;
                    }

                    // Reads the versions at once so the package release boxes fill without waiting
                    // for the editor to lose focus.
                    this.ReadPackageFileReleaseVersions(fileDialog.FileName);
                }
            }
            else
            {
                var folderBrowserDialog = new FolderBrowserDialog();
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    if (btnlookUpPath != null)
                    {
                        btnlookUpPath.Text = folderBrowserDialog.SelectedPath;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the package file release versions.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        private void ReadPackageFileReleaseVersions(string filePath)
        {
            // Returns without reading when the path has not changed since the last successful
            // read, leaving packageInfo as it is.
            if (!this.packagePathModified)
            {
                return;
            }

            // Any failure here, such as ConfigSetting not being set or an unreadable file, is
            // logged and turned into one generic error on the package path.
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                this.dxErrorProvider.SetError(this.btnEditPackagePath, string.Empty);

                // Decrypt the package key
                string clientKey = EncryptDecryptManager.DecryptData(this.ConfigSetting.PackageKey);

                // Get Package information from zip file
                this.packageInfo = new PackageManager()
                    .GetPackageFileFromToRelease(filePath, clientKey);

                // The boxes are cleared before the result is checked so a failed read never leaves
                // the previous package's releases showing.
                this.txtPackageFromRelease.Text = this.txtPackageToRelease.Text = string.Empty;

                if (this.packageInfo != null)
                {
                    this.txtPackageFromRelease.Text = this.packageInfo.FromRelease;
                    this.txtPackageToRelease.Text = this.packageInfo.ToRelease;
                    // Clearing the flag only on success means a failed read is retried the next
                    // time the path loses focus.
                    this.packagePathModified = false;
                }
                else
                {
                    // Both packageInfo and the release boxes are empty now, so Apply validation
                    // fails until a readable package is chosen.
                    this.dxErrorProvider.SetError(this.btnEditPackagePath, "Invalid package file.");
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(this, ex.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
                this.dxErrorProvider.SetError(this.btnEditPackagePath, "An error occured while validating the package.");
            }
            finally
            {
                // Runs after both success and failure, so the wait cursor never stays on.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Validates the user input.
        /// </summary>
        /// <returns>A value indicating whether the user input is valid.</returns>
        private bool ValidateUserInput()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Processes pending window messages so the wait cursor is shown before the checks,
                // which can touch the disk and the network.
                Application.DoEvents();

                // Each call starts from no errors, so the result reflects only this run's checks.
                this.dxErrorProvider.ClearErrors();

                if (this.rBtnApply.Checked)
                {
                    // These checks record errors but do not stop the run, so the user sees every
                    // problem at once.
                    this.ValidateFromReleaseToRelease();
                    this.ValidateExtractPath(this.btnEditExtractPath);

                    // The package's own releases are checked only when the file exists, is a .zip
                    // and fits on its drive.
                    if (this.ValidatePackageFileName())
                    {
                        this.ValidatePackageFromReleaseToRelease();

                        // The service is called only when every local check has passed.
                        if (!this.dxErrorProvider.HasErrors)
                        {
                            bool isValidPackage = true;
                            PackageValidationResult validationResult = null;
                            // A package that was never read, or that has no PackageID, is rejected
                            // without calling the service.
                            if (this.packageInfo != null && this.packageInfo.PackageID != null)
                            {
                                // new Guid throws on a malformed PackageID or ClientID; the catch
                                // below reports that as the generic validation error.
                                validationResult = ReleaseServiceProxy.Instance.ValidatePackage(this.SelectedProfile.ReleaseServer, new Guid(packageInfo.PackageID), new Guid(this.selectedProfile.ClientID));
                                if (validationResult != null)
                                {
                                    // Status 0 or 1 passes and keeps the service's message in
                                    // AlertMessage for the caller; status above 1 fails with that
                                    // message on the package path; a negative status passes with
                                    // no alert set.
                                    if (validationResult.Status == 0 || validationResult.Status == 1) //If the validation is success or empty package, alert the user with the message
                                    {
                                        this.AlertMessage = validationResult.AlertMessage;
                                    }
                                    else if (validationResult.Status > 1)
                                    {
                                        this.dxErrorProvider.SetError(this.btnEditPackagePath, validationResult.AlertMessage);
                                        isValidPackage = false;
                                    }
                                }
                                else
                                {
                                    // A null result from the service is a failure, not a pass.
                                    this.dxErrorProvider.SetError(this.btnEditPackagePath, "Package could not be validated. Please try after sometime or generate a new package.");
                                    isValidPackage = false;
                                }
                            }
                            else
                            {
                                this.dxErrorProvider.SetError(this.btnEditPackagePath, "Invalid package file.");
                                isValidPackage = false;
                            }

                            // Apply mode returns here only when all local checks passed; otherwise
                            // it falls through to the error provider check at the end.
                            return isValidPackage;
                        }
                    }
                }
                else if (this.rBtnGenerate.Checked)
                {
                    // Generate has no extract folder, so only the releases and the download folder
                    // are checked.
                    this.ValidateFromReleaseToRelease();
                    this.ValidatePackagePath(this.btnEditPackagePath);
                }
                else if (this.rBtnGeneratenApply.Checked)
                {
                    // Checks everything Generate checks plus the extract folder.
                    this.ValidateFromReleaseToRelease();
                    this.ValidateExtractPath(this.btnEditExtractPath);
                    this.ValidatePackagePath(this.btnEditPackagePath);
                }
            }
            catch (Exception ex)
            {
                // A FormatException from a non-numeric release box also lands here, so it shows as
                // the generic message on the package path instead of on the release box.
                Logger.LogError(this, ex.ToString(), "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
                this.dxErrorProvider.SetError(this.btnEditPackagePath, "An error occured while validating the package.");
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            // Used by the Generate modes, by the catch path and by Apply mode when a local check
            // failed.
            return !this.dxErrorProvider.HasErrors;
        }

        /// <summary>
        /// Validates the from release to release.
        /// </summary>
        private void ValidateFromReleaseToRelease()
        {
            // Tracks each box separately so the from/to comparison runs only when both hold
            // positive numbers.
            bool validFromRelease = true;
            bool validToRelease = true;

            ////First check if from release is empty
            if (this.txtFromRelease.Text.Trim() == string.Empty)
            {
                // An empty box gets its own error and is kept out of the range comparison below.
                this.dxErrorProvider.SetError(this.txtFromRelease, "From Release cannot be empty");
                validFromRelease = false;
            }
            else if (validFromRelease && Convert.ToInt32(this.txtFromRelease.Text.Trim()) <= 0)
            {
                // Convert.ToInt32 throws on text that is not an integer, which ValidateUserInput
                // catches; zero and negatives are rejected here.
                this.dxErrorProvider.SetError(this.txtFromRelease, "Invalid From Release.");
                validFromRelease = false;
            }

            if (this.txtToRelease.Text.Trim() == string.Empty)
            {
                this.dxErrorProvider.SetError(this.txtToRelease, "To Release cannot be empty");
                validToRelease = false;
            }
            else if (validToRelease && Convert.ToInt32(this.txtToRelease.Text.Trim()) <= 0)
            {
                this.dxErrorProvider.SetError(this.txtToRelease, "Invalid To Release.");
                validToRelease = false;
            }

            if (validFromRelease)
            {
                // Equal releases are allowed; for example from 13 and to 12 fails, while 13 and 13
                // passes.
                if (validToRelease && Convert.ToInt32(this.txtFromRelease.Text.Trim()) > Convert.ToInt32(this.txtToRelease.Text.Trim()))
                {
                    this.dxErrorProvider.SetError(this.txtFromRelease, "Invalid versions. From Release cannot be greater than To Release.");
                }
            }
        }

        /// <summary>
        /// Validates the package path.
        /// </summary>
        /// <param name="textEdit">The text edit.</param>
        private void ValidatePackagePath(TextEdit textEdit)
        {
            // The checks run in order and stop at the first failure, so a path gets at most one
            // error.
            if (string.IsNullOrEmpty(textEdit.Text.Trim()))
            {
                this.dxErrorProvider.SetError(textEdit, "Package Path cannot be empty.");
            }
            else if (!Directory.Exists(textEdit.Text.Trim()))
            {
                // The path must be an existing folder; this method does not create it.
                this.dxErrorProvider.SetError(textEdit, "Package Path does not exist.");
            }
            else if (textEdit.Text.Trim().Length > this.btnEditExtractPath.Properties.MaxLength)
            {
                // The limit is taken from the extract path editor's MaxLength, 250 in the
                // designer, even when the download path is checked, which keeps the message text
                // in step.
                this.dxErrorProvider.SetError(textEdit, "Path length has exceeded the maximum allowed length(250 chars).");
            }
            else if (!Util.Instance.IsDirectoryWriteAccess(textEdit.Text.Trim()))
            {
                // Write access is checked last, only for a folder that exists and has an allowed
                // length.
                this.dxErrorProvider.SetError(textEdit, "Package Path does not have write access.");
            }
        }

        /// <summary>
        /// Validates the extract path.
        /// </summary>
        /// <param name="textEdit">The text edit.</param>
        private void ValidateExtractPath(TextEdit textEdit)
        {
            // Same order and stop-at-first-failure rule as ValidatePackagePath, with extract path
            // messages.
            if (string.IsNullOrEmpty(textEdit.Text.Trim()))
            {
                this.dxErrorProvider.SetError(textEdit, "Extract Path cannot be empty.");
            }
            else if (!Directory.Exists(textEdit.Text.Trim()))
            {
                this.dxErrorProvider.SetError(textEdit, "Extract Path does not exist.");
            }
            else if (textEdit.Text.Trim().Length > this.btnEditExtractPath.Properties.MaxLength)
            {
                this.dxErrorProvider.SetError(textEdit, "Path length has exceeded the maximum allowed length(250 chars).");
            }
            else if (!Util.Instance.IsDirectoryWriteAccess(textEdit.Text.Trim()))
            {
                this.dxErrorProvider.SetError(textEdit, "Extract Path does not have write access.");
            }
        }

        /// <summary>
        /// Validates the name of the package file.
        /// </summary>
        /// <returns>A value indicating whether the package file name is valid.</returns>
        private bool ValidatePackageFileName()
        {
            // Clears errors left on the package path and release boxes by the lost-focus handler
            // so only this run's results show.
            this.dxErrorProvider.SetError(this.btnEditPackagePath, string.Empty);
            this.dxErrorProvider.SetError(this.txtPackageFromRelease, string.Empty);
            this.dxErrorProvider.SetError(this.txtPackageToRelease, string.Empty);
            bool isValid = true;
            // Blank, missing, wrong-type and low-space cases are checked in that order and the
            // first failure stops the chain.
            if (string.IsNullOrEmpty(this.btnEditPackagePath.Text.Trim()))
            {
                this.dxErrorProvider.SetError(this.btnEditPackagePath, "Package Path cannot be empty.");
                isValid = false;
            }
            else if (!File.Exists(this.btnEditPackagePath.Text.Trim()))
            {
                this.dxErrorProvider.SetError(this.btnEditPackagePath, "Package Path does not exist.");
                isValid = false;
            }
            else if (Path.GetExtension(this.btnEditPackagePath.Text.Trim()) != ".zip")
            {
                this.dxErrorProvider.SetError(this.btnEditPackagePath, 
                    string.Format("Invalid Package file type. Please select {0} file.", ".zip"));
                isValid = false;
            }
            else
            {
                // Get File size
                long fileSize = Util.Instance.GetFileSize(this.btnEditPackagePath.Text.Trim());
                // The required space is taken as seven times the package size; for example a 100
                // MB package needs 700 MB free.
                fileSize = fileSize * 7;
                // The first character of the path is taken as the drive; for example
                // "D:\pkg\a.zip" checks free space on "D".
                long diskSize = Util.Instance.GetDiskSpace(this.btnEditPackagePath.Text.Trim().Substring(0, 1));

                // Equal sizes pass; only strictly less free space than required is an error.
                if (diskSize < fileSize)
                {
                    isValid = this.SetError(isValid, fileSize, diskSize);
                }
            }

            return isValid;
        }

        /// <summary>
        /// Sets file disk space error
        /// </summary>
        /// <param name="validPackageFile">if set to <c>true</c> [valid package file].</param>
        /// <param name="fileSize">Size of the file size.</param>
        /// <param name="diskSize">Size of the disk.</param>
        /// <returns>a value indicating valid package file or not</returns>
        private bool SetError(bool validPackageFile, long fileSize, long diskSize)
        {
            // ConvertBytes fills the converted size texts from the raw byte counts for the message
            // below.
            FileSizeInfoDTO fileSizeInfo = new FileSizeInfoDTO();
            fileSizeInfo.FileSize = fileSize;
            fileSizeInfo.DiskSize = diskSize;
            Util.Instance.ConvertBytes(ref fileSizeInfo);
            this.dxErrorProvider.SetError(
                                this.btnEditPackagePath,
                                string.Format(
                                "There is not enough disk space available to {0} the package.\n(Space required : {1}, space available {2}).", "extract", fileSizeInfo.ConvertedFileSize, fileSizeInfo.ConvertedDiskSize));
            // Always returns false, whatever was passed in; the caller uses it to mark the file
            // invalid.
            validPackageFile = false;
            return validPackageFile;
        }

        /// <summary>
        /// Validates the package from release to release.
        /// </summary>
        private void ValidatePackageFromReleaseToRelease()
        {
            // Checks the releases read from the package file, which the user cannot edit because
            // both boxes are read-only.
            bool validPackageFromRelease = true;
            bool validPackageToRelease = true;

            ////First check if from release is empty
            if (this.txtPackageFromRelease.Text.Trim() == string.Empty)
            {
                this.dxErrorProvider.SetError(this.txtPackageFromRelease, "From Release cannot be empty");
                validPackageFromRelease = false;
            }
            else if (Convert.ToInt32(this.txtPackageFromRelease.Text.Trim()) <= 0)
            {
                this.dxErrorProvider.SetError(this.txtPackageFromRelease, "Invalid From Release.");
                validPackageFromRelease = false;
            }

            if (this.txtPackageToRelease.Text.Trim() == string.Empty)
            {
                this.dxErrorProvider.SetError(this.txtPackageToRelease, "To Release cannot be empty");
                validPackageToRelease = false;
            }
            else if (Convert.ToInt32(this.txtPackageToRelease.Text.Trim()) <= 0)
            {
                this.dxErrorProvider.SetError(this.txtPackageToRelease, "Invalid To Release.");
                validPackageToRelease = false;
            }

            if (validPackageFromRelease)
            {
                // Equal releases pass; a package whose from release is higher than its to release
                // is rejected on the from box.
                if (validPackageToRelease && Convert.ToInt32(this.txtPackageFromRelease.Text.Trim()) > Convert.ToInt32(this.txtPackageToRelease.Text.Trim()))
                {
                    this.dxErrorProvider.SetError(this.txtPackageFromRelease, "Invalid versions. From Release cannot be greater than To Release.");
                }
            }
        }
        #endregion
    }
}
