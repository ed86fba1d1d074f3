/*
 * Edits one release profile in a two-panel user control, with SQL Server, client and package
 * settings on the left and proxy settings on the right. A caller assigns SelectedProfile to copy a
 * DTO into the editors, reads IsValidUserInput to run staged checks against the data source,
 * release server, package folder and proxy, and reads SelectedProfile again to copy the editors
 * back into a DTO. The three proxy check boxes share one handler. It switches which editors are
 * editable, clears stale values and rebuilds the label-to-editor map of mandatory fields that the
 * base control then loads. Validation errors appear beside the editors through the error provider,
 * and general messages go out through UpdateInformationBarTextHandler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Zenvedex.nTier.Framework.Client.UI.Common;
using Zenvedex.nTier.VOps.Client.UIFramework.Controls;
using Zenvedex.ReleaseManager.Client.DTO;
using Zenvedex.ReleaseManager.Client.Service;
using Zenvedex.ReleaseManager.Logging;
using BaseControl = Zenvedex.nTier.VOps.Client.UIFramework.Controls.BaseControl;

namespace Zenvedex.ReleaseManager.Client.Controls
{
    public partial class ProfileManager : BaseControl
    {
        #region Private Data Members
        //Keeps the default foreColor of the label control
        private Color labelDefaultForeColor; 
        /// <summary>
        /// The DTO being edited. The SelectedProfile getter writes editor values back into this
        /// same instance, or creates one and keeps it here when none is assigned, so after the
        /// first read the field stays non-null unless the setter assigns null.
        /// </summary>
        private ReleaseProfileDTO selectedProfile = null;
        /// <summary>
        /// Set only when validation reaches the AuthenticateClient call, and the proxy checks run
        /// only when it is true. A run that returns before that call leaves the previous value in
        /// place, but such a run also returns before the proxy checks.
        /// </summary>
        private bool isValidReleaseServerURL = false;
        /// <summary>
        /// Optional name to show instead of the DTO's own name when a profile is populated; null or
        /// empty falls back to the DTO's ProfileName.
        /// </summary>
        private string profileName = null;
        #endregion

        #region Events & Delegates
        /// <summary>
        /// Signature of the information-bar callback. Validation raises it with an empty message to
        /// clear the bar, and with an error message when an exception occurs.
        /// </summary>
        public delegate void UpdateInformationBarTextDelegate(string message, MessageType messageType, BarIndexType barIndexType);
        public event UpdateInformationBarTextDelegate UpdateInformationBarTextHandler;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the release profile.
        /// </summary>
        /// <value>The selected profile.</value>
        public ReleaseProfileDTO SelectedProfile
        {
            get
            {
                // Each read rebuilds the DTO from the editors, so the caller gets the values now
                // on screen, trimmed except for the two passwords.
                selectedProfile = GetProfileDetials();
                return selectedProfile;
            }
            set
            {
                selectedProfile = value;
                // Assigning null only clears the field; the editors keep whatever they showed
                // before.
                if (selectedProfile != null)
                {
                    PopulateProfileDetials();
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the profile.
        /// </summary>
        /// <value>The name of the profile.</value>
        public string ProfileName
        {
            get { return profileName; }
            set { profileName = value; }
        }

        /// <summary>
        /// Gets or sets the name the edited profile is stored under.
        /// </summary>
        public string StoredProfileName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is profile editing.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is profile editing; otherwise, <c>false</c>.
        /// </value>
        public bool IsProfileEditing
        {
            // Set by the host. When it is true and a profile is assigned, validation runs the
            // duplicate-name check only if the typed name differs from StoredProfileName ignoring
            // case.
            get;
            set;
        }


        /// <summary>
        /// Gets a value indicating whether this instance is valid user input.
        /// </summary>
        public bool IsValidUserInput
        {
            get
            {
                // Each read reruns the full validation. That clears and resets the error marks and
                // can make database and network calls.
                return this.ValidateUserInput();
            }
        }
        #endregion


        #region Constructor
        public ProfileManager()
        {
            // Builds the editors and hooks the Load and CheckedChanged handlers; no profile is
            // shown until SelectedProfile is assigned.
            InitializeComponent();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Init Mandatory Field Info
        /// </summary>
        private void InitMandatoryFieldInfo()
        {
            // Rebuilt from scratch on every call so that editors dropped from the mandatory set by
            // a check box change do not linger. Keys are label names, and each value lists the
            // editor names that label governs.
            MandatoryFieldInfo = new Dictionary<string, List<string>>();
            // MandatoryFields is cleared alongside the map, and every caller follows this method
            // with base.LoadMandatoryFields.
            MandatoryFields = null;

            // These seven entries are present on every rebuild, one for each profile editor in the
            // left group.
            MandatoryFieldInfo.Add(lblProfileName.Name, new List<string> { txtProfileName.Name});
            MandatoryFieldInfo.Add(lblDSN.Name, new List<string> { txtDSNName.Name});
            MandatoryFieldInfo.Add(lblUserName.Name, new List<string> { txtAdminUser.Name });
            MandatoryFieldInfo.Add(lblUserPassword.Name, new List<string> { txtPassword.Name });
            MandatoryFieldInfo.Add(lblClientId.Name, new List<string> { txtClientId.Name });
            MandatoryFieldInfo.Add(lblReleaseServer.Name, new List<string> { txtReleaseServer.Name });
            MandatoryFieldInfo.Add(lblPath.Name, new List<string> { txtDefaultPath.Name });

            // The four proxy labels return to the colour captured at load before the conditional
            // entries are added, so each rebuild starts them from the same colour.
            lblProxyServer.ForeColor = lblProxyPort.ForeColor = lblProxyUser.ForeColor = lblProxyPassword.ForeColor = labelDefaultForeColor;

            // Example: with Use Proxy checked and Auto Detect unchecked, the server and port
            // become mandatory. With Auto Detect checked they may be filled from the detected
            // proxy and stay optional.
            if (chkUserProxy.Checked && !chkAutoDetect.Checked)
            {
                MandatoryFieldInfo.Add(lblProxyServer.Name, new List<string> { txtProxyServer.Name });
                MandatoryFieldInfo.Add(lblProxyPort.Name, new List<string> { txtProxyPort.Name });
            }
            // Credentials are mandatory only when Use Proxy and Use Authentication are both
            // checked. Checking Auto Detect unchecks Use Authentication, so in that mode they are
            // not required.
            if (chkUserProxy.Checked && chkUseProxyAuth.Checked)
            {
                MandatoryFieldInfo.Add(lblProxyUser.Name, new List<string> { txtProxyUser.Name });
                MandatoryFieldInfo.Add(lblProxyPassword.Name, new List<string> { txtProxyPassword.Name });
            }
        }

        #region Control Events
        /// <summary>
        /// Handles the Load event of the ProfileManager control.
        /// </summary>
        private void ProfileManagerLoad(object sender, EventArgs e)
        {
            // Captured before InitMandatoryFieldInfo runs, because that method resets the proxy
            // labels to it. A check box change raised before Load, for example by assigning
            // SelectedProfile, would reset them to the default Color value.
            labelDefaultForeColor = lblProxyServer.ForeColor;
            // Marks an over-long name carried in from an assigned profile as soon as the control
            // appears, using the same message as validation.
            if (selectedProfile != null && !string.IsNullOrEmpty(txtProfileName.Text.Trim()) && txtProfileName.Text.Trim().Length > txtProfileName.Properties.MaxLength)
            {
                dxErrorProvider.SetError(this.txtProfileName, "The profile name has exceeded the maximum allowed length(100 chars).");
            }
            InitMandatoryFieldInfo();
            base.LoadMandatoryFields();

            this.txtProfileName.Select();
            this.txtProfileName.Focus();
        }


        /// <summary>
        /// Handles the CheckedChanged event of the ChekBox control.
        /// </summary>
        private void ChekBoxCheckedChanged(object sender, EventArgs e)
        {
            // One handler serves all three check boxes and branches on the sender's Name. The
            // branches are separate ifs, but only one matches a given sender.
            CheckEdit chk = sender as CheckEdit;
            if (chk != null)
            {
                if (chk.Name == chkUserProxy.Name)
                {
                    // Toggling Use Proxy resets both dependent boxes to unchecked and enables them
                    // only while Use Proxy is on. A re-enabled proxy therefore starts in manual
                    // mode without authentication.
                    chkAutoDetect.Checked = chkUseProxyAuth.Checked = false;

                    chkAutoDetect.Enabled = chkUseProxyAuth.Enabled = chk.Checked;
                    txtProxyServer.Properties.ReadOnly = txtProxyPort.Properties.ReadOnly  = !chk.Checked;

                    // Turning the proxy off wipes all four proxy values, so GetProfileDetials then
                    // stores empty proxy fields.
                    if (!chk.Checked)
                    {
                        txtProxyServer.Text = string.Empty;
                        txtProxyPort.Text = string.Empty;
                        txtProxyUser.Text = string.Empty;
                        txtProxyPassword.Text = string.Empty;
                    }
                }

                if (chk.Name == chkAutoDetect.Name)
                {
                    // Auto detect locks the server and port while it is checked and unlocks them
                    // when it is cleared.
                    txtProxyServer.Properties.ReadOnly = txtProxyPort.Properties.ReadOnly = chk.Checked;
                    if (chk.Checked)
                    {
                        txtProxyServer.Text = string.Empty;
                        txtProxyPort.Text = string.Empty;
                        txtProxyUser.Text = string.Empty;
                        txtProxyPassword.Text = string.Empty;
                        // A detected proxy is used without credentials: the user and password
                        // editors are locked, and Use Authentication is unchecked and disabled.
                        txtProxyUser.Properties.ReadOnly = txtProxyPassword.Properties.ReadOnly = chk.Checked ;
                        chkUseProxyAuth.Enabled = chkUseProxyAuth.Checked = !chk.Checked;

                        // The repository result is split on ';' and used only when it has exactly
                        // two parts. For example "host;8080" gives server "host" and port "8080";
                        // null or any other shape leaves both editors empty.
                        String proxyDetails =  ClientRepository.Instance.GetProxyDetails();
                        
                        if (proxyDetails !=  null)
                        {
                            string [] proxyArray = proxyDetails.Split(';');
                            if (proxyArray !=null && proxyArray.Length == 2)
                            {
                                txtProxyServer.Text = proxyArray[0];
                                txtProxyPort.Text = proxyArray[1];
                            }
                        }

                    }
                    else
                    {
                        // Clearing auto detect re-enables Use Authentication but leaves it
                        // unchecked.
                        chkUseProxyAuth.Enabled = !chk.Checked;
                    }
                }

                if (chk.Name == chkUseProxyAuth.Name)
                {
                    // Credentials are editable only while authentication is checked, and
                    // unchecking it clears them.
                    txtProxyUser.Properties.ReadOnly = txtProxyPassword.Properties.ReadOnly = !chk.Checked;
                    if (!chk.Checked)
                    {
                        txtProxyUser.Text = string.Empty;
                        txtProxyPassword.Text = string.Empty;
                    }
                }
                // Every branch ends by rebuilding the mandatory map, because each box changes
                // which proxy editors are required.
                InitMandatoryFieldInfo();
                base.LoadMandatoryFields();
            }
        }

        /// <summary>
        /// Handles the ButtonClick event of the txtDefaultPath control.
        /// </summary>
        private void TxtDefaultPathButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Cancelling the dialog leaves the current path unchanged.
            FolderBrowserDialog folderDlg = new FolderBrowserDialog();

            if (folderDlg.ShowDialog() == DialogResult.OK)
            {
                txtDefaultPath.Text = folderDlg.SelectedPath;
            }
        }
        #endregion

        /// <summary>
        /// Populates the profile detials.
        /// </summary>
        private void PopulateProfileDetials()
        {
            if (string.IsNullOrEmpty(profileName))
            {
                txtProfileName.Text = selectedProfile.ProfileName;
            }
            else
            {
                txtProfileName.Text = profileName;
            }

            txtDSNName.Text = selectedProfile.DataSourceName;
            txtClientId.Text = selectedProfile.ClientID;
            txtAdminUser.Text = selectedProfile.SQLServerUserName;
            txtPassword.Text = selectedProfile.SQLServerUserPassword;
            txtReleaseServer.Text = selectedProfile.ReleaseServer;
            txtDefaultPath.Text = selectedProfile.PackagePath;

            // The check boxes are set before the proxy texts. Each assignment can raise
            // ChekBoxCheckedChanged, which clears or auto-fills the proxy editors, and the later
            // text assignments then restore the stored values. Only the exact string "Yes" counts
            // as checked, so "yes" or null leaves a box unchecked.
            chkUserProxy.Checked = selectedProfile.UseProxy == "Yes" ? true : false;
            chkAutoDetect.Checked = selectedProfile.AutoDetectProxy == "Yes" ? true : false;
            chkUseProxyAuth.Checked = selectedProfile.UserProxyAuth == "Yes" ? true : false;
            txtProxyServer.Text = selectedProfile.ProxyServer;
            txtProxyPort.Text = selectedProfile.ProxyPort;
            txtProxyUser.Text = selectedProfile.ProxyUserName;
            txtProxyPassword.Text = selectedProfile.ProxyUserPassword;

            this.txtProfileName.Focus();
        }

        /// <summary>
        /// Gets the profile detials.
        /// </summary>
        /// <returns></returns>
        private ReleaseProfileDTO GetProfileDetials()
        {
            // Writes into the assigned DTO rather than a copy, so the object the caller gave to
            // SelectedProfile is changed in place. A new DTO is created only when none was
            // assigned.
            ReleaseProfileDTO profile = selectedProfile;

            if (profile == null)
            {
                profile = new ReleaseProfileDTO();
            }

            profile.ProfileName = txtProfileName.Text.Trim();
            profile.DataSourceName = txtDSNName.Text.Trim();
            profile.ClientID = txtClientId.Text.Trim();
            profile.SQLServerUserName = txtAdminUser.Text.Trim();
            profile.SQLServerUserPassword = txtPassword.Text;//not trimming, if he enter space, that will be part of password
            profile.ReleaseServer = txtReleaseServer.Text.Trim();
            profile.PackagePath = txtDefaultPath.Text.Trim();
            // Flags are stored as "Yes"/"No" strings, which matches the exact "Yes" test in
            // PopulateProfileDetials.
            profile.UseProxy = chkUserProxy.Checked ? "Yes" : "No";
            profile.AutoDetectProxy = chkAutoDetect.Checked ? "Yes" : "No";
            profile.UserProxyAuth = chkUseProxyAuth.Checked ? "Yes" : "No";
            profile.ProxyServer = txtProxyServer.Text.Trim();
            profile.ProxyPort = txtProxyPort.Text.Trim();
            profile.ProxyUserName = txtProxyUser.Text.Trim();
            profile.ProxyUserPassword = txtProxyPassword.Text;//not trimming, if he enter space, that will be part of password

            return profile;
        }

        /// <summary>
        /// Validates the user input.
        /// </summary>
        /// <returns></returns>
        private bool ValidateUserInput()
        {
            // Validation runs in four stages, and each stage returns early on failure: name and
            // SQL Server login, then client ID, then release server, then package path and proxy.
            // Within a stage every field is checked, so all of that stage's errors show at once.
            bool isValid = true;
            bool canAttemptConnection = false; // flag to avoid sql timeout errors
            dxErrorProvider.ClearErrors();
            // Clears the information bar before checking, so an earlier error message does not
            // remain.
            UpdateInformationBarTextHandler(string.Empty, MessageType.Information, BarIndexType.FirstIndex);
            string errorMessage = string.Empty;

            try
            {
                this.Cursor = Cursors.WaitCursor;

                // The name rules are exclusive (empty, then too long, then duplicate), so at most
                // one name error is set.
                if (string.IsNullOrEmpty(txtProfileName.Text.Trim()))
                {
                    dxErrorProvider.SetError(this.txtProfileName, "Profile name cannot be empty.");
                    isValid = false;
                }
                else if (txtProfileName.Text.Trim().Length > txtProfileName.Properties.MaxLength)
                {
                    dxErrorProvider.SetError(this.txtProfileName, "The profile name has exceeded the maximum allowed length(100 chars).");
                    isValid = false;
                }
                else if (!string.IsNullOrEmpty(txtProfileName.Text.Trim()))//cehcking for duplicate names if the name is correct.
                {
                    if (selectedProfile != null && this.IsProfileEditing)
                    {
                        // The typed name is compared case-insensitively with the name the profile
                        // is stored under, so a change in letter case alone is not treated as a
                        // rename and skips the duplicate check.
                        if (StoredProfileName.ToUpper() != txtProfileName.Text.Trim().ToUpper())
                        {
                            this.CheckDuplicateProfileName(ref isValid);
                        }
                    }
                    else
                    {
                        this.CheckDuplicateProfileName(ref isValid);
                    }
                }


                if (string.IsNullOrEmpty(txtDSNName.Text.Trim()))
                {
                    dxErrorProvider.SetError(this.txtDSNName, "Data Source name cannot be empty.");
                    isValid = false;
                }

                if (string.IsNullOrEmpty(txtAdminUser.Text.Trim()))
                {
                    dxErrorProvider.SetError(this.txtAdminUser, "User name cannot be empty.");
                    isValid = false;
                }

                if (string.IsNullOrEmpty(txtPassword.Text))
                {
                    dxErrorProvider.SetError(this.txtPassword, "Password cannot be empty.");
                    isValid = false;
                }

                // The DSN login is tested only when all three inputs are present, so an empty
                // field never starts a connection attempt.
                if (!string.IsNullOrEmpty(txtDSNName.Text.Trim()) && !string.IsNullOrEmpty(txtAdminUser.Text.Trim()) && !string.IsNullOrEmpty(txtPassword.Text))
                {
                    if (!ClientRepository.Instance.TestDSN(txtDSNName.Text.Trim(), txtAdminUser.Text.Trim(), txtPassword.Text, out errorMessage))
                    {
                        dxErrorProvider.SetError(this.txtDSNName, errorMessage);
                        isValid = false;
                    }
                    else
                    {
                        canAttemptConnection = true;
                    }
                }

                if (!isValid)
                {
                    return isValid;//return early if something is wrong regarding dsn/sql server.
                }

                Guid clientGUId;
                // The client ID must be non-empty, parse as a GUID and exist in the database
                // reached through the tested DSN. The checks stop at the first failure; for
                // example "abc" fails the GUID test and no query is made.
                if (string.IsNullOrEmpty(txtClientId.Text.Trim()))
                {
                    dxErrorProvider.SetError(this.txtClientId, "Client ID cannot be empty.");
                    isValid = false;
                }
                else if (!ClientRepository.Instance.IsGuid(txtClientId.Text.Trim(), out clientGUId))//check for guid pattern.
                {
                    dxErrorProvider.SetError(this.txtClientId, "Please enter a valid Client ID.");
                    isValid = false;
                }
                else if (canAttemptConnection && !ClientRepository.Instance.IsClientGUID(clientGUId.ToString(), txtDSNName.Text.Trim(), txtAdminUser.Text.Trim(), txtPassword.Text)) // check for guid existance.
                {
                    dxErrorProvider.SetError(this.txtClientId, "Please enter a valid Client ID.");
                    isValid = false;
                }

                if (!isValid)
                {
                    return isValid;//return early if something is wrong regarding dsn/sql server.
                }

                string strackTrace;
                if (string.IsNullOrEmpty(txtReleaseServer.Text.Trim()))
                {
                    dxErrorProvider.SetError(this.txtReleaseServer, "Release server name cannot be empty.");
                    isValid = false;
                }
                else if (!ClientRepository.Instance.TestURL(txtReleaseServer.Text.Trim(), null, "release server", null, null, out errorMessage))
                {
                    dxErrorProvider.SetError(this.txtReleaseServer, errorMessage);
                    isValid = false;
                }
                else
                {
                    // Reached only when the URL passed TestURL. A non-empty strackTrace counts as
                    // a release server failure and is shown on the server editor. A false result
                    // with no trace is reported as an invalid client ID instead.
                    bool isValidClientGUID = ReleaseServiceProxy.Instance.AuthenticateClient(txtReleaseServer.Text.Trim(), new Guid(txtClientId.Text), out strackTrace);

                    if (!string.IsNullOrEmpty(strackTrace))
                    {
                        this.isValidReleaseServerURL = false;
                        dxErrorProvider.SetError(this.txtReleaseServer, strackTrace);
                        isValid = false;
                    }
                    else
                    {
                        isValidReleaseServerURL = true;
                    }

                    if (isValidReleaseServerURL && !isValidClientGUID)
                    {
                        dxErrorProvider.SetError(this.txtClientId, "Please enter a valid Client ID.");
                        isValid = false;
                    }
                }

                if (!isValid)
                {
                    return isValid;//return early if something is wrong regarding guid/release server.
                }


                // The path checks stop at the first failure, in this order: empty, missing folder,
                // longer than 250 characters, no write access.
                if (string.IsNullOrEmpty(txtDefaultPath.Text.Trim()))
                {
                    dxErrorProvider.SetError(this.txtDefaultPath, "Package Path cannot be empty.");
                    isValid = false;
                }
                else if (!Directory.Exists(txtDefaultPath.Text.Trim()))
                {
                    dxErrorProvider.SetError(this.txtDefaultPath, "Package Path does not exist.");
                    isValid = false;
                }
                else if (txtDefaultPath.Text.Trim().Length > txtDefaultPath.Properties.MaxLength)
                {
                    dxErrorProvider.SetError(this.txtDefaultPath, "Path length has exceeded the maximum allowed length(250 chars).");
                    isValid = false;
                }
                else if (!Util.Instance.IsDirectoryWriteAccess(txtDefaultPath.Text.Trim()))
                {
                    dxErrorProvider.SetError(this.txtDefaultPath, "Package Path does not have write access.");
                    isValid = false;
                }

                #region Validate Proxy

                if (isValidReleaseServerURL && chkUserProxy.Checked) //validate proxy ony if release server is correct.
                {
                    //1st check proxy details - auto/non-auto detect.
                    //2nd check proxy security - if user/password.

                    //check proxy details

                    if (chkAutoDetect.Checked)
                    {
                        // Auto detect probes the system default proxy address. When no address is
                        // configured, nothing is tested and no error is set.
                        WebProxy defaultProxy = WebProxy.GetDefaultProxy();
                        if (defaultProxy != null && defaultProxy.Address != null)
                        {
                            bool isValidProxy = ClientRepository.Instance.TestURL(defaultProxy.Address.AbsoluteUri, this.txtReleaseServer.Text.Trim(), "proxy server", null, null, out errorMessage);

                            if (!isValidProxy)
                            {
                                dxErrorProvider.SetError(this.txtProxyServer, errorMessage);
                                isValid = false;
                            }
                            else
                            {
                                // An empty message removes any earlier error on the proxy server
                                // editor.
                                dxErrorProvider.SetError(this.txtProxyServer, string.Empty);
                            }
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(txtProxyServer.Text.Trim()))
                        {
                            dxErrorProvider.SetError(this.txtProxyServer, "Proxy server name cannot be empty.");
                            isValid = false;
                        }

                        if (string.IsNullOrEmpty(txtProxyPort.Text.Trim()))
                        {
                            dxErrorProvider.SetError(this.txtProxyPort, "Proxy port cannot be empty.");
                            isValid = false;
                        }
                        else
                        {
                            string proxyServer = this.txtProxyServer.Text.Trim();
                            string port = this.txtProxyPort.Text.Trim();
                            // Example: server "host" and port "8080" give "host:8080/". That URL
                            // is probed together with the release server URL and whatever the user
                            // and password editors hold.
                            string proxyURL = proxyServer + ":" + port + "/";

                            bool isValidProxy = ClientRepository.Instance.TestURL(proxyURL, this.txtReleaseServer.Text.Trim(), "proxy server", this.txtProxyUser.Text.Trim(), this.txtProxyPassword.Text, out errorMessage);

                            if (!isValidProxy)
                            {
                                dxErrorProvider.SetError(this.txtProxyServer, errorMessage);
                                isValid = false;
                            }
                            else
                            {
                                dxErrorProvider.SetError(this.txtProxyServer, string.Empty);
                            }
                        }
                    }
                }

                // The credential presence checks run even when the proxy probe was skipped.
                if (chkUserProxy.Checked && chkUseProxyAuth.Checked)
                {
                    // Both emptiness checks ignore surrounding spaces, so a password made only of
                    // spaces is rejected even though the stored password is not trimmed.
                    if (string.IsNullOrEmpty(txtProxyUser.Text.Trim()))
                    {
                        dxErrorProvider.SetError(this.txtProxyUser, "Proxy user name cannot be empty.");
                        isValid = false;
                    }
                    if (string.IsNullOrEmpty(txtProxyPassword.Text.Trim()))
                    {
                        dxErrorProvider.SetError(this.txtProxyPassword, "Proxy user password cannot be empty.");
                        isValid = false;
                    }
                }

                #endregion

                this.Cursor = Cursors.Default;
            }
            catch (Exception exp)
            {
                // Any exception from the repository, the service or the file checks is logged with
                // its full text. It is then reported on the information bar under the assigned
                // profile's name, or the typed name when none is assigned, and validation fails.
                this.Cursor = Cursors.Default;
                string logMessage = exp.ToString();
                Logger.LogError(this, logMessage, "LogFileAppender", ReleaseManagerConstants.DefaultLogPath);
                string failedProfileName = selectedProfile != null ? selectedProfile.ProfileName : txtProfileName.Text.Trim();
                UpdateInformationBarTextHandler(string.Format("An error occured during profile '{0}' validation.", failedProfileName), MessageType.Error, BarIndexType.FirstIndex);
                isValid = false;
            }
            finally
            {
                // Restores the cursor on every exit, including the early returns inside the try
                // block that skip the reset at its end.
                this.Cursor = Cursors.Default;
            }

            return isValid;
        }


        /// <summary>
        /// Compares the typed name with every stored profile, ignoring case and skipping null
        /// names; for example "Prod" matches a stored "PROD". It can only set valid to false, never
        /// back to true, and a null or empty list raises no error.
        /// </summary>
        private void CheckDuplicateProfileName(ref bool valid)
        {
            List<ReleaseProfileDTO> profiles = Util.Instance.GetAllReleaseProfile();
            if (profiles != null && profiles.Count > 0)
            {
                if (profiles.Where(x => x.ProfileName != null && x.ProfileName.ToUpper() == this.txtProfileName.Text.Trim().ToUpper()).Count() > 0)
                {
                    dxErrorProvider.SetError(this.txtProfileName, "Profile name already exists. Please provide a unique profile name.");
                    valid = false;
                }
            }
        } 
        #endregion
    }
}
