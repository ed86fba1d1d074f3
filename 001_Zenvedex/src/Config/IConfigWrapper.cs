namespace Zenvedex.Config
{
    /// <summary>
    /// Interface for configuration access
    /// </summary>
    public interface IConfigWrapper
    {
        /// <summary>
        /// Get a configuration setting from the registry
        /// </summary>
        string GetSystemSetting(string sAppName, string valueName, params string[] subCategories);

        /// <summary>
        /// Store a configuration setting in the registry
        /// </summary>
        void SetSystemSetting(string sAppName, string valueName, string value, params string[] subCategories);

        /// <summary>
        /// Get a configuration setting from the registry
        /// </summary>
        string GetUserSetting(string sAppName, string username, string valueName, params string[] subCategories);

        /// <summary>
        /// Store a configuration setting in the registry
        /// </summary>
        void SetUserSetting(string sAppName, string username, string valueName, string value, params string[] subCategories);

        /// <summary>
        /// Get a configuration setting from the registry
        /// </summary>
        string GetGlobalSetting(string sAppName, string valueName, params string[] subCategories);

        /// <summary>
        /// Store a configuration setting in the registry
        /// </summary>
        void SetGlobalSetting(string appName, string valueName, string value, params string[] subCategories);

        /// <summary>
        /// Get a registry setting
        /// </summary>
		/// <param name="key">registry key</param>
        /// <param name="valuename">value name</param>
        object ReadRegistryConfigSetting(string key, string valuename);
    }
}
