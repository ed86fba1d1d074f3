/*
 * Reports whether the code is running inside the Visual Studio designer. The check is made on
 * first access and the answer is cached in a static nullable field.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace Zenvedex.nTier.VOps.Client.UI.Tools
{
    public static class DesignTime
    {
        #region Attributes
        private static bool? designTime;
        #endregion

        #region Methods
        public static bool IsDesignTime
        {
            get
            {
                if (!designTime.HasValue)
                {
                    // The check is true if LicenseManager reports design time or if the current
                    // process name contains "devenv", ignoring case.
                    designTime = LicenseManager.UsageMode == LicenseUsageMode.Designtime || Process.GetCurrentProcess().ProcessName.ToLower().Contains("devenv");
                }
                return designTime.Value;
            }
        }
        #endregion
    }
}
