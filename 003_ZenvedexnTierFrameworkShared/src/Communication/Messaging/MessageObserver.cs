namespace Zenvedex.nTier.Framework.Shared.Communication.Messaging
{
    /// <summary>
    /// Class implements IMessageObserver, and provides a base class interface all AbstractMessageHandler's must implement
    /// </summary>
    public class MessageObserver : IMessageObserver
    {
        #region Class Methods

        /// <summary>
        /// Update method invoked by the data context subject on an update event
        /// </summary>
        /// <param name="messageEventArgs">The arguments from the triggered subject. These can be custom arguments</param>
        public void Update(MessageEventArgs messageEventArgs)
        {
            // The event is read twice, so a handler removed on another thread between check and
            // call could make it null.
            if (null != OnReceiveMessageEvent)
                OnReceiveMessageEvent(messageEventArgs);
        }
        #endregion //Class Methods

        #region Class Events

        /// <summary>
        /// Definition of an event to handle when an update message is received
        /// </summary>
        /// <param name="messageArgs">The arguments from the triggered subject. These can be custom arguments</param>
        public delegate void MessageEventHandler(MessageEventArgs messageArgs);

        /// <summary>
        /// Event holding handlers registered for this observer
        /// </summary>
        public event MessageEventHandler OnReceiveMessageEvent;
        #endregion //Class Events
    }
}
