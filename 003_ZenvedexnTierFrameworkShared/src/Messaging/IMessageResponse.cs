namespace Zenvedex.nTier.Framework.Shared.Messaging
{
    /// <summary>
    /// Defines a basic messaging response
    /// </summary>
    public interface IMessageResponse
    {

        int ErrorCode { get; set; }
        string ErrorMessage { get; set; }

        /// <summary>
        /// Serialises the response for the given message header.
        /// </summary>
        string Write(MessageHeader header);
        
    }
}
