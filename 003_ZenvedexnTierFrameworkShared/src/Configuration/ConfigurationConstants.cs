using System.ComponentModel;

namespace Zenvedex.nTier.Framework.Shared.Configuration
{
    /// <summary>
    /// Names of the configuration kinds and of the root elements of their XML files.
    /// </summary>
    public static class ConfigurationConstants
    {
        /// <summary>
        /// The kind of configuration; the member name goes into the default file name
        /// ("Zenvedex" + type + ".config.xml").
        /// </summary>
        public enum ConfigType
        {
            [Description("Server")]
            Server,
            [Description("User")]
            User,
            [Description("Client")]
            Client,
            [Description("XML")]
            XML,
            [Description("XML User")]
            XMLUSER
        }

        public static class XMLConfigurationConstants
        {
            /// <summary>
            /// The root element of a configuration file of the given type, such as "ServerConfiguration";
            /// XML shares the server file's root and XMLUSER the user file's, as the factory serves them
            /// from those files.
            /// </summary>
            public static string CreateXMLRootNode(ConfigType configType)
            {
                if (configType == ConfigType.XML)
                {
                    configType = ConfigType.Server;
                }
                else if (configType == ConfigType.XMLUSER)
                {
                    configType = ConfigType.User;
                }
                return configType + "Configuration";
            }
        }
    }
}
