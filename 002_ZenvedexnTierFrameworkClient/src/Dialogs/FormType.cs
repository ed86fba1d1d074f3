/*
 * Lists how a control's own window opens; only modeless exists.
 */
namespace Zenvedex.nTier.Framework.Client.Dialogs
{
    public enum FormType
    {
        Modeless
    }
}
