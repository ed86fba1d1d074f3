/*
 * Carries what DockContainer.ShowAsPanel applies to a new dock panel: caption, docking style,
 * button visibility and an optional target panel.
 */
using DevExpress.XtraBars.Docking;

namespace Zenvedex.nTier.Framework.Client.Common
{
    public class PanelOptions
    {
        /// <summary>
        /// Both buttons are shown unless turned off.
        /// </summary>
        public PanelOptions()
        {
            ShowCloseButton = true;
            ShowAutoHideButton = true;
        }

        public string Title { get; set; }
        public DockingStyle DockStyle { get; set; }
        public bool ShowCloseButton { get; set; }
        public bool ShowAutoHideButton { get; set; }
        public DockPanel TargetPanel { get; set; }
    }
}
