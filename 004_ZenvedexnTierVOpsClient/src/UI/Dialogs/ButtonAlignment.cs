/*
 * Horizontal placement of dialog buttons: left, center or right.
 */
namespace Zenvedex.nTier.VOps.Client.UI.Dialogs
{
    public enum ButtonAlignment
    {
        Left,
        Center,
        Right
    }
}
