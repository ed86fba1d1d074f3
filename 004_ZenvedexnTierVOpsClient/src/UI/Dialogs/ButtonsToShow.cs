/*
 * Which dialog buttons to show: OK, Cancel, or both.
 */
namespace Zenvedex.nTier.VOps.Client.UI.Dialogs
{
    public enum ButtonsToShow
    {
        OK,
        Cancel,
        OKCancel
    }
}
