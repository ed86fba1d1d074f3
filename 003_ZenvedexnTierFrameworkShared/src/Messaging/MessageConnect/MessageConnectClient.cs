/*
 * Offers the IMessengerClient operations of connecting, disconnecting and sending a
 * MessageObjectBase, but every one of the three members throws NotImplementedException as soon as
 * it is called.
 */
using System;
using Zenvedex.nTier.Framework.Shared.Messaging.Serialization;


namespace Zenvedex.nTier.Framework.Shared.Messaging.MessageConnect
{
    public class MessageConnectClient : IMessengerClient
    {
        #region IMessengerClient Members

        public void SendMessage(MessageObjectBase messageObjectBase)
        {
            throw new NotImplementedException();
        }

        public void Connect()
        {
            throw new NotImplementedException();
        }

        public void Disconnect()
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
