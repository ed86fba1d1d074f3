using System.ComponentModel;

namespace Zenvedex.ReleaseManager.Client.Enums
{
    public class ReleaseEnums
    {
        /// <summary>
        /// Each Description holds the display text; None is 0, so an unset field reads as None.
        /// </summary>
        public enum UpgradeType
        {
            [Description("None")]
            None = 0,
            [Description("generate")]
            Generate = 1,
            [Description("apply")]
            Apply = 2,
            [Description("generate and apply")]
            GenerateAndApply = 3,
            [Description("download")]
            Download = 4

        }

        /// <summary>
        /// No member is 0, so an unset PackageStatus matches neither Success nor Failed.
        /// </summary>
        public enum PackageStatus
        {
            Success = 1,
            Failed = 2

        }

        /// <summary>
        /// Outcome of one step of an upgrade; None is a step that did not run.
        /// </summary>
        public enum Status
        {
            None = 0,
            Successful = 1,
            ErrorOccured = 2
        }
    }
}
