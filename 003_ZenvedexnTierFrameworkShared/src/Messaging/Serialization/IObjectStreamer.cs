/*
 * Write renders a MessageObjectBase as a string; Read takes that string plus a target Type.
 */
using System;

namespace Zenvedex.nTier.Framework.Shared.Messaging.Serialization
{
    public interface IObjectStreamer
    {
        string Write(MessageObjectBase messageObjectBase, bool appendDataNode);

        MessageObjectBase Read(string stream, Type messagingObjectType);
    }
}
