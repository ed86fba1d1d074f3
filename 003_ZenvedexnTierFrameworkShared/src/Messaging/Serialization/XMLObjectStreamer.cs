/*
 * Converts message objects to XML text and back through XMLConvertor. Write strips the XML
 * declaration and the xsi/xsd namespace text from the serializer output and can wrap the result in
 * a data element. Read removes that wrapper before deserializing, so it accepts text either with
 * or without it.
 */
using System;
using Zenvedex.nTier.Framework.Shared;

namespace Zenvedex.nTier.Framework.Shared.Messaging.Serialization
{
    public class XMLObjectStreamer : IObjectStreamer
    {
        /// <summary>
        /// Replace matches these strings literally, so they are removed only when the convertor
        /// emits exactly this text, including its spacing and quoting.
        /// </summary>
        const string strHeader = "<?xml version=\"1.0\" encoding=\"us-ascii\"?>";
        const string strNamespace = "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"";
        const string strDataNodeStart = "<data PropFormat=\"attr\">";
        const string strDataNodeEnd = "</data>";
        
        public string Write(MessageObjectBase messageObjectBase, bool appendDataNode)
        {
            string strRetVal = XMLConvertor.Write(messageObjectBase);

            //Remove XML Header and XSD Namespace Declarations
            strRetVal = strRetVal.Replace(strHeader, string.Empty).Replace(strNamespace, string.Empty);

            if (appendDataNode)
            {
                // With the flag set, an output such as <Msg Id="1"/> becomes <data
                // PropFormat="attr"><Msg Id="1"/></data>.
                strRetVal = strDataNodeStart + strRetVal + strDataNodeEnd;
            }
            return strRetVal;
        }

        public MessageObjectBase Read(string stream, Type messagingObjectType)
        {
            MessageObjectBase messageObjectBase = (MessageObjectBase)Activator.CreateInstance(messagingObjectType);

            //Remove First Node From Stream
            stream = stream.Replace(strDataNodeStart, string.Empty).Replace(strDataNodeEnd, string.Empty);

            // The start and end tags were removed wherever they occurred in the text, so the
            // convertor sees only the inner element; the returned object is whatever
            // XMLConvertor.Read produced, cast to MessageObjectBase.
            messageObjectBase = (MessageObjectBase) XMLConvertor.Read(messagingObjectType, stream);

            return messageObjectBase;
        }
        
    }
}
