/*
 * Fixed strings for driving the report engine: command-line style node keys and engine option
 * names, plus the output folder fragment.
 */
using Zenvedex.nTier.Framework.Shared;

namespace Zenvedex.nTier.VOps.Shared
{
    public static class ReportConstants
    {
        public static class QReportConstants
        { 
        
            public static class Nodekeys
            {
                /// <summary>
                /// Keys ending in "=" expect their value appended directly, e.g. nodekey_function +
                /// "X" gives "NODEKEY_FUNC=X".
                /// </summary>
                public const string nodekey_reportlist = "NODEKEY_REPORTLIST=";
                public const string nodekey_function = "NODEKEY_FUNC=";
                /// <summary>
                /// Has no "=", so it is passed as a bare flag with no value.
                /// </summary>
                public const string nodekey_runsilent = "NODEKEY_RUNSILENT";
                public const string nodekey_resultfile = "NODEKEY_RESULTFILE=";
            }

            public static class ReportEngine
            { 
                public const string UseWinAuthenticatedDirectLogon = "UseWinAuthenticatedDirectLogon";
                public const string ParentHandle = "ParentHandle";
                /// <summary>
                /// Begins and ends with a backslash, so it goes between a base folder and a file
                /// name by concatenation. Path.Combine would treat this leading backslash as rooted
                /// and drop the base.
                /// </summary>
                public const string OutputPath = "\\ZenvedexReport\\";
            }
        }

    }
}
