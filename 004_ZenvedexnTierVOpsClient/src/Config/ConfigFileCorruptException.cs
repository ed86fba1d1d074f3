/*
 * An exception type that only passes its message on to the shared Zenvedex base exception.
 */
namespace Zenvedex.nTier.VOps.Client.Config
{
    public class ConfigFileCorruptException : Zenvedex.nTier.VOps.Client.Runtime.ZenvedexException
    {
        public ConfigFileCorruptException(string message) : base(message) { }
    }
}
