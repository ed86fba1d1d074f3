using Zenvedex.nTier.VOps.Client.Data;
using Zenvedex.nTier.VOps.Client.UI.Controls;
using Zenvedex.nTier.VOps.Client.UI.Controls.Tools;

namespace Zenvedex.nTier.VOps.Client.UI.Data
{
    public delegate void OverrideChangedDelegate(object sender, OverrideEventArgs e);

}
