using System;

namespace Zenvedex.nTier.Framework.Shared.Communication.Messaging
{
    /// <summary>
    /// Carries any object as the message payload.
    /// </summary>
    public class MessageEventArgs : EventArgs
    {
        #region Class Properties

        /// <summary>
        /// The update message sent from the subject to the observer
        /// </summary>
        public Object Message { get; set; }
        #endregion //Class Properties
    }
}
