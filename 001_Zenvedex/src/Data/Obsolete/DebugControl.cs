/*
 * Holds two process-wide BooleanSwitch flags, off unless configuration turns them on, that gate
 * runtime-only debug windows and field debugging.
 */
namespace Zenvedex.Data.Obsolete
{
    using System;
    using System.Diagnostics;
    using Zenvedex.Runtime;

    public static class DebugControl
    {
        public static BooleanSwitch DebugWindowsSwitch = new BooleanSwitch("DebugWindow",
            "Enables runtime-only debugging windows and/or tabs.", "false");
        public static BooleanSwitch DebugFieldsSwitch = new BooleanSwitch("DebugField",
            "Enables runtime-only field debug window losting field information.", "false");
    }
}
