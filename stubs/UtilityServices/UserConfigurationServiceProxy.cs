// Stand-in for the UtilityServices module's user configuration service proxy, written from this
// project's callers; not that module's code. The service keeps each user's settings on a server that
// cannot be had here: this stand-in keeps them in memory, per session, module and setting, and answers
// from what was set.
using System.Collections.Generic;
using Zenvedex.nTier.UtilityServices.DTO.Configuration;
using Zenvedex.nTier.VOps.Shared;

namespace Zenvedex.nTier.UtilityServices.DTO.Configuration
{
    /// <summary>One stored user setting.</summary>
    public class UserConfigurationDTO
    {
        public string Setting { get; set; }
    }
}

namespace Zenvedex.nTier.UtilityServices.Client
{
    public class UserConfigurationServiceProxy
    {
        private static readonly UserConfigurationServiceProxy instance = new UserConfigurationServiceProxy();
        private readonly Dictionary<string, string> settings = new Dictionary<string, string>();

        public static UserConfigurationServiceProxy Instance
        {
            get { return instance; }
        }

        /// <summary>The stored setting, or null when none was set.</summary>
        public UserConfigurationDTO GetUserConfigurationSetting(string sessionId, ConfigSettingEnums.ConfigModule module, ConfigSettingEnums.SSLUserConfigSetting setting)
        {
            string value;
            lock (settings)
            {
                return settings.TryGetValue(Key(sessionId, module, setting), out value) ? new UserConfigurationDTO { Setting = value } : null;
            }
        }

        public void SetUserConfigurationSetting(string sessionId, ConfigSettingEnums.ConfigModule module, ConfigSettingEnums.SSLUserConfigSetting setting, string value)
        {
            lock (settings)
            {
                settings[Key(sessionId, module, setting)] = value;
            }
        }

        private static string Key(string sessionId, ConfigSettingEnums.ConfigModule module, ConfigSettingEnums.SSLUserConfigSetting setting)
        {
            return sessionId + "/" + (int)module + "/" + (int)setting;
        }
    }
}
