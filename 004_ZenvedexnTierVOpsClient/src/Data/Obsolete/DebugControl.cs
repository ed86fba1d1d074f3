/*
 * Holds two shared diagnostic switches that other code checks before showing runtime-only
 * debugging windows or field debug output.
 */
using System;
using System.Diagnostics;

namespace Zenvedex.nTier.VOps.Client.Data.Obsolete
{
    public static class DebugControl
    {
        #region DebugWindowSwitch

        public static BooleanSwitch DebugWindowsSwitch = new BooleanSwitch("DebugWindow", "Enables runtime-only debugging windows and/or tabs.", "false");

        #endregion

        #region DebugFieldsSwitch

        /// <summary>
        /// Like the window switch, this defaults to off through the "false" value until
        /// configuration enables it.
        /// </summary>
        public static BooleanSwitch DebugFieldsSwitch = new BooleanSwitch("DebugField", "Enables runtime-only field debug window losting field information.", "false");

        #endregion
    }
}
