/*
 * Runs a three-page upgrade wizard (upgrade options, upgrade status, upgrade summary) for one
 * release profile and passes shared state between the page controls as the user moves forward. The
 * constructor hands the profile to the first two pages, and Load fetches the configuration
 * settings and gives them to all three. Leaving the options page copies one ReleasePackageDetails
 * object to the status and summary pages, possibly after an in-progress check against SQL Server
 * and a Yes/No confirmation. Arriving on the status page starts the upgrade, and the status
 * control re-enables Next through a delegate when it is done. Leaving the status page hands the
 * results to the summary page and, for apply upgrades, clears the in-progress state.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraWizard;
using Zenvedex.nTier.Framework.Client.UI.Controls;
using Zenvedex.ReleaseManager.Client;
using Zenvedex.ReleaseManager.Client.Controls;
using Zenvedex.nTier.VOps.Client.UI.Dialogs;
using Zenvedex.ReleaseManager.Client.DTO;
using Zenvedex.ReleaseManager.Client.Service;
using Zenvedex.ReleaseManager.Client.ReleaseService;
using Zenvedex.ReleaseManager.Client.Enums;
using BaseControl = Zenvedex.nTier.VOps.Client.UIFramework.Controls.BaseControl;

namespace Zenvedex.nTier.ReleaseManager.Client {
    /// <summary>
    /// Release Main UI
    /// </summary>
    public partial class ReleaseMain : BaseControl {

        #region Fields
        /// <summary>
        /// Set before InitializeComponent runs, because InitializeComponent passes it to the
        /// ReleaseConfirmation constructor.
        /// </summary>
        private BarManager barManager;
        private ReleaseProfileDTO selectedProfile;
        /// <summary>
        /// True only while ActivateWizardNavigationControls is changing the status page's buttons,
        /// so WizardControlCustomizeCommandButtons leaves those settings alone.
        /// </summary>
        private bool allowActivate;
        /// <summary>
        /// Loaded in ReleaseMainLoad; its UpgradeDuration sets how many minutes an in-progress flag
        /// is honoured before it is treated as stale.
        /// </summary>
        private ConfigSetting configSetting;
        /// <summary>
        /// The same object shared by the options, status and summary pages, taken from the options
        /// page when the user leaves it.
        /// </summary>
        private ReleasePackageDetailsDTO releaseDetails;
        #endregion Fields

        #region Properties
        /// <summary>
        /// Package Generation Status Control
        /// </summary>
        public PackageGenerationStatus PackageGenerationStatusControl {
            get {
                return packageGenerationStatus;
            }
        }

        /// <summary>
        /// Package Generation Control
        /// </summary>
        public PackageGeneration PackageGenerationControl {
            get {
                return packageGeneration;
            }
        }

        #endregion Properties

        #region C'tor
        /// <summary>
        /// Default C'tor
        /// </summary>
        public ReleaseMain() {
        }

        /// <summary>
        /// ReleaseMain C'tor
        /// Package Generation and Package Generation Status also receive the selected Profile
        /// </summary>
        /// <param name="barManager"></param>
        /// <param name="selectedProfile"></param>
        public ReleaseMain(BarManager barManager, ReleaseProfileDTO selectedProfile) {
            this.barManager = barManager;                       // Set Instance of BarManager

            // Must follow the barManager assignment, or ReleaseConfirmation would be built with a
            // null bar manager.
            InitializeComponent();                              // Initialize all necessary controls;

            // The chained assignment gives both page controls the same profile reference this form
            // keeps.
            this.selectedProfile = packageGeneration.SelectedProfile = packageGenerationStatus.SelectedProfile = selectedProfile;
            Load += new EventHandler(ReleaseMainLoad);
            wizardControl.SelectedPageChanged += new WizardPageChangedEventHandler(WizardControlSelectedPageChanged);
            // The status control calls back here to enable or disable Next as the upgrade moves
            // on.
            packageGenerationStatus.WizardControlNavigatorHandler += new PackageGenerationStatus.WizardControlNavigatorDelegate(ActivateWizardNavigationControls);
        }
        #endregion C'tor

        /// <summary>
        /// OnLoad event of ReleaseMain UI
        /// </summary>
        void ReleaseMainLoad(Object sender, EventArgs e) {
            // On the first two pages the Cancel button shows "Close".
            wizardControl.CancelText = "Close";
            string wizardControlTitle = string.Format("Client ID:  {0}", selectedProfile.ClientID);
            wizardControl.Text = wizardControlTitle;
            Title = selectedProfile.ProfileName + " VesselOps Upgrade";
            // ClientID is parsed as a Guid, so a profile whose ClientID is not in Guid format
            // makes this throw during Load.
            configSetting = ReleaseServiceProxy.Instance.GetConfigSettings(selectedProfile.ReleaseServer, new Guid(selectedProfile.ClientID));

            packageGeneration.ConfigSetting = packageGenerationStatus.ConfigSetting = releaseConfirmation.ConfigSetting = configSetting;

        }

        /// <summary>
        /// Wizard page changed: starts the upgrade when moving forward to the status page
        /// </summary>
        void WizardControlSelectedPageChanged(object sender, WizardPageChangedEventArgs e) {
            // Only forward navigation starts the upgrade; this handler takes no action on any
            // other page change.
            if (e.Direction == Direction.Forward && e.Page.Name == wizardPagePackageGenerationStatus.Name) {
                packageGenerationStatus.StartUpgrade();
            }
        }

        /// <summary>
        /// OnNextButton Click
        /// </summary>
        void WizardControlNextClick(object sender, WizardCommandButtonClickEventArgs e) {
            if (e.Page.Name == wizardPackageGeneration.Name) {
                // Setting e.Handled cancels the move, so the user stays on the options page.
                if (!packageGeneration.IsValidData) {
                    e.Handled = true;
                    return;
                }
                //Properties passing
                releaseDetails = releaseConfirmation.ReleasePackageDetails = packageGenerationStatus.ReleasePackageDetails = packageGeneration.ReleasePackageDetails;
                //Check table release inprogress flag set
                if (releaseDetails != null) {
                    // Only upgrades that apply a package touch the client database, so only they
                    // check its in-progress flag.
                    if (releaseDetails.UpgradeType == ReleaseEnums.UpgradeType.Apply || releaseDetails.UpgradeType == ReleaseEnums.UpgradeType.GenerateAndApply) {
                        string applyStatus = ClientRepository.Instance.GetUpgradeStatus(selectedProfile.DataSourceName, selectedProfile.SQLServerUserName, selectedProfile.SQLServerUserPassword);
                        // An empty status is taken to mean the database could not be reached.
                        if (string.IsNullOrEmpty(applyStatus)) {
                            UserInteractionDialogs.ShowMessageDialog("Unable to connect to SQL Server.", "Upgrade", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            e.Handled = true;
                            return;
                        } else if (applyStatus == "Y") {
                            DateTime lastUpdatedDateTime = ClientRepository.Instance.GetClientLastUpdateTime(selectedProfile.DataSourceName, selectedProfile.SQLServerUserName, selectedProfile.SQLServerUserPassword);
                            TimeSpan lapsedTime = DateTime.Now - lastUpdatedDateTime;
                            // Convert.ToInt32 rounds to the nearest minute. Example:
                            // UpgradeDuration "30" and a last update 12 minutes ago gives 30 > 12,
                            // so the move is blocked; 45 minutes ago lets the upgrade go on with
                            // UpdateDurationLapsed set.
                            int lapsedMins = Convert.ToInt32(lapsedTime.TotalMinutes);
                            int waitTime;
                            // A missing or non-numeric UpgradeDuration stops the move rather than
                            // skipping the wait check.
                            if (configSetting != null && !string.IsNullOrEmpty(configSetting.UpgradeDuration) && Int32.TryParse(configSetting.UpgradeDuration, out waitTime)) {
                                if (waitTime > lapsedMins) {
                                    UserInteractionDialogs.ShowMessageDialog("Upgrade might be in progress. Please try again later.", "Upgrade", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    e.Handled = true;
                                    return;
                                }
                                else {
                                    // Marks the earlier in-progress flag as stale so the status
                                    // page can take over the upgrade.
                                    releaseDetails.UpdateDurationLapsed = true;
                                }
                            } else {
                                UserInteractionDialogs.ShowMessageDialog("Could not able to read the configuration settings from the configuration file.", "Upgrade", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                e.Handled = true;
                                return;
                            }
                        }
                    }
                }   //Message Alert to confirm upgrade 
                string alertMessage = string.Empty;
                // Apply uses a message built by the options page; other upgrade types name the
                // upgrade type and the from/to releases.
                if (releaseDetails.UpgradeType == ReleaseEnums.UpgradeType.Apply) {
                    alertMessage = packageGeneration.AlertMessage;
                } else {
                    alertMessage = string.Format("Are you sure you want to  {0} release from {1} to {2} ?", Util.Instance.GetDescriptionFromEnum(releaseDetails.UpgradeType),
                        releaseDetails.ClientFromRelease, releaseDetails.ApplicableClientToRelease);
                }
                if (UserInteractionDialogs.ShowMessageDialog(alertMessage, "Confirm Update", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
                    e.Handled = true;
                    return;
                }
                // Runs before the page changes, so the status page layout is set before
                // StartUpgrade is called from WizardControlSelectedPageChanged.
                packageGenerationStatus.SetControlsVisibility();
            } else if (e.Page.Name == wizardPagePackageGenerationStatus.Name) {
                // The status control's upgrade type is copied because the summary page reads it
                // from its own property.
                releaseConfirmation.UpgradeType = packageGenerationStatus.UpgradeType;
                // Reading of package header information
                if (packageGenerationStatus.ReleasePackageDetails.PackageInfo == null || packageGenerationStatus.ReleasePackageDetails.PackageInfo.FromRelease == null
                    || packageGenerationStatus.ReleasePackageDetails.PackageInfo.ToRelease == null) {
                    // The package header is read only when the from or to release is still
                    // unknown.
                    packageGenerationStatus.ReadPackageHeaderInfo();
                }

                releaseConfirmation.ReleasePackageDetails = packageGenerationStatus.ReleasePackageDetails;
                releaseConfirmation.UpgradeSummaryDTOList = packageGenerationStatus.UpgradeSummaryDTOList;
                //Check table release inprogress flag reset
                if (releaseDetails != null) {
                    if (releaseDetails.UpgradeType == ReleaseEnums.UpgradeType.Apply || releaseDetails.UpgradeType == ReleaseEnums.UpgradeType.GenerateAndApply) {
                        // Clears the in-progress state that was checked when the user left the
                        // options page.
                        SetUpgradeCompletedStatus();
                    }
                }
            }
        }

        /// <summary>
        /// Set UpgradeCompleted Status
        /// </summary>
        public void SetUpgradeCompletedStatus() {
            // Updates the status control's in-progress state, then records the version and resets
            // the upgrade status.
            packageGenerationStatus.ReleaseInProgress = false;

            // After Apply , Client has been moved to the release which is mentioned in the PackageHeader
            // But after Generation, Client has been moved to the Release which is mentioned in Upgrade Option(ControlVersion)

            if (!string.IsNullOrEmpty(packageGenerationStatus.ReleasePackageDetails.LastVersionApplied)) {
                // A recorded LastVersionApplied is used first; if it is empty, the client's
                // current release is recorded.
                packageGenerationStatus.UpdateLastVersion(packageGenerationStatus.ReleasePackageDetails.LastVersionApplied);
            } else {
                packageGenerationStatus.UpdateLastVersion(packageGenerationStatus.ReleasePackageDetails.ClientCurrentRelease.ToString());
            }
            packageGenerationStatus.ResetUpgradeStatus();
        }

        /// <summary>
        /// Wizard Control CommandButtons Customization
        /// - PackageGenerationStatusPage
        /// - UpgradeSummaryPage
        /// </summary>
        void WizardControlCustomizeCommandButtons(object sender, CustomizeCommandButtonsEventArgs e) {
            // Returns early so the AllowNext and AllowBack values that
            // ActivateWizardNavigationControls is setting are not forced back to false.
            if (allowActivate) {
                return;
            }
            if (e.Page.Name == wizardPagePackageGenerationStatus.Name) {
                // Next and Back stay disabled here until the status control calls
                // ActivateWizardNavigationControls.
                wizardPagePackageGenerationStatus.AllowNext = false;
                wizardPagePackageGenerationStatus.AllowBack = false;
            }
            if (e.Page.Name == wizardPageConformation.Name) {
                wizardPageConformation.AllowBack = false;
                // Moves Finish to x = 360 on Cancel's row, since Cancel is hidden on the summary
                // page.
                e.FinishButton.Location = new Point(360, e.CancelButton.Location.Y);
                e.CancelButton.Visible = false;
            } else {
                e.CancelButton.Visible = true;
            }
        }
        /// <summary>
        /// Activate/Deactivate button controls in Wizard Panel based on Status of Upgrade progress
        /// </summary>
        /// <param name="activate"></param>
        public void ActivateWizardNavigationControls(bool activate) {
            // The flag is raised only around these two assignments; Back stays disabled so the
            // user cannot go back once the upgrade has started.
            allowActivate = true;
            wizardPagePackageGenerationStatus.AllowNext = activate;
            wizardPagePackageGenerationStatus.AllowBack = false;
            allowActivate = false;
        }

    }
}
