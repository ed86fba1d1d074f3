using System.Linq;
using System.Text;
using System.Runtime.Serialization.Json;
using System.IO;

namespace Zenvedex.nTier.Framework.Shared.Messaging.Serialization
{
    /// <summary>
    /// Container class for converting to or from JSON.
    /// </summary>
    public static class JSONConvertor
    {
        /// <summary>
        /// Converts a message object to JSON.
        /// </summary>
        /// <param name="obj">object to convert to JSON.</param>
        /// <returns>string object, containig the message object in JSON format</returns>
        public static string Write(MessageObjectBase obj)
        {
            // The serializer uses the runtime message type, so subclass members are written. A
            // null obj throws on GetType.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(obj.GetType());
            MemoryStream ms = new MemoryStream();
            serializer.WriteObject(ms, obj);
            string retVal = Encoding.UTF8.GetString(ms.ToArray());
            ms.Dispose();
            return retVal;
        }

        /// <summary>
        /// Converts a message object from JSON.
        /// </summary>
        /// <param name="messageObjectBase">object that defines the type of object the JSON will be converted to.</param>
        /// <param name="json">JSON message object.</param>
        /// <returns>MessageObjectBase object, the actual objecgt that the JSON was converted to.</returns>
        public static MessageObjectBase Read(MessageObjectBase messageObjectBase, string json)
        {
            // The passed object only supplies the target type. Its contents are not merged, and
            // the caller receives a separate, newly read instance.
            MessageObjectBase obj = messageObjectBase;
            MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(json));
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(obj.GetType());
            obj = (MessageObjectBase)serializer.ReadObject(ms);
            ms.Close();
            ms.Dispose();
            return obj;
        }

    }
}
