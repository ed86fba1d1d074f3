namespace Zenvedex.nTier.Framework.Client.UI
{
    /// <summary>
    /// Which viewer control shows a document.
    /// </summary>
    public enum ViewerVendor
    {
        axATViewerX,
        axFramerControl,
        None,
        Unsupported
    }
}
