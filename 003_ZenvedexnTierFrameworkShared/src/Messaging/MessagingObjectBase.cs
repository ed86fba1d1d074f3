#region Using Directives

using System;
using System.Xml.Serialization;
using System.Threading;

using log4net;

using Zenvedex.nTier.Framework.Shared.Messaging.Serialization;
using Zenvedex.nTier.Framework.Shared.Utilities;

#endregion Using Directives

namespace Zenvedex.nTier.Framework.Shared.Messaging
{
    /// <summary>
    /// Base class for all messaging objects. Handles the messaging headers, message level properties, and access to serializers
    /// </summary>
    [Serializable]
    [XmlRoot("TMessageObjectBase")]
    public class MessageObjectBase
    {
        /// <summary>
        /// Class data member for storing the thread the message is running on
        /// </summary>
        private Int32 threadID = -1;

        /// <summary>
        /// Gets the thread the message is running on, or if not set stores and returns the current thread running the message
        /// </summary>
        public Int32 ThreadID
        {
            // -1 means unset; the first read fixes the ID to whichever thread reads it, not
            // necessarily the one that created the message.
            get
            {
                // Not synchronized, so two threads reading first at once can each store their own
                // ID.
                if (threadID == -1)
                    threadID = Thread.CurrentThread.ManagedThreadId;
                return threadID;
            }
        }

        /// <summary>
        /// Method to set the thread the message is running on based on the current thread
        /// </summary>
        public void SetThreadID()
        {
            // Overwrites any earlier thread with the current one.
            threadID = Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        /// Class data member for setting/checking if the message is handled
        /// </summary>
        private Boolean handled;

        /// <summary>
        /// Gets/Sets whether a message is handled
        /// </summary>
        public Boolean Handled
        {
            get
            {
                return handled;
            }
            set
            {
                handled = value;
            }
        }

        /// <summary>
        /// JSON message level property. Defines how properties are named. att = @ symbol prependend to property name
        /// </summary>
        private String propFormat = "attr";
        
        /// <summary>
        /// Serialized as an XML attribute, not an element.
        /// </summary>
        [XmlAttribute]
        public virtual String PropFormat
        {
            get
            {
                return propFormat;
            }
            set
            {
                propFormat = value;
            }
        }

        /// <summary>
        /// Writes the entire object into the serial string. Used by the WCF MessageFormatters.
        /// </summary>
        /// <param name="header">The header describing information about the message to write</param>
        /// <returns>The serial string of this object</returns>
        public virtual String Write(MessageHeader header)
        {
            // The protocol comes from the header, so the header must not be null.
            IObjectStreamer serializer = ObjectStreamerFactory.CreateInstance(header.Prototocol);
            return serializer.Write(this, true);
        }

        /// <summary>
        /// Reads the entire object from the provided stream. Used by the WCF MessageFormatters
        /// </summary>
        /// <param name="protocol">The type of streaming protocol to use</param>
        /// <param name="stream">The serial string to read</param>
        /// <param name="messagingObjectType">The type of the messaging object</param>
        /// <returns>The instantiated messaging object populated from the string</returns>
        public virtual MessageObjectBase Read(MessagingConstants.Enums.Protocol protocol, String stream, Type messagingObjectType)
        {
            // The result is a new object of messagingObjectType; this instance is not filled in.
            IObjectStreamer serializer = ObjectStreamerFactory.CreateInstance(protocol);
            return serializer.Read(stream, messagingObjectType);
        }
    }

    /// <summary>
    /// WCF MessageFormatter Message Headers
    /// </summary>
    public class MessageHeader
    {
        /// <summary>
        /// Carries an action code and the protocol used to pick the serializer.
        /// </summary>
        public Int32               Action    { get; set; }
        public MessagingConstants.Enums.Protocol Prototocol        { get; set; }        
    }

    /// <summary>
    /// Constants for the messaging package
    /// </summary>
    public class MessagingConstants
    {
        /// <summary>
        /// Enums for the messaging package
        /// </summary>
        public static class Enums
        {
            /// <summary>
            /// Currently supported protocols
            /// </summary>
            public enum Protocol
            {
                /// <summary>
                /// Values are implicit, XML 0 and JSON 1.
                /// </summary>
                XML,
                JSON
            }
        }
    }
}
