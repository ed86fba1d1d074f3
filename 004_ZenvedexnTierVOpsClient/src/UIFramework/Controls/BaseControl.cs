using Zenvedex.nTier.VOps.Client.UIFramework.Common;

namespace Zenvedex.nTier.VOps.Client.UIFramework.Controls
{
    /// <summary>
    /// The base of the VOps screens' parts: mandatory field labels take GlobalSettings.MandatoryFieldColor.
    /// </summary>
    public class BaseControl : Zenvedex.nTier.Framework.Client.Controls.BaseControl
    {
        public BaseControl()
        {
            MandatoryFieldColor = GlobalSettings.MandatoryFieldColor;
        }
    }
}
