/*
 * Serves one shared object whose properties read per-user settings through UserDbConfiguration,
 * each with a default value, a setting name from SSLUserConfigSetting and a module scope from
 * ConfigModule. The base constructor is given SessionID and "BunkerDialog". No getter caches its
 * result, so each read queries the settings again.
 */
using Zenvedex.nTier.VOps.Shared;

namespace Zenvedex.nTier.VOps.Client.Configuration
{
    /// <summary>
    /// Configuration class for VMS.
    /// </summary>
    public class VoyageManagementUserConfiguration : VOpsUserConfigurationBase
    {
        /// <summary>
        /// Singleton instance.
        /// </summary>
        private static readonly VoyageManagementUserConfiguration instance = new VoyageManagementUserConfiguration();

        /// <summary>
        /// Private class constructor.
        /// </summary>
        private VoyageManagementUserConfiguration()
            : base(SessionID, "BunkerDialog")
        {
        }

        /// <summary>
        /// Gets singleton instance.
        /// </summary>
        public static VoyageManagementUserConfiguration Instance
        {
            get
            {
                // The static field initializer builds this object once, so every caller shares it
                // and the private constructor runs only once.
                return instance;
            }
        }

        public bool PostToBPAEnabled
        {
            get
            {
                // Scoped to the VoyageManagement module, with false passed as the default.
                return UserDbConfiguration.GetBoolean(false, ConfigSettingEnums.SSLUserConfigSetting.PostToBPAEnabled.ToString(), new[] { ConfigSettingEnums.ConfigModule.VoyageManagement.ToString() });
            }
        }

        public bool ConfirmedMasterEnabled
        {
            get
            {
                // Scoped to VesselOperation rather than VoyageManagement, so it is read under a
                // different module key than PostToBPAEnabled.
                return UserDbConfiguration.GetBoolean(false, ConfigSettingEnums.SSLUserConfigSetting.BunkerSoundingConfirmedMasterEnabled.ToString(), new[] { ConfigSettingEnums.ConfigModule.VesselOperation.ToString() });
            }
        }

        public bool CascadePaidFlagEnabled
        {
            get
            {
                // Like the other cascade flag, this reads under VesselOperation with a false
                // default.
                return UserDbConfiguration.GetBoolean(false, ConfigSettingEnums.SSLUserConfigSetting.CascadePaidFlagEnabled.ToString(), new[] { ConfigSettingEnums.ConfigModule.VesselOperation.ToString() });
            }
        }

        public bool CascadePaymentApprovedEnabled
        {
            get
            {
                return UserDbConfiguration.GetBoolean(false, ConfigSettingEnums.SSLUserConfigSetting.CascadePaymentApprovedEnabled.ToString(), new[] { ConfigSettingEnums.ConfigModule.VesselOperation.ToString() });
            }
        }

        public string DefaultBunkerBroker
        {
            get
            {
                // Falls back to string.Empty, so callers should check for an empty result rather
                // than null.
                return UserDbConfiguration.GetString(string.Empty, ConfigSettingEnums.SSLUserConfigSetting.BunkerBroker.ToString(), new[] { ConfigSettingEnums.ConfigModule.VoyageManagement.ToString() });
            }
        }

    }
}
