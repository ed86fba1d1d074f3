namespace Zenvedex.nTier.Framework.Shared.Configuration
{
    /// <summary>
    /// <see langword="class"/> implementing a configuration exception.
    /// </summary>
    public class ConfigurationException : ExceptionBase
    {
        /// <summary>
        /// The message is passed unchanged to ExceptionBase.
        /// </summary>
        public ConfigurationException(string msg) : base(msg)
        {
        }
    }
}
