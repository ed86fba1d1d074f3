using Zenvedex.nTier.VOps.Client.UI.Controls.Tools;

namespace Zenvedex.nTier.VOps.Client.UI.Data
{
    public delegate void ControlStateChangeDelegate(object sender, ControlStateChangeArgs e);
}
