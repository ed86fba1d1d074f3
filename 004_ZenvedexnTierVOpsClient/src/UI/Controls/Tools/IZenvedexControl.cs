/*
 * Declares a control that initialises itself and reports its help context, whether it is empty,
 * whether empty is allowed, and whether it is valid.
 */
namespace Zenvedex.nTier.VOps.Client.UI.Controls.Tools
{
    public interface IZenvedexControl
    {
        void Initialise();

        int HelpContext { get; }
        bool IsEmpty { get; }
        bool EmptyAllowed { set; get; }
        bool Valid { get; }
    }
}
