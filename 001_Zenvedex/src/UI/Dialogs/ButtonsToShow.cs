/*
 * Which dialog buttons appear: OK, Cancel, or both together.
 */
namespace Zenvedex.UI.Dialogs
{
    public enum ButtonsToShow
    {
        OK = 0,
        Cancel = 1,
        OKCancel = 2
    }
}
