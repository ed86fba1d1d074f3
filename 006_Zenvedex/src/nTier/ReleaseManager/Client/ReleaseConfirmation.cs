/*
 * Shows the outcome of an upgrade. Assigning UpgradeSummaryDTOList fills the summary grid and
 * derives an overall status icon and text from how many rows succeeded or failed. It then fills or
 * hides the package and applied release labels from ReleasePackageDetails, so that property must
 * be set before the list is assigned. ConfigSetting is read only by the e-mail link. Both link
 * handlers try the package's log file first and fall back to the default log path.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using Zenvedex.nTier.VOps.Client.UIFramework.Controls;
using DevExpress.XtraSplashScreen;
using Zenvedex.nTier.VOps.Client.UI.Dialogs;
using Zenvedex.ReleaseManager.Client.Properties;
using Zenvedex.ReleaseManager.Client.ReleaseService;
using Zenvedex.ReleaseManager.Client.Controls;
using Zenvedex.ReleaseManager.Client.DTO;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using Zenvedex.nTier.ReleaseManager.Client;
using Zenvedex.ReleaseManager.Client;
using Enums = Zenvedex.ReleaseManager.Client.Enums;

namespace Zenvedex.nTier.ReleaseManager.Client
{
	/// <summary>
	/// This control displays the result of an upgrade
	/// </summary>
	public partial class ReleaseConfirmation : BaseControl
    {
        #region Fields

        /// <summary>
        /// Held only when the second constructor is used; the same instance is handed on to the
        /// summary grid.
        /// </summary>
        private Framework.Client.UI.Controls.BarManager barManager;

        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public ReleaseConfirmation()
        {
            InitializeComponent();
        }

        public ReleaseConfirmation(Framework.Client.UI.Controls.BarManager barManager)
        {
            this.barManager = barManager;
            InitializeComponent();
            // Must follow InitializeComponent, which creates the grid and sets its BarManager to
            // null; assigning earlier would hit a null field or be overwritten.
            upgradeSummaryGridControl.BarManager = barManager;
        }

        #endregion

        #region Properties
        /// <summary>
        /// Set the release package details
        /// </summary>
        public ReleasePackageDetailsDTO ReleasePackageDetails { get; set; }

        /// <summary>
        /// Setting the config setting values
        /// </summary>
        public ConfigSetting ConfigSetting { get; set; }

        /// <summary>
        /// List of UpdateSummaryDTO
        /// </summary>
        public List<UpgradeSummaryDTO> UpgradeSummaryDTOList
        {
            // Write-only: the list goes straight to the grid and drives every label update, so
            // nothing can be read back from this control.
            set
            {
                upgradeSummaryGridControl.UpgradeSummaryDTOList = value;
                if (value != null)
                {
                    // Only rows with exactly Successful or ErrorOccured status are counted; any
                    // other status value counts in neither. Example: Successful, ErrorOccured,
                    // Successful gives 2 and 1, which selects "Completed with errors".
                    int successCount = value.Where(x => x.Status == (int)Enums.ReleaseEnums.Status.Successful).Count();
                    int errorCount = value.Where(x => x.Status == (int)Enums.ReleaseEnums.Status.ErrorOccured).Count();

                    if (successCount > 0 && errorCount > 0) // Completed with Error
                    {
                        // Image indexes follow the SetKeyName order in InitializeComponent: 0 is
                        // Mark, 1 is Remove and 2 is Unmark.
                        pictureBox.Image = imageList1.Images[2]; // Yellow mark
                        lblStatus.Text = "Completed with errors";
                    }
                    else if (successCount > 0 && errorCount == 0) // Completed Successfully
                    {
                        pictureBox.Image = imageList1.Images[0]; // green mark
                        lblStatus.Text = "Completed successfully";

                    }
                    else if (successCount == 0 && errorCount > 0) // Failed (No success) AND (Contains error)
                    {
                        pictureBox.Image = imageList1.Images[1]; // red mark
                        lblStatus.Text = "Failed.";
                    }
                    else  //Partially Completed (No success) AND (No error)
                    {
                        // Reached for an empty list or one with neither status. The icon, status
                        // text and "Status:" caption are hidden rather than set. When value is
                        // null, none of this branch runs, and the status text keeps what it held
                        // before.
                        pictureBox.Visible = lblStatus.Visible = labelControl2.Visible = false;
                    }
                }

                // Clears the designer placeholders such as "1.1.4" so they never show. Labels
                // later hidden by a branch are left empty.
                lblPackageFromRelease.Text = lblPackageToRelease.Text = lblAppliedFromRelease.Text = lblAppliedToRelease.Text = string.Empty;
                // ReleasePackageDetails is dereferenced without a null check, so assigning the
                // list before it throws.
                if (ReleasePackageDetails.DownloadSuccess)
                {
                    if (ReleasePackageDetails.PackageInfo != null)
                    {
                        // Package-reported versions take priority, and each side falls back to the
                        // client's version on its own. Example: FromRelease null and ToRelease
                        // "2.0" shows ClientFromRelease and "2.0".
                        if (ReleasePackageDetails.PackageInfo.FromRelease != null)
                        {
                            lblPackageFromRelease.Text = ReleasePackageDetails.PackageInfo.FromRelease;
                        }
                        else
                        {
                            lblPackageFromRelease.Text = ReleasePackageDetails.ClientFromRelease;
                        }

                        if (ReleasePackageDetails.PackageInfo.ToRelease != null)
                        {
                            lblPackageToRelease.Text = ReleasePackageDetails.PackageInfo.ToRelease;
                        }
                        else
                        {
                            lblPackageToRelease.Text = ReleasePackageDetails.ClientToRelease;
                        }
                    }
                    else
                    {
                        lblPackageFromRelease.Text = ReleasePackageDetails.ClientFromRelease;
                        lblPackageToRelease.Text = ReleasePackageDetails.ClientToRelease;
                    }
                }
                else
                {
                    // Without a successful download, the whole package row, captions included, is
                    // hidden.
                    lblPackageFrom.Visible = lblPackageTo.Visible = false;
                    lblPackageFromRelease.Visible = lblPackageToRelease.Visible = false;
                }

                // The applied row runs from the client's starting release to the last version
                // actually applied. Red marks a failed apply that stopped at that version.
                if (ReleasePackageDetails.LastVersionApplied != null)
                {
                    lblAppliedFromRelease.Text = ReleasePackageDetails.ClientFromRelease;
                    lblAppliedToRelease.Text = ReleasePackageDetails.LastVersionApplied;
                    if (ReleasePackageDetails.ApplySuccess)
                    {
                        lblAppliedToRelease.ForeColor = System.Drawing.Color.Black;
                    }
                    else
                    {
                        lblAppliedToRelease.ForeColor = System.Drawing.Color.Red;
                    }
                }
                else
                {
                    lblAppliedFrom.Visible = lblAppliedTo.Visible = false;
                    lblAppliedFromRelease.Visible = lblAppliedToRelease.Visible = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets the upgrade type.
        /// </summary>
        public Enums.ReleaseEnums.UpgradeType UpgradeType { get; set; }

        #endregion

        #region Event Handling
        /// <summary>
        /// Open the log file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HyperLinkShowLogFileClick(object sender, EventArgs e)
        {
            // The package's own log is preferred over the default log. If neither file exists, the
            // click does nothing, unlike the e-mail link, which shows a message.
            if (!string.IsNullOrEmpty(ReleasePackageDetails.LogFilePath) && File.Exists(ReleasePackageDetails.LogFilePath))
            {
                Util.Instance.ShowLogFile(ReleasePackageDetails.LogFilePath);
            }
            else if (!string.IsNullOrEmpty(ReleaseManagerConstants.DefaultLogPath) && File.Exists(ReleaseManagerConstants.DefaultLogPath))
            {
                Util.Instance.ShowLogFile(ReleaseManagerConstants.DefaultLogPath);
            }
        }

        /// <summary>
        /// Email the log file to support
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HyperLinkEMailLogFileClick(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.ReleasePackageDetails.LogFilePath) && File.Exists(this.ReleasePackageDetails.LogFilePath))
            {
                MapiMailMessage mail = new MapiMailMessage("Release Manager log file", "Regards");
                // ConfigSetting must be assigned before the click, or this dereference throws.
                mail.Recipients.Add(this.ConfigSetting.SupportEmail);
                mail.Files.Add(this.ReleasePackageDetails.LogFilePath);
                mail.ShowDialog();
            }
            else if (!string.IsNullOrEmpty(ReleaseManagerConstants.DefaultLogPath) && File.Exists(ReleaseManagerConstants.DefaultLogPath))
            {
                // Same message as the branch above, but it attaches the default log instead of the
                // package log.
                MapiMailMessage mail = new MapiMailMessage("Release Manager log file", "Regards");
                mail.Recipients.Add(this.ConfigSetting.SupportEmail);
                mail.Files.Add(ReleaseManagerConstants.DefaultLogPath);
                mail.ShowDialog();
            }
            else
            {
                // Shown only when neither the package log nor the default log exists on disk.
                UserInteractionDialogs.ShowMessageDialog("Log file does not exist.", "Upgrade", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        #endregion
    }
}
