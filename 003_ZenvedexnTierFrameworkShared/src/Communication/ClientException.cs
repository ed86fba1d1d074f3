namespace Zenvedex.nTier.Framework.Shared.Communication
{
    /// <summary>
    /// Base of the exceptions thrown from a service at client side.
    /// </summary>
    public class ClientException : ExceptionBase
    {
        public ClientException(string msg) : base(msg) { }
    }
}
