using System.Linq;

namespace Zenvedex.nTier.Framework.Shared.Messaging
{
    /// <summary>
    /// Defines a behavior for a Messenger client,
    /// a client sends messagesand optionally handled responses
    /// from the server
    /// </summary>
    public interface IMessengerClient
    {
        /// <summary>
        /// Sends a message object to the server; Connect must have been called first.
        /// </summary>
        void SendMessage(MessageObjectBase messageObjectBase);






        void Connect();
        void Disconnect();
        
        
        
        
        
       
    
    }
}
