namespace Zenvedex.nTier.Framework.Shared.Communication
{
    /// <summary>
    /// This class defines a specialized exception thrown from a service at client side.
    /// </summary>
    public class ClientValidationException : ClientException
    {
        /// <summary>
        /// Stored as passed, and may be null.
        /// </summary>
        public System.Collections.Generic.IList<string> Errors { get; private set; }
        public ClientValidationException(string msg, System.Collections.Generic.IList<string> errors): base(msg)
        {
            this.Errors = errors;
        } 
    }
    
}
