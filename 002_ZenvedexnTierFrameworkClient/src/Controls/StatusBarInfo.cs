namespace Zenvedex.nTier.Framework.Client.Controls
{
    /// <summary>
    /// Hands a text, such as "n Rows, m Selected", to the status bar of the screen.
    /// </summary>
    public delegate void StatusBarInfo(string message);
}
