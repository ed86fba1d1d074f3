using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Zenvedex.nTier.Framework.Shared.Messaging.Serialization
{
    /// <summary>
    /// Container class for converting to or from XML.
    /// </summary>
    public static class XMLConvertor
    {
        /// <summary>
        /// Converts a message object to XML of its runtime type, with an us-ascii declaration and
        /// without the xsi/xsd namespace declarations, which XMLObjectStreamer drops anyway.
        /// </summary>
        public static string Write(MessageObjectBase obj)
        {
            XmlSerializer serializer = new XmlSerializer(obj.GetType());
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            using (MemoryStream ms = new MemoryStream())
            {
                using (XmlTextWriter writer = new XmlTextWriter(ms, Encoding.ASCII))
                {
                    serializer.Serialize(writer, obj, namespaces);
                }
                return Encoding.ASCII.GetString(ms.ToArray());
            }
        }

        /// <summary>
        /// Converts XML back into an object of the given type.
        /// </summary>
        public static object Read(Type type, string xml)
        {
            XmlSerializer serializer = new XmlSerializer(type);
            using (StringReader reader = new StringReader(xml))
            {
                return serializer.Deserialize(reader);
            }
        }
    }
}
