using DevExpress.XtraBars.Docking;

namespace Zenvedex.nTier.Framework.Client.UI.Controls
{
    /// <summary>
    /// The dock manager of a DockContainer; panel resizing can be switched off as a whole.
    /// </summary>
    public class DockManager : DevExpress.XtraBars.Docking.DockManager
    {
        private bool enablePanelResizing = true;

        /// <summary>
        /// Whether the user may resize the docked panels; applies to the panels that exist and to new ones.
        /// </summary>
        public bool EnablePanelResizing
        {
            get { return enablePanelResizing; }
            set
            {
                enablePanelResizing = value;
                foreach (DockPanel panel in Panels)
                {
                    panel.Options.AllowResize = value;
                }
            }
        }
    }
}
