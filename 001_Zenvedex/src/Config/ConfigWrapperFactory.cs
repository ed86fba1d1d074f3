/*
 * Hands callers the shared VOps client ConfigWrapper instance as an IConfigWrapper.
 */
namespace Zenvedex.Config
{
    public static class ConfigWrapperFactory
    {
        public static IConfigWrapper CreateConfigWrapper()
        {
            return Zenvedex.nTier.VOps.Client.Config.ConfigWrapper.Instance;
        }
    }
}
