/*
 * Abstract base that, when constructed, builds an XML configuration for the given application name
 * through ConfigurationFactory. Subclasses reach it only through the read-only protected
 * configuration property.
 */
using System;

namespace Zenvedex.nTier.Framework.Client.Configuration
{
    [Obsolete("This class has been obsoleted now, Please use UserConfigurationBase")]
    public abstract class ClientConfigurationBase
    {
        private Zenvedex.nTier.Framework.Shared.Configuration.IConfiguration xmlConfiguration;

        protected Zenvedex.nTier.Framework.Shared.Configuration.IConfiguration configuration
        {
            get { return xmlConfiguration; }
        }

        public ClientConfigurationBase(string appName)
        {

            xmlConfiguration = Zenvedex.nTier.Framework.Shared.Configuration.ConfigurationFactory.CreateConfiguration(Zenvedex.nTier.Framework.Shared.Configuration.ConfigurationConstants.ConfigType.XML, appName);
        }
    }
}
