/*
 * Horizontal placement of dialog buttons, numbered 0 to 2 from left to right.
 */
namespace Zenvedex.UI.Dialogs
{
    public enum ButtonAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2
    }
}
