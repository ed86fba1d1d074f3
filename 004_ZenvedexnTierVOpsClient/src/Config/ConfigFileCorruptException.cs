namespace Zenvedex.nTier.VOps.Client.Config
{
    /// <summary>
    /// The message argument is dropped; it is not passed to the base class.
    /// </summary>
    public class ConfigFileCorruptException : Zenvedex.nTier.VOps.Client.Runtime.ZenvedexException
    {
        public ConfigFileCorruptException(string message) { }
    }
}
