/*
 * Carries the state of one release package operation: its UpgradeType, the client and package
 * release numbers, the package, download and extract locations, the PackageInfo, the log path and
 * the success flags for each step. It holds no logic. ClientCurrentRelease and
 * ApplicableClientToRelease are ints, while the other from and to releases are strings.
 */
using Zenvedex.nTier.Framework.Shared.Communication;
using Zenvedex.ReleaseManager.Client.Enums;
using Zenvedex.ReleaseManager.Packaging;

namespace Zenvedex.ReleaseManager.Client.DTO
{
    public class ReleasePackageDetailsDTO : DTOBase
    {
        public ReleaseEnums.UpgradeType UpgradeType { get; set; }

        public int ClientCurrentRelease { get; set; }

        public string ClientFromRelease { get; set; }

        public string ClientToRelease { get; set; }

        public int ApplicableClientToRelease { get; set; }

        public string PackageFromRelease { get; set; }

        public string PackageToRelease { get; set; }

        public string PackageFile { get; set; }

        public string PackageDownLoadPath { get; set; }

        public string ExtractPath { get; set; }

        public PackageInfo PackageInfo { get; set; }

        public string LastVersionApplied { get; set; }

        public string LogFilePath { get; set; }

        public bool DownloadSuccess { get; set; }

        public bool ApplySuccess { get; set; }

        public bool UpdateDurationLapsed { get; set; }
    }
}
