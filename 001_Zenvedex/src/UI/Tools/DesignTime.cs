/*
 * Reports whether code runs inside a designer, true if LicenseManager is in design mode or the
 * process name contains devenv.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Zenvedex.UI.Tools
{
    public static class DesignTime
    {
        private static bool? designTime = null;
        
        public static bool IsDesignTime
        {
            get
            {
                // Worked out on the first read and reused after that for the whole process.
                if (!designTime.HasValue)
                    designTime = LicenseManager.UsageMode == LicenseUsageMode.Designtime || (Process.GetCurrentProcess().ProcessName.ToLower().Contains("devenv"));

                return designTime.Value;
            }
        }
    }
}
