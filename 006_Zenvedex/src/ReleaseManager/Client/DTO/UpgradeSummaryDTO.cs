using Zenvedex.nTier.Framework.Shared.Communication;

namespace Zenvedex.ReleaseManager.Client.DTO
{
    /// <summary>
    /// One step of an upgrade as the summary shows it: what was done, its outcome, and its status
    /// (a ReleaseEnums.Status value).
    /// </summary>
    public class UpgradeSummaryDTO : DTOBase
    {
        public string Step { get; set; }

        public string Result { get; set; }

        public int Status { get; set; }
    }
}
