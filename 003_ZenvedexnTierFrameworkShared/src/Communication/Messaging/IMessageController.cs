/*
 * Subscribe and UnSubscribe register MessageObserver instances and return a bool; Notify accepts
 * message event arguments.
 */
namespace Zenvedex.nTier.Framework.Shared.Communication.Messaging
{
    public interface IMessageController
    {
        void Notify(MessageEventArgs messagsArgs);
        bool Subscribe(MessageObserver messageObserver);
        bool UnSubscribe(MessageObserver messageObserver);
    }
}
