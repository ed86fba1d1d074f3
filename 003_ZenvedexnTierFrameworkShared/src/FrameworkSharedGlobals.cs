using Zenvedex.nTier.Framework.Shared.Configuration;

namespace Zenvedex.nTier.Framework.Shared
{
    /// <summary>
    /// Values that the host program sets at start-up and the shared framework reads.
    /// </summary>
    public static class FrameworkSharedGlobals
    {
        /// <summary>
        /// Folders of the server (system-wide) and user configuration files.
        /// </summary>
        public static class Paths
        {
            private static string serverConfigFilePath;
            private static string userConfigFilePath;

            /// <summary>
            /// Reading it before it is set throws ConfigurationException.
            /// </summary>
            public static string ServerConfigFilePath
            {
                get { return CheckSet(serverConfigFilePath, ConfigurationConstants.ConfigType.Server); }
                set { serverConfigFilePath = value; }
            }

            public static string UserConfigFilePath
            {
                get { return CheckSet(userConfigFilePath, ConfigurationConstants.ConfigType.User); }
                set { userConfigFilePath = value; }
            }

            private static string CheckSet(string path, ConfigurationConstants.ConfigType type)
            {
                if (string.IsNullOrEmpty(path))
                {
                    throw new ConfigurationException(FrameworkSharedConstants.ErrorMessages.Configuration.CreateConfigFilePathNotSetMessage(type));
                }
                return path;
            }
        }
    }
}
