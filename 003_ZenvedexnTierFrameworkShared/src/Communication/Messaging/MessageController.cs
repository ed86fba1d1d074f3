/*
 * Observer registry that forwards each MessageEventArgs to every subscribed MessageObserver
 * through Update, in the order they subscribed. The list is created on the first Subscribe, so
 * Notify on a controller with no subscriptions does nothing.
 */
namespace Zenvedex.nTier.Framework.Shared.Communication.Messaging
{
    using System;
    using System.Collections.Generic;

    public class MessageController:IMessageController
    {
        /// <summary>
        /// Public and null until the first Subscribe; Notify and UnSubscribe both treat null as
        /// empty.
        /// </summary>
        public IList<MessageObserver> messageObserverList;

        #region IMessageController Members

        public void Notify(MessageEventArgs messagsArgs)
        {
            if (this.messageObserverList != null)
            {
                for (int i = 0; i < this.messageObserverList.Count; i++)
                {
                    MessageObserver messageObserver = this.messageObserverList[i];
                    messageObserver.Update(messagsArgs);
                }
            }
        }

        public bool Subscribe(MessageObserver messageObserver)
        {
            if (this.messageObserverList == null)
            {
                this.messageObserverList = new List<MessageObserver>();
            }

            // Contains compares with Equals, so subscribing the same observer twice returns false
            // and leaves a single entry.
            if (!this.messageObserverList.Contains(messageObserver))
            {
                this.messageObserverList.Add(messageObserver);
            }
            else
            {
                return false;
            }
            return true;
        }

        public bool UnSubscribe(MessageObserver messageObserver)
        {
            if (this.messageObserverList != null && this.messageObserverList.Count > 0)
            {
                if (this.messageObserverList.Contains(messageObserver))
                {
                    this.messageObserverList.Remove(messageObserver);
                }
            }
            // Returns true whether or not the observer was subscribed.
            return true;
        }

        #endregion IMessageController Members
    }
}
