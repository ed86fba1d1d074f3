using Zenvedex.Runtime;

namespace Zenvedex.Config
{
    /// <summary>
    /// Inherits the logger from ZenvedexException; it is logged only when Handle is called.
    /// </summary>
    public class ConfigFileCorruptException : ZenvedexException
    {
        public ConfigFileCorruptException(string message)
            : base(message)
        {
            
        }
    }

}
