namespace Zenvedex.nTier.Framework.Client.UI.Controls
{
    /// <summary>
    /// The vertical grid of the framework's search screens: rows of a caption and an editor.
    /// </summary>
    public class VerticalGridControl : DevExpress.XtraVerticalGrid.VGridControl
    {
    }
}
