/*
 * Converts message objects to JSON text and back through JSONConvertor. Write hands the object
 * straight to the convertor and takes no notice of appendDataNode, while Read first builds an
 * empty instance of the requested type, which JSONConvertor then fills from the text.
 */
using System;
using Zenvedex.nTier.Framework.Shared;

namespace Zenvedex.nTier.Framework.Shared.Messaging.Serialization
{
	public class JSONObjectStreamer : IObjectStreamer
	{
		public string Write(MessageObjectBase messageObjectBase , bool appendDataNode )
		{
			string strRetVal = JSONConvertor.Write(messageObjectBase);
            return strRetVal;
		}

		public MessageObjectBase Read(string stream , Type messagingObjectType )
		{
			// messagingObjectType must have a parameterless constructor and derive from
			// MessageObjectBase, or this line throws.
			MessageObjectBase messageObjectBase = (MessageObjectBase) Activator.CreateInstance(messagingObjectType);

            messageObjectBase = JSONConvertor.Read(messageObjectBase, stream);
			return messageObjectBase;
		}
	}
}
