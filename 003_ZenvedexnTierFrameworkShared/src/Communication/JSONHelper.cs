/*
 * Turns objects into JSON text and back with DataContractJsonSerializer, using one in-memory
 * stream per call.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization.Json;
using System.IO;
namespace Zenvedex.nTier.Framework.Shared.Communication
{
    public class JSONHelper
    {
        public static string Serialize<T>(T obj)
        {
            // The serializer is built from the runtime type, so a derived object passed as its
            // base type is written with its own members.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(obj.GetType());
            MemoryStream ms = new MemoryStream();
            serializer.WriteObject(ms, obj);
            string retVal = Encoding.UTF8.GetString(ms.ToArray());
            ms.Dispose();
            return retVal;
        }
        
        public static T Deserialize<T>(string json)
        {
            // The new instance only supplies the type for the serializer, so T needs a public
            // parameterless constructor.
            T obj = Activator.CreateInstance<T>();
            MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(json));
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(obj.GetType());
            obj = (T)serializer.ReadObject(ms);
            ms.Close();
            ms.Dispose();
            return obj;
        }
    }
}
