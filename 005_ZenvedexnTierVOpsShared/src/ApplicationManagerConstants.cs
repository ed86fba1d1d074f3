/*
 * Gathers the fixed text shown by the application manager: its window title and the messages
 * reported when a launch fails. Members are compile-time constants, so callers get the literal
 * text when they build.
 */
using System;
namespace Zenvedex.nTier.VOps.Shared
{
    public static class ApplicationManagerConstants
    {
        public static class Application
        { 
            public const string ApplicationTitle = "Zenvedex Application Manager";
        }

        public static class ErrorMessages
        {
            /// <summary>
            /// Text for the case where the kind of application asked for is not one the launcher
            /// recognises.
            /// </summary>
            public const string UnknowApplication = "Application Could not be launched. Unknown Type.";
            public const string PoolManagerCouldNotBeLaunched = "Pool Manager could not be launched.";
            public const string ApplicationCouldNotBeLaunched = "Application could not be launched.";
            public const string SecurityManagerCouldNotBeLaunched = "Security Manager could not be launched.";
            /// <summary>
            /// Reported when no handler exists for the request. The text asks the user to contact
            /// support rather than retry.
            /// </summary>
            public const string NoHandlerDefined = "No handler defined. Contact Zenvedex Support.";
        }
    }
}
