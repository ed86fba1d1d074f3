namespace Zenvedex.nTier.Framework.Shared.Messaging
{
    /// <summary>
    /// Handles a message event on the server, handler
    /// must return a response, return null for no reply
    /// </summary>
    public delegate IMessageResponse OnHandleMessageDelegate(MessageHeader header, MessageObjectBase messageObjectBase);


    /// <summary>
    /// Receives messages and passes each to OnHandleMessage for a response.
    /// </summary>
    public interface IMessengerServer
    {
        string Protocol { get; set; }

        string ServerID { get; set; }
        string MessengerName { get; set; }


        event OnHandleMessageDelegate OnHandleMessage;



        void Start();
        void Stop();
        /// <summary>
        /// Message object types must be registered before messages of that type can be read.
        /// </summary>
        void RegisterMessageObject<T>() where T : MessageObjectBase;
    }
}
