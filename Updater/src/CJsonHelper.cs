/*
 * Data contracts that DataContractJsonSerializer maps to and from JSON. No DataMember gives an
 * explicit Name, so the JSON keys must match the property names exactly, including their case.
 */
using System;
using System.Runtime.Serialization;
using System.IO.Compression;
using System.Runtime.Serialization.Json;

namespace Updater
{
    [DataContract]
    public class VersionParam
    {
        [DataMember]
        public int type { get; set; }
        [DataMember]
        public long storeId { get; set; }
    }

    /// <summary>
    /// Generic response envelope in which both resultObject and result carry the payload type T.
    /// Whichever of the two keys is absent from the JSON is left at its default value.
    /// </summary>
    [DataContract]
    public class Result<T>
    {
        [DataMember]
        public string msg { get; set; }
        [DataMember]
        public string resultCode { get; set; }
        [DataMember]
        public T resultObject { get; set; }
        [DataMember]
        public T result { get; set; }
    }

    [DataContract]
    public class Version
    {
        [DataMember]
        public string version { get; set; }
        [DataMember]
        public string compatibleVersion { get; set; }
        [DataMember]
        public string fileUrl { get; set; }
        [DataMember]
        public string changeLog { get; set; }
    }
}
