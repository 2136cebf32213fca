/*
 * Extension method that deserialises UTF-8 JSON into T with DataContractJsonSerializer. For
 * DataContract types, only DataMember members are read.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace LORVETRO.Common.Utility
{
    /// <summary>
    /// JSON 文本转对象（DataContract 约定）。
    /// </summary>
    public static class JsonDeal
    {
        public static T JsonToObject<T>(this string json)
        {
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                // Malformed JSON throws a SerializationException, and a null json throws in
                // GetBytes.
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
            }
        }
    }
}
