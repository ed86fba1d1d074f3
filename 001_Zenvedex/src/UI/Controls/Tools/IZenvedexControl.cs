/*
 * Common control contract: help context, emptiness and whether it is allowed, initialisation and
 * validity.
 */
namespace Zenvedex.UI.Controls.Tools
{
    public interface IZenvedexControl
    {
        int HelpContext {get;}
        bool IsEmpty {get;}
        bool EmptyAllowed {get; set;}

        void Initialise();

        bool Valid {get;}
    }
}
