/*
 * Stores per-user settings through UserConfigurationServiceProxy, keyed by a session id.
 * UserDbConfiguration maps each IConfiguration name and sub-category path onto a module enum and a
 * setting enum, converts typed values to and from strings, and throws ConfigurationException for
 * every list operation. VOpsUserConfigurationBase builds one UserDbConfiguration per instance from
 * the session id it receives, and also records that id in a static property that all instances
 * share. When the session id is null or empty, reads return the caller's default and writes do
 * nothing.
 */
using System;
using Zenvedex.nTier.Framework.Client.Configuration;
using Zenvedex.nTier.Framework.Shared.Configuration;
using Zenvedex.nTier.UtilityServices.Client;
using Zenvedex.nTier.UtilityServices.DTO.Configuration;
using Zenvedex.nTier.VOps.Shared;
using Zenvedex.nTier.VOps.Shared.Configuration;

namespace Zenvedex.nTier.VOps.Client.Configuration
{

    /// <summary>
    /// IConfiguration implementation that saves guids in the database
    /// </summary>
    public class UserDbConfiguration : Zenvedex.nTier.Framework.Shared.Configuration.IConfiguration
    {
        /// <summary>
        /// Stays null when no session id is given; reads then give the caller's default, and writes
        /// do nothing.
        /// </summary>
        private UserConfigurationServiceProxy userConfigurationServiceProxy;
        /// <summary>
        /// Only a non-empty session id connects the instance to the shared proxy instance.
        /// Otherwise sessionID stays null, and it is read only on paths that first check the proxy.
        /// </summary>
        public UserDbConfiguration(string sessionId)
        {
            if (!String.IsNullOrEmpty(sessionId))
            {
                userConfigurationServiceProxy = UserConfigurationServiceProxy.Instance;
                sessionID = sessionId;
            }
        }

        private string sessionID;


        /// <summary>
        /// subCategories[0] must be the name of a ConfigModule member. The text that
        /// BuildDescription produces from valueName and the full sub-category array must be the
        /// name of an SSLUserConfigSetting member. If either name does not match, Enum.Parse throws
        /// ArgumentException; an empty array throws IndexOutOfRangeException. A null DTO from the
        /// service is reported as null, the same as a setting that is not stored.
        /// </summary>
        private string GetConfigSetting(string valueName, string[] subCategories)
        {
            if (userConfigurationServiceProxy == null)
            {
                // No stored setting, so Get* callers fall back to their defaults.
                return null;
            }

            UserConfigurationDTO userConfiguration = userConfigurationServiceProxy.GetUserConfigurationSetting(
                sessionID
                , (ConfigSettingEnums.ConfigModule)Enum.Parse(typeof(ConfigSettingEnums.ConfigModule), subCategories[0])
                , (ConfigSettingEnums.SSLUserConfigSetting)Enum.Parse(typeof(ConfigSettingEnums.SSLUserConfigSetting), DbConfigurationHelper.BuildDescription(valueName, subCategories))
            );
            return userConfiguration == null ? null : userConfiguration.Setting;
        }

        private void SetConfigSetting(string valueName, string value, params string[] subCategories)
        {
            // Uses the same enum mapping as GetConfigSetting. With no proxy, the null-conditional
            // call skips the whole invocation, so neither the enum parsing nor the value is
            // evaluated and bad names raise no error.
            userConfigurationServiceProxy?.SetUserConfigurationSetting(sessionID, (ConfigSettingEnums.ConfigModule)Enum.Parse(typeof(ConfigSettingEnums.ConfigModule), subCategories[0])
                , (ConfigSettingEnums.SSLUserConfigSetting)Enum.Parse(typeof(ConfigSettingEnums.SSLUserConfigSetting), DbConfigurationHelper.BuildDescription(valueName, subCategories))
                , value);
        }

        #region Implementation of IConfiguration

        public void SetString(string valueName, string value, params string[] subCategories)
        {
            SetConfigSetting(valueName, value, subCategories);
        }

        public string GetString(string defaultValue, string valueName, params string[] subCategories)
        {
            string ret = GetConfigSetting(valueName, subCategories);
            // An empty stored string is returned as is; only null falls back to defaultValue.
            return ret == null ? defaultValue : ret;
        }

        public void SetInt(string valueName, int value, params string[] subCategories)
        {
            SetConfigSetting(valueName, value.ToString(), subCategories);
        }

        public int GetInt(int defaultValue, string valueName, params string[] subCategories)
        {
            string ret = GetConfigSetting(valueName, subCategories);
            int intret;
            // A stored value that does not parse, such as "12a", gives defaultValue rather than an
            // exception.
            return ret != null && int.TryParse(ret, out intret) ? intret : defaultValue;
        }

        public void SetDouble(string valueName, double value, params string[] subCategories)
        {
            // double.ToString and double.TryParse both use the current culture, so the round trip
            // depends on the culture staying the same between write and read.
            SetConfigSetting(valueName, value.ToString(), subCategories);
        }

        public double GetDouble(double defaultValue, string valueName, params string[] subCategories)
        {
            string ret = GetConfigSetting(valueName, subCategories);
            double doubleret;
            return ret != null && double.TryParse(ret, out doubleret) ? doubleret : defaultValue;
        }

        /// <summary>
        /// Booleans are kept as "Y" or "N", not as the "True"/"False" text that bool.ToString
        /// produces.
        /// </summary>
        public void SetBoolean(string valueName, bool value, params string[] subCategories)
        {
            string dbValue = "N";
            if (value)
            {
                dbValue = "Y";
            }
            SetConfigSetting(valueName, dbValue, subCategories);
        }

        public bool GetBoolean(bool defaultValue, string valueName, params string[] subCategories)
        {
            string ret = GetConfigSetting(valueName, subCategories);
            // Matching against "y" is case-insensitive, so "Y" or "y" gives true. Any other stored
            // text, including "N", "true" or an empty string, gives false. Only a missing setting
            // gives defaultValue.
            if (ret != null)
            {
                if (ret.ToLower() == "y")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return defaultValue;
            }
        }

        public void SetDateTime(string valueName, DateTime value, params string[] subCategories)
        {
            // Stores the current culture's general date and long time text, which has no
            // fractional seconds, so reading it back through GetDateTime drops milliseconds.
            SetConfigSetting(valueName, value.ToString(), subCategories);
        }

        public DateTime GetDateTime(DateTime defaultValue, string valueName, params string[] subCategories)
        {
            string ret = GetConfigSetting(valueName, subCategories);
            DateTime datetimeret;
            return ret != null && DateTime.TryParse(ret, out datetimeret) ? datetimeret : defaultValue;
        }

        /// <summary>
        /// List access is unsupported throughout: GetListCount, DeleteListItem and every list
        /// getter throw ConfigurationException.
        /// </summary>
        public int GetListCount(string pathToList)
        {
            throw new ConfigurationException("This feature is not supported by the database configuration");
        }

        public void DeleteListItem(string pathToList, int index)
        {
            throw new ConfigurationException("This feature is not supported by the database configuration");
        }

        public string GetStringInList(string defaultValue, string pathToList, int index, string pathToListChildItem, string valueName)
        {
            throw new ConfigurationException("This feature is not supported by the database configuration");
        }

        public void SetStringInList(string pathToList, int index, string pathToListChildItem, string valueName, string value)
        {
            throw new ConfigurationException("This feature is not supported by the database configuration");
        }

        public int GetIntInList(int defaultValue, string pathToList, int index, string pathToListChildItem, string valueName)
        {
            throw new ConfigurationException("This feature is not supported by the database configuration");
        }

        public void SetIntInList(string pathToList, int index, string pathToListChildItem, string valueName, int value)
        {
            // Forwards to SetStringInList, so it throws the same ConfigurationException. The
            // double, boolean and DateTime list setters behave the same way.
            SetStringInList(pathToList, index, pathToListChildItem, valueName, value.ToString());
        }

        public double GetDoubleInList(double defaultValue, string pathToList, int index, string pathToListChildItem, string valueName)
        {
            throw new ConfigurationException("This feature is not supported by the database configuration");
        }

        public void SetDoubleInList(string pathToList, int index, string pathToListChildItem, string valueName, double value)
        {
            SetStringInList(pathToList, index, pathToListChildItem, valueName, value.ToString());
        }

        public bool GetBooleanInList(bool defaultValue, string pathToList, int index, string pathToListChildItem, string valueName)
        {
            throw new ConfigurationException("This feature is not supported by the database configuration");
        }

        public void SetBooleanInList(string pathToList, int index, string pathToListChildItem, string valueName, bool value)
        {
            SetStringInList(pathToList, index, pathToListChildItem, valueName, value.ToString());
        }

        public DateTime GetDateTimeInList(DateTime defaultValue, string pathToList, int index, string pathToListChildItem, string valueName)
        {
            throw new ConfigurationException("This feature is not supported by the database configuration");
        }

        public void SetDateTimeInList(string pathToList, int index, string pathToListChildItem, string valueName, DateTime value)
        {
            SetStringInList(pathToList, index, pathToListChildItem, valueName, value.ToString());
        }

        public int GetIndexInList(string pathToList, string pathToListChildItem, string valueName, string value)
        {
            throw new ConfigurationException("This feature is not supported by the database configuration");
        }
        #endregion
    }


    /// <summary>
    /// Ties the base user configuration to a session: each instance owns a UserDbConfiguration
    /// built for the session id given at construction.
    /// </summary>
    public class VOpsUserConfigurationBase : UserConfigurationBase
    {
        /// <summary>
        /// Static, so each construction overwrites it, and all instances see the id of the most
        /// recently constructed one.
        /// </summary>
        public static string SessionID { get; set; }

        public UserDbConfiguration UserDbConfiguration
        {
            get
            {
             return dbConfiguration;
            }
        }

protected VOpsUserConfigurationBase(string sessionId, string appName)
: base(appName)
{
 SessionID = sessionId;
 // Built from the same id just assigned to SessionID, so an empty id yields a configuration whose
 // reads return defaults.
 dbConfiguration = new UserDbConfiguration(sessionId);

}

private UserDbConfiguration dbConfiguration;

    }


}
