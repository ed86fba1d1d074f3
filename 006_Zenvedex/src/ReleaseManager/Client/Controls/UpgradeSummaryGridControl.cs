using System.Collections.Generic;
using Zenvedex.nTier.VOps.Client.UIFramework.Controls;
using Zenvedex.ReleaseManager.Client.DTO;

namespace Zenvedex.ReleaseManager.Client.Controls
{
    /// <summary>
    /// The read-only grid of an upgrade's steps and their outcome.
    /// </summary>
    public class UpgradeSummaryGridControl : GridControl
    {
        public List<UpgradeSummaryDTO> UpgradeSummaryDTOList
        {
            set
            {
                IsEditable = false;
                DataSource = value;
                SetDisplayColumns(new List<string> { "Step", "Result" });
            }
        }
    }
}
