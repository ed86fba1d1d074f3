namespace Zenvedex.nTier.VOps.Client.UIFramework.Dialogs
{
    /// <summary>
    /// The window of the VOps screens.
    /// </summary>
    public class BaseForm : Zenvedex.nTier.Framework.Client.Dialogs.BaseForm
    {
    }
}
