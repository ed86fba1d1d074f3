/*
 * Observer contract with a single Update method that receives message event arguments.
 */
namespace Zenvedex.nTier.Framework.Shared.Communication.Messaging
{
    public interface IMessageObserver
    {
        void Update(MessageEventArgs messageEventArgs);
    }
}
