// Stand-in for the release server, written from the Release Manager's calls to IReleaseService
// (ReleaseServiceProxy, ReleaseSystemMain, ProfileManager, ReleaseMain, PackageGeneration);
// not the product's server. Every answer is computed from its clients.xml and releases folders.
using System;
using System.Globalization;
using System.ServiceModel;
using Zenvedex.ReleaseManager.Client.ReleaseService;
using Zenvedex.ReleaseManager.Cryptography;

namespace Zenvedex.ReleaseManager.Service
{
    /// <summary>
    /// The operations of IReleaseService. Calls for a client it does not know end in a
    /// FaultException whose message the Release Manager shows (AuthenticateClient answers false and
    /// UpdateClientCurrentRelease false instead).
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, IncludeExceptionDetailInFaults = true)]
    public sealed class ReleaseService : IReleaseService
    {
        /// <summary>A line holding only GO separates the statements of a script.</summary>
        public const string SplitPattern = @"^\s*GO\s*$";

        private readonly ServerSettings settings;
        private readonly ReleaseStore releases;
        private readonly ClientStore clients;
        private readonly PackageBuilder builder;

        public ReleaseService(ServerSettings settings, ReleaseStore releases, ClientStore clients, PackageBuilder builder)
        {
            this.settings = settings;
            this.releases = releases;
            this.clients = clients;
            this.builder = builder;
        }

        public bool AuthenticateClient(Guid clientId)
        {
            bool known = clients.Contains(clientId);
            Program.Log("AuthenticateClient {0}: {1}", clientId, known);
            return known;
        }

        public ToReleaseResult GetClientToRelease(Guid clientId, int currentRelease)
        {
            RequireClient(clientId);
            clients.SetCurrentRelease(clientId, currentRelease);
            ToReleaseResult result = new ToReleaseResult
            {
                ClientToRelease = releases.LatestRelease,
                ApplicableToRelease = releases.GetApplicableRelease(currentRelease)
            };
            Program.Log("GetClientToRelease {0} at {1}: latest {2}, applicable {3}", clientId, currentRelease, result.ClientToRelease, result.ApplicableToRelease);
            return result;
        }

        public ConfigSetting GetConfigSettings(Guid clientId)
        {
            RequireClient(clientId);
            Program.Log("GetConfigSettings {0}", clientId);
            return new ConfigSetting
            {
                PackageKey = EncryptDecryptManager.EncryptData(settings.PackagePassword),
                UpgradeDuration = settings.UpgradeDurationMinutes.ToString(CultureInfo.InvariantCulture),
                RetryDuration = settings.RetryDurationSeconds,
                SplitPattern = SplitPattern,
                SupportEmail = settings.SupportEmail,
                FTPCredentials = string.Empty
            };
        }

        public string GeneratePackage(Guid clientId)
        {
            RequireClient(clientId);
            int currentRelease = clients.GetCurrentRelease(clientId);
            int toRelease = releases.GetApplicableRelease(currentRelease);
            if (toRelease <= currentRelease)
            {
                throw Fault("No package can be generated for client {0}: release {1} is already installed and no later release is available.", clientId, currentRelease);
            }
            PackageRecord package = builder.Start(clientId, currentRelease + 1, toRelease);
            Program.Log("GeneratePackage {0}: package {1} for releases {2}-{3}", clientId, package.PackageId, package.FromRelease, package.ToRelease);
            return package.PackageId.ToString("D");
        }

        public PackageGenerationResult GetPackageGenerationStatus(Guid clientId)
        {
            RequireClient(clientId);
            PackageRecord package = clients.GetLatestPackage(clientId);
            if (package == null)
            {
                throw Fault("No package has been requested for client {0}.", clientId);
            }
            PackageGenerationResult result = new PackageGenerationResult { Status = (int)package.State };
            if (package.State == PackageState.Ready)
            {
                result.PackagePath = settings.DownloadAddress + Uri.EscapeDataString(package.FileName);
            }
            Program.Log("GetPackageGenerationStatus {0}: package {1} {2} {3}", clientId, package.PackageId, package.State, result.PackagePath);
            return result;
        }

        public PackageValidationResult ValidatePackage(Guid packageId, Guid clientId)
        {
            RequireClient(clientId);
            PackageRecord package = clients.GetPackage(packageId);
            PackageValidationResult result = new PackageValidationResult { PackageID = packageId, Status = 2 };
            if (package == null)
            {
                result.AlertMessage = string.Format(CultureInfo.InvariantCulture, "Package {0} is not known to the release server. Please generate a new package.", packageId);
            }
            else if (package.ClientId != clientId)
            {
                result.AlertMessage = string.Format(CultureInfo.InvariantCulture, "Package {0} was not generated for client {1}. Please generate a package for this client.", packageId, clientId);
            }
            else if (package.State != PackageState.Ready)
            {
                result.AlertMessage = string.Format(CultureInfo.InvariantCulture, "Package {0} was not built successfully. Please generate a new package.", packageId);
            }
            else
            {
                result.Status = 0;
                result.AlertMessage = string.Format(CultureInfo.InvariantCulture, "Are you sure you want to apply release {0} to {1}?", package.FromRelease, package.ToRelease);
            }
            Program.Log("ValidatePackage {0} for client {1}: {2} {3}", packageId, clientId, result.Status, result.AlertMessage);
            return result;
        }

        public bool UpdateClientCurrentRelease(Guid clientId, int currentRelease, string status, string description)
        {
            bool recorded = clients.RecordUpdate(clientId, currentRelease, status, description);
            Program.Log("UpdateClientCurrentRelease {0}: release {1}, {2}, {3}: {4}", clientId, currentRelease, status, description, recorded);
            return recorded;
        }

        private void RequireClient(Guid clientId)
        {
            if (!clients.Contains(clientId))
            {
                Program.Log("Unknown client {0}", clientId);
                throw Fault("Client ID {0} is not known to the release server. Please contact the Zenvedex support.", clientId);
            }
        }

        private static FaultException Fault(string format, params object[] args)
        {
            return new FaultException(string.Format(CultureInfo.InvariantCulture, format, args));
        }
    }
}
