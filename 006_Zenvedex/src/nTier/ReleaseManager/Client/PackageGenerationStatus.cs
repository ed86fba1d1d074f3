using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Zenvedex.ReleaseManager.Client;
using Zenvedex.ReleaseManager.Client.DTO;
using Zenvedex.ReleaseManager.Client.Enums;
using Zenvedex.ReleaseManager.Client.ReleaseService;
using Zenvedex.ReleaseManager.Client.Service;
using Zenvedex.ReleaseManager.Cryptography;
using Zenvedex.ReleaseManager.Logging;
using Zenvedex.ReleaseManager.Packaging;
using BaseControl = Zenvedex.nTier.VOps.Client.UIFramework.Controls.BaseControl;

namespace Zenvedex.nTier.ReleaseManager.Client
{
    /// <summary>
    /// The "Upgrade Status" page of the upgrade wizard. StartUpgrade runs the chosen upgrade on a
    /// background thread (generate and download the package, apply it to the client database, or
    /// both) and shows its progress here; the results are left in ReleasePackageDetails and
    /// UpgradeSummaryDTOList for the summary page.
    /// </summary>
    public partial class PackageGenerationStatus : BaseControl
    {
        #region Fields

        private const string LogAppender = "LogFileAppender";

        // Used when the release server gives no RetryDuration (seconds between two status checks).
        private const int DefaultRetrySeconds = 5;

        // Status checks in a row without an answer before the generation is given up.
        private const int MaxStatusFailures = 3;

        // How long StopUpgrade waits for the worker to end.
        private const int StopWaitMilliseconds = 3000;

        private const int DownloadTimeout = 60000;

        // Top of the first progress row and the distance between rows (see the designer file).
        private const int FirstRowTop = 12;
        private const int RowHeight = 23;

        private readonly object stopSignal = new object();
        private readonly object clientFlagLock = new object();
        private readonly Dictionary<LabelControl, StepState> stepStates = new Dictionary<LabelControl, StepState>();

        private Thread worker;
        private volatile bool stopRequested;
        private volatile bool releaseInProgress;

        // True while this page has set the client's in-progress flag and not yet reset it.
        private bool clientFlagSet;

        private List<UpgradeSummaryDTO> upgradeSummaryDTOList = new List<UpgradeSummaryDTO>();
        private string upgradeStamp;
        private string upgradeLogPath;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of <see cref="PackageGenerationStatus"/>
        /// </summary>
        public PackageGenerationStatus()
        {
            this.InitializeComponent();
            this.progressBar.Minimum = 0;
            this.progressBar.Maximum = 100;
        }

        #endregion

        #region Delegates and Events

        /// <summary>
        /// Enables (true) or disables (false) the wizard's Next button.
        /// </summary>
        public delegate void WizardControlNavigatorDelegate(bool activate);

        /// <summary>
        /// Raised on the UI thread: false when the upgrade starts, true when it has ended.
        /// </summary>
        public event WizardControlNavigatorDelegate WizardControlNavigatorHandler;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the profile being upgraded.
        /// </summary>
        public ReleaseProfileDTO SelectedProfile { get; set; }

        /// <summary>
        /// Gets or sets the settings given by the release server (package key, retry interval,
        /// script separator).
        /// </summary>
        public ConfigSetting ConfigSetting { get; set; }

        /// <summary>
        /// Gets or sets the details of the upgrade; the same instance is filled with the results
        /// (PackageFile, PackageInfo, DownloadSuccess, ApplySuccess, LastVersionApplied, LogFilePath).
        /// </summary>
        public ReleasePackageDetailsDTO ReleasePackageDetails { get; set; }

        /// <summary>
        /// Gets the upgrade type of ReleasePackageDetails.
        /// </summary>
        public ReleaseEnums.UpgradeType UpgradeType
        {
            get
            {
                return this.ReleasePackageDetails != null ? this.ReleasePackageDetails.UpgradeType : ReleaseEnums.UpgradeType.None;
            }
        }

        /// <summary>
        /// Gets the steps of the last upgrade with their results.
        /// </summary>
        public List<UpgradeSummaryDTO> UpgradeSummaryDTOList
        {
            get
            {
                return this.upgradeSummaryDTOList;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether an upgrade is running.
        /// </summary>
        public bool ReleaseInProgress
        {
            get
            {
                return this.releaseInProgress;
            }

            set
            {
                this.releaseInProgress = value;
            }
        }

        /// <summary>
        /// Gets the Yes/No question asked when the window is closed during an upgrade.
        /// </summary>
        public string UpgradeStatus
        {
            get
            {
                return "The upgrade is in progress. Do you want to stop the upgrade?";
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts the upgrade of ReleasePackageDetails.UpgradeType on a background thread; does
        /// nothing while one is running.
        /// </summary>
        public void StartUpgrade()
        {
            if (this.worker != null && this.worker.IsAlive)
            {
                return;
            }

            // Progress is sent to this control with BeginInvoke, which needs its handle.
            if (!this.IsHandleCreated)
            {
                IntPtr handle = this.Handle;
            }

            if (this.ReleasePackageDetails == null)
            {
                this.ReleasePackageDetails = new ReleasePackageDetailsDTO();
            }

            ReleasePackageDetailsDTO details = this.ReleasePackageDetails;
            details.DownloadSuccess = false;
            details.ApplySuccess = false;
            details.LastVersionApplied = null;
            details.LogFilePath = null;

            this.upgradeSummaryDTOList = new List<UpgradeSummaryDTO>();
            this.upgradeStamp = DateTime.Now.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture);
            this.upgradeLogPath = null;
            this.stopRequested = false;

            this.SetControlsVisibility();
            this.lblProgress.Text = "Starting the upgrade...";
            this.ReleaseInProgress = true;
            this.RaiseWizardControlNavigator(false);

            this.worker = new Thread(this.RunUpgrade);
            this.worker.IsBackground = true;
            this.worker.Name = "Upgrade";
            this.worker.Start();
        }

        /// <summary>
        /// Shows the progress rows of the upgrade type (generate and download, extract and apply)
        /// and sets them to "Waiting".
        /// </summary>
        public void SetControlsVisibility()
        {
            ReleaseEnums.UpgradeType type = this.UpgradeType;
            bool generate = type == ReleaseEnums.UpgradeType.Generate || type == ReleaseEnums.UpgradeType.GenerateAndApply;
            bool apply = type == ReleaseEnums.UpgradeType.Apply || type == ReleaseEnums.UpgradeType.GenerateAndApply;

            int top = FirstRowTop;
            top = this.SetRow(this.lblGenerate, this.lblGenerateStatus, generate, top);
            top = this.SetRow(this.lblDownload, this.lblDownloadStatus, generate, top);
            top = this.SetRow(this.lblExtract, this.lblExtractStatus, apply, top);
            this.SetRow(this.lblApply, this.lblApplyStatus, apply, top);

            this.progressBar.Style = ProgressBarStyle.Continuous;
            this.progressBar.Value = 0;
            this.lblProgress.Text = "The upgrade starts when this page opens.";
        }

        /// <summary>
        /// Reads the release range and package id from the header of ReleasePackageDetails.PackageFile
        /// into ReleasePackageDetails.PackageInfo.
        /// </summary>
        public void ReadPackageHeaderInfo()
        {
            ReleasePackageDetailsDTO details = this.ReleasePackageDetails;
            if (details == null || string.IsNullOrEmpty(details.PackageFile) || !File.Exists(details.PackageFile))
            {
                return;
            }

            if (this.ConfigSetting == null || string.IsNullOrEmpty(this.ConfigSetting.PackageKey))
            {
                this.LogError("The package header cannot be read: the package key of the release server is not available.");
                return;
            }

            try
            {
                string packageKey = EncryptDecryptManager.DecryptData(this.ConfigSetting.PackageKey);
                PackageInfo packageInfo = PackageManager.Instance.GetPackageFileFromToRelease(details.PackageFile, packageKey);
                if (packageInfo != null)
                {
                    details.PackageInfo = packageInfo;
                }
                else
                {
                    this.LogError(string.Format("The header of package {0} could not be read.", details.PackageFile));
                }
            }
            catch (Exception ex)
            {
                this.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Records version (a release number) as the client's current release in the client
        /// database. Versions that are not a release number above 0 are ignored.
        /// </summary>
        public void UpdateLastVersion(string version)
        {
            ReleaseProfileDTO profile = this.SelectedProfile;
            int release;
            if (profile == null)
            {
                return;
            }

            if (version == null || !int.TryParse(version.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out release) || release <= 0)
            {
                this.LogError(string.Format("Release '{0}' was not recorded in the client database: it is not a release number.", version));
                return;
            }

            try
            {
                string errorMessage;
                if (ClientRepository.Instance.UpdateLastVersion(version.Trim(), profile.ClientID, profile.DataSourceName, profile.SQLServerUserName, profile.SQLServerUserPassword, out errorMessage))
                {
                    this.LogInfo(string.Format("Client {0} is now at release {1} in the client database.", profile.ClientID, release));
                }
                else
                {
                    this.LogError(string.Format("Release {0} could not be recorded in the client database: {1}", release, errorMessage));
                }
            }
            catch (Exception ex)
            {
                this.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Clears the client's upgrade-in-progress flag in the client database.
        /// </summary>
        public void ResetUpgradeStatus()
        {
            ReleaseProfileDTO profile = this.SelectedProfile;
            if (profile == null)
            {
                return;
            }

            lock (this.clientFlagLock)
            {
                try
                {
                    string errorMessage;
                    if (ClientRepository.Instance.ResetUpgradeStatus(profile.ClientID, profile.DataSourceName, profile.SQLServerUserName, profile.SQLServerUserPassword, out errorMessage))
                    {
                        this.clientFlagSet = false;
                        this.LogInfo(string.Format("The upgrade of client {0} is marked as finished in the client database.", profile.ClientID));
                    }
                    else
                    {
                        this.LogError(string.Format("The upgrade flag of client {0} could not be reset: {1}", profile.ClientID, errorMessage));
                    }
                }
                catch (Exception ex)
                {
                    this.LogError(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Stops a running upgrade: no further status check, download block or script is started,
        /// and the worker is given a few seconds to end. When this page has marked the client's
        /// upgrade as running, the release applied so far is recorded and the flag reset (by the
        /// worker if it is still finishing a script). Does nothing when no upgrade runs or is left
        /// open.
        /// </summary>
        public void StopUpgrade()
        {
            Thread running = this.worker;
            if (running != null && running.IsAlive)
            {
                lock (this.stopSignal)
                {
                    this.stopRequested = true;
                    Monitor.PulseAll(this.stopSignal);
                }

                if (!running.Join(StopWaitMilliseconds))
                {
                    // The worker sees stopRequested after its current step and completes the
                    // client's upgrade itself.
                    return;
                }
            }

            this.CompleteClientUpgrade();
        }

        #endregion

        #region Upgrade (worker thread)

        /// <summary>
        /// The work of StartUpgrade, on the worker thread.
        /// </summary>
        private void RunUpgrade()
        {
            ReleasePackageDetailsDTO details = this.ReleasePackageDetails;
            try
            {
                this.OpenUpgradeLog(details);
                if (this.SelectedProfile == null)
                {
                    this.AddSummary("Start upgrade", "No profile is selected.", ReleaseEnums.Status.ErrorOccured);
                    return;
                }

                switch (details.UpgradeType)
                {
                    case ReleaseEnums.UpgradeType.Generate:
                        this.GenerateAndDownload(details);
                        break;
                    case ReleaseEnums.UpgradeType.Apply:
                        this.ApplyPackage(details);
                        break;
                    case ReleaseEnums.UpgradeType.GenerateAndApply:
                        if (this.GenerateAndDownload(details) && !this.stopRequested)
                        {
                            this.ApplyPackage(details);
                        }

                        break;
                    default:
                        this.AddSummary("Start upgrade", string.Format("The upgrade type '{0}' is not supported.", details.UpgradeType), ReleaseEnums.Status.ErrorOccured);
                        break;
                }
            }
            catch (Exception ex)
            {
                this.LogError(ex.ToString());
                this.AddSummary("Upgrade", "An error occured during the upgrade: " + ex.Message, ReleaseEnums.Status.ErrorOccured);
            }
            finally
            {
                if (this.stopRequested)
                {
                    this.LogInfo("The upgrade was stopped by the user.");
                    this.CompleteClientUpgrade();
                }

                this.CloseUpgradeLog();
                this.ReleaseInProgress = false;
                this.PostToUi(this.ShowFinished);
            }
        }

        /// <summary>
        /// Has the release server generate the client's package, waits for it and downloads it
        /// into ReleasePackageDetails.PackageDownLoadPath. True when the package was downloaded.
        /// </summary>
        private bool GenerateAndDownload(ReleasePackageDetailsDTO details)
        {
            ReleaseProfileDTO profile = this.SelectedProfile;
            Guid clientId = new Guid(profile.ClientID);

            // Generation
            this.ShowStepState(this.lblGenerateStatus, StepState.Running, null);
            this.ReportProgress("Requesting the package from the release server...", -1);
            this.LogInfo(string.Format("Requesting a package for client {0} (release {1} to {2}) from {3}.", clientId, details.ClientFromRelease, details.ClientToRelease, profile.ReleaseServer));

            string packageId = ReleaseServiceProxy.Instance.GeneratePackage(profile.ReleaseServer, clientId);
            if (string.IsNullOrEmpty(packageId))
            {
                this.FailStep(this.lblGenerateStatus, "Generate package", "The release server could not start generating the package.");
                this.ShowStepState(this.lblDownloadStatus, StepState.NotRun, null);
                return false;
            }

            this.LogInfo(string.Format("The release server is generating package {0}.", packageId));
            PackageGenerationResult generationResult = this.WaitForPackage(profile, clientId);
            if (generationResult == null)
            {
                this.ShowStepState(this.lblDownloadStatus, StepState.NotRun, null);
                return false;
            }

            this.AddSummary("Generate package", string.Format("Package {0} was generated.", packageId), ReleaseEnums.Status.Successful);
            this.ShowStepState(this.lblGenerateStatus, StepState.Completed, null);
            this.LogInfo(string.Format("Package {0} is ready: {1}", packageId, generationResult.PackagePath));

            // Download
            this.ShowStepState(this.lblDownloadStatus, StepState.Running, null);
            if (string.IsNullOrEmpty(generationResult.PackagePath))
            {
                this.FailStep(this.lblDownloadStatus, "Download package", "The release server did not give the address of the package.");
                return false;
            }

            if (string.IsNullOrEmpty(details.PackageDownLoadPath) || !Directory.Exists(details.PackageDownLoadPath))
            {
                this.FailStep(this.lblDownloadStatus, "Download package", string.Format("The download folder '{0}' does not exist.", details.PackageDownLoadPath));
                return false;
            }

            string packageFile = this.DownloadPackage(generationResult.PackagePath, details.PackageDownLoadPath, packageId, profile);
            if (packageFile == null)
            {
                return false;
            }

            details.PackageFile = packageFile;
            details.DownloadSuccess = true;
            this.ReadPackageHeaderInfo();
            this.AddSummary("Download package", string.Format("The package was saved as {0}.", packageFile), ReleaseEnums.Status.Successful);
            this.ShowStepState(this.lblDownloadStatus, StepState.Completed, null);
            this.LogInfo(string.Format("The package was downloaded to {0}.", packageFile));
            return true;
        }

        /// <summary>
        /// Asks the release server for the state of the client's package every
        /// ConfigSetting.RetryDuration seconds until it is ready (returned) or has failed, the
        /// server stops answering or the upgrade is stopped (null).
        /// </summary>
        private PackageGenerationResult WaitForPackage(ReleaseProfileDTO profile, Guid clientId)
        {
            int retrySeconds = this.ConfigSetting != null && this.ConfigSetting.RetryDuration > 0 ? this.ConfigSetting.RetryDuration : DefaultRetrySeconds;
            int failures = 0;
            int checks = 0;
            while (true)
            {
                if (this.stopRequested)
                {
                    this.StopStep(this.lblGenerateStatus, "Generate package");
                    return null;
                }

                PackageGenerationResult result = ReleaseServiceProxy.Instance.GetPackageGenerationStatus(profile.ReleaseServer, clientId);
                checks++;
                if (result == null)
                {
                    failures++;
                    this.LogError(string.Format("The release server did not give the state of the package (attempt {0} of {1}).", failures, MaxStatusFailures));
                    if (failures >= MaxStatusFailures)
                    {
                        this.FailStep(this.lblGenerateStatus, "Generate package", "The release server did not give the state of the package.");
                        return null;
                    }
                }
                else
                {
                    failures = 0;
                    if (result.Status == (int)ReleaseEnums.PackageStatus.Success)
                    {
                        return result;
                    }

                    if (result.Status == (int)ReleaseEnums.PackageStatus.Failed)
                    {
                        this.FailStep(this.lblGenerateStatus, "Generate package", "The release server could not generate the package.");
                        return null;
                    }
                }

                this.ReportProgress(string.Format("The release server is generating the package (check {0}; next check in {1} s).", checks, retrySeconds), -1);
                if (this.WaitForStop(retrySeconds * 1000))
                {
                    this.StopStep(this.lblGenerateStatus, "Generate package");
                    return null;
                }
            }
        }

        /// <summary>
        /// Downloads packageUrl into folder (through the profile's proxy where it has one) and
        /// returns the path of the file; null on failure or stop (the summary says why).
        /// </summary>
        private string DownloadPackage(string packageUrl, string folder, string packageId, ReleaseProfileDTO profile)
        {
            string partialFile = null;
            try
            {
                Uri packageUri = new Uri(packageUrl);
                string fileName = Path.GetFileName(Uri.UnescapeDataString(packageUri.AbsolutePath));
                if (string.IsNullOrEmpty(fileName) || !fileName.EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
                {
                    fileName = string.Format("Package_{0}.zip", packageId);
                }

                string packageFile = Path.Combine(folder, fileName);
                partialFile = packageFile + ".part";
                this.ReportProgress(string.Format("Downloading {0}...", fileName), 0);
                this.LogInfo(string.Format("Downloading {0} to {1}.", packageUrl, packageFile));

                WebRequest request = WebRequest.Create(packageUri);
                request.Timeout = DownloadTimeout;
                this.SetProxy(request, profile);
                this.SetFtpCredentials(request, packageUri);

                bool stopped = false;
                using (WebResponse response = request.GetResponse())
                using (Stream input = response.GetResponseStream())
                using (FileStream output = File.Create(partialFile))
                {
                    long total = response.ContentLength;
                    long received = 0;
                    int lastPercent = -1;
                    byte[] buffer = new byte[81920];
                    int read;
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        if (this.stopRequested)
                        {
                            stopped = true;
                            break;
                        }

                        output.Write(buffer, 0, read);
                        received += read;
                        int percent = total > 0 ? (int)Math.Min(100, received * 100 / total) : -1;
                        if (percent != lastPercent)
                        {
                            lastPercent = percent;
                            string text = percent >= 0 ? string.Format("{0} %", percent) : string.Format("{0:N0} KB", received / 1024);
                            this.ShowStepState(this.lblDownloadStatus, StepState.Running, text);
                            this.ReportProgress(string.Format("Downloading {0}...", fileName), percent);
                        }
                    }
                }

                if (stopped)
                {
                    File.Delete(partialFile);
                    this.StopStep(this.lblDownloadStatus, "Download package");
                    return null;
                }

                if (File.Exists(packageFile))
                {
                    File.Delete(packageFile);
                }

                File.Move(partialFile, packageFile);
                return packageFile;
            }
            catch (Exception ex)
            {
                this.LogError(ex.ToString());
                this.DeleteQuietly(partialFile);
                this.FailStep(this.lblDownloadStatus, "Download package", "The package could not be downloaded: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Uses the profile's proxy (with its credentials when it asks for them); without one the
        /// package is fetched directly.
        /// </summary>
        private void SetProxy(WebRequest request, ReleaseProfileDTO profile)
        {
            if (!IsYes(profile.UseProxy) || string.IsNullOrEmpty(profile.ProxyServer) || profile.ProxyServer.Trim().Length == 0)
            {
                request.Proxy = null;
                return;
            }

            string address = profile.ProxyServer.Trim();
            if (!string.IsNullOrEmpty(profile.ProxyPort) && profile.ProxyPort.Trim().Length > 0)
            {
                address = address + ":" + profile.ProxyPort.Trim();
            }

            WebProxy proxy = new WebProxy(address);
            if (IsYes(profile.UserProxyAuth) && !string.IsNullOrEmpty(profile.ProxyUserName))
            {
                proxy.Credentials = new NetworkCredential(profile.ProxyUserName, profile.ProxyUserPassword);
            }

            request.Proxy = proxy;
            this.LogInfo(string.Format("The package is downloaded through the proxy {0}.", address));
        }

        /// <summary>
        /// For an ftp:// package address: the user and password of ConfigSetting.FTPCredentials
        /// ("user:password", encrypted with the release manager's key or plain).
        /// </summary>
        private void SetFtpCredentials(WebRequest request, Uri packageUri)
        {
            if (packageUri.Scheme != Uri.UriSchemeFtp || this.ConfigSetting == null || string.IsNullOrEmpty(this.ConfigSetting.FTPCredentials))
            {
                return;
            }

            string credentials = EncryptDecryptManager.DecryptData(this.ConfigSetting.FTPCredentials);
            if (string.IsNullOrEmpty(credentials))
            {
                credentials = this.ConfigSetting.FTPCredentials;
            }

            int separator = credentials.IndexOf(':');
            if (separator > 0)
            {
                request.Credentials = new NetworkCredential(credentials.Substring(0, separator), credentials.Substring(separator + 1));
            }
        }

        /// <summary>
        /// Applies ReleasePackageDetails.PackageFile to the client database: marks the upgrade as
        /// running, extracts the package, runs its scripts (release, then file name order; stops
        /// at the first failing one), and records the outcome in ReleasePackageDetails and on the
        /// release server.
        /// </summary>
        private void ApplyPackage(ReleasePackageDetailsDTO details)
        {
            ReleaseProfileDTO profile = this.SelectedProfile;
            this.ShowStepState(this.lblExtractStatus, StepState.Running, null);
            this.ReportProgress("Preparing the client database...", -1);

            if (this.ConfigSetting == null)
            {
                this.FailStep(this.lblExtractStatus, "Extract package", "The settings of the release server (package key, script separator) are not available.");
                this.ShowStepState(this.lblApplyStatus, StepState.NotRun, null);
                return;
            }

            string packageFile = details.PackageFile;
            if (string.IsNullOrEmpty(packageFile) || !File.Exists(packageFile))
            {
                this.FailStep(this.lblExtractStatus, "Extract package", string.Format("The package file '{0}' does not exist.", packageFile));
                this.ShowStepState(this.lblApplyStatus, StepState.NotRun, null);
                return;
            }

            if (details.UpdateDurationLapsed)
            {
                this.LogInfo("The upgrade flag left by an earlier upgrade had lapsed; this upgrade takes it over.");
            }

            string errorMessage;
            if (!ClientRepository.Instance.SetUpgradeStatus(profile.ClientID, profile.DataSourceName, profile.SQLServerUserName, profile.SQLServerUserPassword, out errorMessage))
            {
                this.FailStep(this.lblExtractStatus, "Mark upgrade as running", "The upgrade could not be marked as running in the client database: " + errorMessage);
                this.ShowStepState(this.lblApplyStatus, StepState.NotRun, null);
                return;
            }

            lock (this.clientFlagLock)
            {
                this.clientFlagSet = true;
            }

            this.LogInfo(string.Format("The upgrade of client {0} is marked as running in the client database.", profile.ClientID));

            string failure;
            int scriptsRun = 0;
            try
            {
                string extractFolder = this.ExtractPackage(details, packageFile);
                if (extractFolder == null)
                {
                    failure = "The package could not be extracted.";
                    this.ShowStepState(this.lblApplyStatus, StepState.NotRun, null);
                }
                else
                {
                    failure = this.RunScripts(details, extractFolder, profile, out scriptsRun);
                }
            }
            catch (Exception ex)
            {
                this.LogError(ex.ToString());
                failure = "An error occured while applying the package: " + ex.Message;
                this.FailStep(this.lblApplyStatus, "Apply release scripts", failure);
            }

            details.ApplySuccess = failure == null;
            this.RecordRelease(details, profile, failure, scriptsRun);
        }

        /// <summary>
        /// Extracts the package into a new folder of ReleasePackageDetails.ExtractPath (the
        /// package's own folder when none is given); returns that folder, or null on failure.
        /// </summary>
        private string ExtractPackage(ReleasePackageDetailsDTO details, string packageFile)
        {
            string extractRoot = !string.IsNullOrEmpty(details.ExtractPath) ? details.ExtractPath : Path.GetDirectoryName(Path.GetFullPath(packageFile));

            // A new folder for each run, so scripts of an earlier extraction are never run again.
            string extractFolder = Path.Combine(extractRoot, Path.GetFileNameWithoutExtension(packageFile) + "_" + this.upgradeStamp);
            this.ReportProgress(string.Format("Extracting the package to {0}...", extractFolder), -1);
            this.LogInfo(string.Format("Extracting {0} to {1}.", packageFile, extractFolder));

            string packageKey = EncryptDecryptManager.DecryptData(this.ConfigSetting.PackageKey);
            if (!PackageManager.Instance.DeCompressFiles(packageFile, extractFolder, packageKey))
            {
                this.FailStep(this.lblExtractStatus, "Extract package", "The package could not be extracted (damaged file or wrong package key); see the log file.");
                return null;
            }

            if (!Directory.Exists(extractFolder))
            {
                // An empty package creates no folder.
                Directory.CreateDirectory(extractFolder);
            }

            this.ShowStepState(this.lblExtractStatus, StepState.Completed, null);
            return extractFolder;
        }

        /// <summary>
        /// Runs the scripts of extractFolder/&lt;release&gt;/*.sql. Returns null when all ran,
        /// otherwise the reason the upgrade ended; fills ReleasePackageDetails.LastVersionApplied
        /// and the summary (one step a script; scripts not run are listed with status None).
        /// </summary>
        private string RunScripts(ReleasePackageDetailsDTO details, string extractFolder, ReleaseProfileDTO profile, out int scriptsRun)
        {
            scriptsRun = 0;
            List<ReleaseScript> scripts = new List<ReleaseScript>();
            foreach (string releaseFolder in Directory.GetDirectories(extractFolder))
            {
                // Without MONO_IOMAP a backslash may be left in the folder name.
                string releaseName = Path.GetFileName(releaseFolder).Trim('\\');
                int release;
                if (!int.TryParse(releaseName, NumberStyles.Integer, CultureInfo.InvariantCulture, out release))
                {
                    string message = string.Format("The package holds the folder '{0}', which is not a release number.", releaseName);
                    this.FailStep(this.lblApplyStatus, "Apply release scripts", message);
                    return message;
                }

                foreach (string file in Directory.GetFiles(releaseFolder))
                {
                    if (string.Equals(Path.GetExtension(file), ".sql", StringComparison.OrdinalIgnoreCase))
                    {
                        scripts.Add(new ReleaseScript { Release = release, Path = file, FileName = Path.GetFileName(file) });
                    }
                }
            }

            scripts = scripts.OrderBy(s => s.Release).ThenBy(s => s.FileName, StringComparer.Ordinal).ToList();
            this.LogInfo(string.Format("The package holds {0} script(s).", scripts.Count));
            this.ShowStepState(this.lblApplyStatus, StepState.Running, null);

            string failure = null;
            bool stopped = false;
            int next = 0;
            for (; next < scripts.Count; next++)
            {
                ReleaseScript script = scripts[next];
                string step = GetScriptStep(script);
                if (this.stopRequested)
                {
                    stopped = true;
                    failure = string.Format("The upgrade was stopped by the user before {0}.", step);
                    break;
                }

                this.ShowStepState(this.lblApplyStatus, StepState.Running, string.Format("{0} of {1}", next + 1, scripts.Count));
                this.ReportProgress(string.Format("Applying release {0}: {1} ({2} of {3})", script.Release, script.FileName, next + 1, scripts.Count), next * 100 / scripts.Count);
                this.LogInfo(string.Format("Running {0}.", script.Path));

                string errorMessage;
                string text = File.ReadAllText(script.Path);
                if (ClientRepository.Instance.ExecuteScript(text, this.ConfigSetting.SplitPattern, profile.DataSourceName, profile.SQLServerUserName, profile.SQLServerUserPassword, out errorMessage))
                {
                    scriptsRun++;
                    this.AddSummary(step, "Applied successfully.", ReleaseEnums.Status.Successful);
                    this.LogInfo(string.Format("{0} applied.", step));
                }
                else
                {
                    string reason = string.IsNullOrEmpty(errorMessage) ? "The script failed; see the log file." : errorMessage;
                    this.AddSummary(step, reason, ReleaseEnums.Status.ErrorOccured);
                    this.LogError(string.Format("{0} failed: {1}", step, reason));
                    failure = string.Format("{0} failed: {1}", step, reason);
                    break;
                }
            }

            // The scripts after the failing one, or from the first one not started on a stop,
            // are listed as not run.
            for (int i = stopped ? next : next + 1; i < scripts.Count; i++)
            {
                string reason = stopped ? "Not run: the upgrade was stopped." : "Not run: an earlier script failed.";
                this.AddSummary(GetScriptStep(scripts[i]), reason, ReleaseEnums.Status.None);
            }

            if (scripts.Count == 0)
            {
                this.AddSummary("Apply release scripts", "The package holds no scripts.", ReleaseEnums.Status.Successful);
            }

            details.LastVersionApplied = this.GetLastVersionApplied(details, scripts, failure == null ? scripts.Count : next);
            this.ShowStepState(this.lblApplyStatus, failure == null ? StepState.Completed : (stopped ? StepState.Stopped : StepState.Failed), null);
            this.LogInfo(string.Format("{0} of {1} script(s) applied; last release applied: {2}.", scriptsRun, scripts.Count, details.LastVersionApplied ?? "none"));
            return failure;
        }

        /// <summary>
        /// The last release whose scripts all ran: the package's To release when every script
        /// ran, otherwise the highest release before the one of scripts[firstNotApplied]; null
        /// when none.
        /// </summary>
        private string GetLastVersionApplied(ReleasePackageDetailsDTO details, List<ReleaseScript> scripts, int firstNotApplied)
        {
            if (firstNotApplied >= scripts.Count)
            {
                int lastRelease = scripts.Count > 0 ? scripts.Max(s => s.Release) : 0;
                int toRelease;
                if (details.PackageInfo != null && int.TryParse(details.PackageInfo.ToRelease, NumberStyles.Integer, CultureInfo.InvariantCulture, out toRelease) && toRelease >= lastRelease)
                {
                    lastRelease = toRelease;
                }

                return lastRelease > 0 ? lastRelease.ToString(CultureInfo.InvariantCulture) : null;
            }

            int stoppedRelease = scripts[firstNotApplied].Release;
            List<int> applied = scripts.Take(firstNotApplied).Select(s => s.Release).Where(r => r < stoppedRelease).ToList();
            return applied.Count > 0 ? applied.Max().ToString(CultureInfo.InvariantCulture) : null;
        }

        /// <summary>
        /// Tells the release server the client's release after the apply ("Success"/"Failed");
        /// listed in the summary only when that fails.
        /// </summary>
        private void RecordRelease(ReleasePackageDetailsDTO details, ReleaseProfileDTO profile, string failure, int scriptsRun)
        {
            int release = details.ClientCurrentRelease;
            int lastApplied;
            if (int.TryParse(details.LastVersionApplied, NumberStyles.Integer, CultureInfo.InvariantCulture, out lastApplied))
            {
                release = lastApplied;
            }

            string status = details.ApplySuccess ? ReleaseEnums.PackageStatus.Success.ToString() : ReleaseEnums.PackageStatus.Failed.ToString();
            string description = details.ApplySuccess
                ? string.Format("Release {0} applied ({1} script(s)).", release, scriptsRun)
                : failure;

            this.ReportProgress("Recording the release on the release server...", -1);
            bool recorded = ReleaseServiceProxy.Instance.UpdateClientCurrentRelease(profile.ReleaseServer, new Guid(profile.ClientID), release, status, description);
            if (recorded)
            {
                this.LogInfo(string.Format("The release server recorded release {0} ({1}).", release, status));
            }
            else
            {
                this.AddSummary("Record release", string.Format("The release server could not record release {0}.", release), ReleaseEnums.Status.ErrorOccured);
                this.LogError(string.Format("The release server could not record release {0} ({1}).", release, status));
            }
        }

        /// <summary>
        /// After a stop or when the page is left without the wizard's own completion: records the
        /// release applied and resets the client's upgrade flag, once.
        /// </summary>
        private void CompleteClientUpgrade()
        {
            lock (this.clientFlagLock)
            {
                if (!this.clientFlagSet)
                {
                    return;
                }

                ReleasePackageDetailsDTO details = this.ReleasePackageDetails;
                if (details != null && !string.IsNullOrEmpty(details.LastVersionApplied))
                {
                    this.UpdateLastVersion(details.LastVersionApplied);
                }

                this.ResetUpgradeStatus();
            }
        }

        /// <summary>
        /// Waits up to milliseconds; true when StopUpgrade was called.
        /// </summary>
        private bool WaitForStop(int milliseconds)
        {
            lock (this.stopSignal)
            {
                if (!this.stopRequested)
                {
                    Monitor.Wait(this.stopSignal, milliseconds);
                }

                return this.stopRequested;
            }
        }

        private void FailStep(LabelControl statusLabel, string step, string reason)
        {
            this.AddSummary(step, reason, ReleaseEnums.Status.ErrorOccured);
            this.LogError(string.Format("{0}: {1}", step, reason));
            this.ShowStepState(statusLabel, StepState.Failed, null);
        }

        private void StopStep(LabelControl statusLabel, string step)
        {
            this.AddSummary(step, "Stopped by the user.", ReleaseEnums.Status.None);
            this.ShowStepState(statusLabel, StepState.Stopped, null);
        }

        private void AddSummary(string step, string result, ReleaseEnums.Status status)
        {
            lock (this.upgradeSummaryDTOList)
            {
                this.upgradeSummaryDTOList.Add(new UpgradeSummaryDTO { Step = step, Result = result, Status = (int)status });
            }
        }

        private static string GetScriptStep(ReleaseScript script)
        {
            return string.Format("Release {0}: {1}", script.Release, script.FileName);
        }

        private void DeleteQuietly(string file)
        {
            try
            {
                if (file != null && File.Exists(file))
                {
                    File.Delete(file);
                }
            }
            catch (Exception ex)
            {
                this.LogError(ex.ToString());
            }
        }

        private static bool IsYes(string value)
        {
            return value != null && value.Trim().Equals("Yes", StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        #region Log file

        /// <summary>
        /// The upgrade is logged in its own file in the extract folder (Apply) or download folder
        /// (Generate), the default log file when that folder does not exist; its path goes to
        /// ReleasePackageDetails.LogFilePath.
        /// </summary>
        private void OpenUpgradeLog(ReleasePackageDetailsDTO details)
        {
            string folder = details.UpgradeType == ReleaseEnums.UpgradeType.Generate ? details.PackageDownLoadPath : details.ExtractPath;
            this.upgradeLogPath = !string.IsNullOrEmpty(folder) && Directory.Exists(folder)
                ? Path.Combine(folder, string.Format("ReleaseManager_Upgrade_{0}.log", this.upgradeStamp))
                : ReleaseManagerConstants.DefaultLogPath;

            ReleaseProfileDTO profile = this.SelectedProfile;
            this.LogInfo(string.Format(
                "Upgrade started: {0} for client {1} (profile '{2}'), client release {3}, releases {4} to {5}, package '{6}'.",
                Util.Instance.GetDescriptionFromEnum(details.UpgradeType),
                profile != null ? profile.ClientID : string.Empty,
                profile != null ? profile.ProfileName : string.Empty,
                details.ClientCurrentRelease,
                details.ClientFromRelease,
                details.ClientToRelease,
                details.PackageFile));

            string written = File.Exists(this.upgradeLogPath) ? this.upgradeLogPath : Logger.GetLogFilePath(LogAppender);
            details.LogFilePath = string.IsNullOrEmpty(written) ? null : written;
        }

        /// <summary>
        /// Ends the upgrade's log and notes its path in the default log (which also points the
        /// log appender back at the default log file).
        /// </summary>
        private void CloseUpgradeLog()
        {
            this.LogInfo("Upgrade ended.");
            if (this.upgradeLogPath != null && this.upgradeLogPath != ReleaseManagerConstants.DefaultLogPath)
            {
                try
                {
                    Logger.LogInfo(this, "The log of the upgrade is " + this.upgradeLogPath, LogAppender, ReleaseManagerConstants.DefaultLogPath);
                }
                catch (Exception)
                {
                    // Logging must not end the upgrade.
                }
            }

            // Later messages (such as the release recorded when the wizard moves on) go to the
            // default log, so the log appender stays there.
            this.upgradeLogPath = null;
        }

        private void LogInfo(string message)
        {
            try
            {
                Logger.LogInfo(this, message, LogAppender, this.upgradeLogPath ?? ReleaseManagerConstants.DefaultLogPath);
            }
            catch (Exception)
            {
                // Logging must not end the upgrade.
            }
        }

        private void LogError(string message)
        {
            try
            {
                Logger.LogError(this, message, LogAppender, this.upgradeLogPath ?? ReleaseManagerConstants.DefaultLogPath);
            }
            catch (Exception)
            {
                // Logging must not end the upgrade.
            }
        }

        #endregion

        #region Progress display (UI thread)

        private int SetRow(LabelControl caption, LabelControl status, bool visible, int top)
        {
            caption.Visible = status.Visible = visible;
            this.SetStepState(status, StepState.Waiting, null);
            if (!visible)
            {
                return top;
            }

            caption.Top = status.Top = top;
            return top + RowHeight;
        }

        /// <summary>
        /// Shows state (or text) on a status label, from any thread.
        /// </summary>
        private void ShowStepState(LabelControl statusLabel, StepState state, string text)
        {
            this.PostToUi(() => this.SetStepState(statusLabel, state, text));
        }

        private void SetStepState(LabelControl statusLabel, StepState state, string text)
        {
            string stateText;
            Color color;
            switch (state)
            {
                case StepState.Running:
                    stateText = "In progress...";
                    color = Color.RoyalBlue;
                    break;
                case StepState.Completed:
                    stateText = "Completed";
                    color = Color.Green;
                    break;
                case StepState.Failed:
                    stateText = "Failed";
                    color = Color.Red;
                    break;
                case StepState.NotRun:
                    stateText = "Not run";
                    color = Color.Gray;
                    break;
                case StepState.Stopped:
                    stateText = "Stopped";
                    color = Color.DarkOrange;
                    break;
                default:
                    stateText = "Waiting";
                    color = SystemColors.ControlText;
                    break;
            }

            this.stepStates[statusLabel] = state;
            statusLabel.Text = text ?? stateText;
            statusLabel.ForeColor = color;
        }

        /// <summary>
        /// Shows text under the progress bar and sets the bar (percent below 0: busy, no percentage), from any thread.
        /// </summary>
        private void ReportProgress(string text, int percent)
        {
            this.PostToUi(() =>
            {
                this.lblProgress.Text = text;
                if (percent < 0)
                {
                    this.progressBar.Style = ProgressBarStyle.Marquee;
                }
                else
                {
                    this.progressBar.Style = ProgressBarStyle.Continuous;
                    this.progressBar.Value = Math.Max(0, Math.Min(100, percent));
                }
            });
        }

        /// <summary>
        /// The end of the upgrade, on the UI thread: final texts, then Next is enabled.
        /// </summary>
        private void ShowFinished()
        {
            foreach (KeyValuePair<LabelControl, StepState> entry in this.stepStates.ToList())
            {
                if (entry.Key.Visible && entry.Value == StepState.Waiting)
                {
                    this.SetStepState(entry.Key, this.stopRequested ? StepState.Stopped : StepState.NotRun, null);
                }
                else if (entry.Key.Visible && entry.Value == StepState.Running)
                {
                    this.SetStepState(entry.Key, this.stopRequested ? StepState.Stopped : StepState.Failed, null);
                }
            }

            int successCount = this.upgradeSummaryDTOList.Count(s => s.Status == (int)ReleaseEnums.Status.Successful);
            int errorCount = this.upgradeSummaryDTOList.Count(s => s.Status == (int)ReleaseEnums.Status.ErrorOccured);
            string result;
            if (this.stopRequested)
            {
                result = "The upgrade was stopped.";
            }
            else if (successCount > 0 && errorCount == 0)
            {
                result = "The upgrade completed successfully.";
            }
            else if (successCount > 0)
            {
                result = "The upgrade completed with errors.";
            }
            else if (errorCount > 0)
            {
                result = "The upgrade failed.";
            }
            else
            {
                result = "The upgrade has ended.";
            }

            this.lblProgress.Text = result + " Press Next to see the summary.";
            this.progressBar.Style = ProgressBarStyle.Continuous;
            this.progressBar.Value = 100;
            this.RaiseWizardControlNavigator(true);
        }

        private void RaiseWizardControlNavigator(bool activate)
        {
            WizardControlNavigatorDelegate handler = this.WizardControlNavigatorHandler;
            if (handler != null)
            {
                handler(activate);
            }
        }

        /// <summary>
        /// Runs action on the UI thread (queued when called from the worker); dropped once the
        /// page is gone.
        /// </summary>
        private void PostToUi(Action action)
        {
            if (this.IsDisposed || !this.IsHandleCreated)
            {
                return;
            }

            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        if (!this.IsDisposed)
                        {
                            action();
                        }
                    }));
                }
                else
                {
                    action();
                }
            }
            catch (InvalidOperationException)
            {
                // The handle was destroyed meanwhile (window closed); ObjectDisposedException too.
            }
        }

        #endregion

        #region Nested Types

        private enum StepState
        {
            Waiting,
            Running,
            Completed,
            Failed,
            NotRun,
            Stopped
        }

        /// <summary>
        /// One script of the extracted package.
        /// </summary>
        private sealed class ReleaseScript
        {
            public int Release { get; set; }

            public string Path { get; set; }

            public string FileName { get; set; }
        }

        #endregion
    }
}
