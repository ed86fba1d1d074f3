namespace Zenvedex.nTier.VOps.Client.Config
{
    /// <summary>
    /// Factory to create ConfigWrapper objects
    /// </summary>
    public static class ConfigWrapperFactory
    {
        /// <summary>
        /// Create an object implementing the IConfigWrapper interface.
        /// </summary>
        /// <returns>An object implementing the IConfigWrapper interface</returns>
        public static IConfigWrapper CreateConfigWrapper()
        {
            // Always returns the same shared instance rather than creating a new wrapper on each
            // call.
            return ConfigWrapper.Instance;
        }
    }
}
