/*
 * Generic response envelope pairing an integer result code with a payload of any type T, both
 * exchanged through DataContract serialization.
 */
using LORVETRO.Trade.Interface;
using System.Runtime.Serialization;

namespace LORVETRO.Trade.StoreRemoteConfig.Entries.ResponeEntry
{
    /// <summary>
    /// 阈值返回实体类。
    /// </summary>
    [DataContract]
    public class Result<T> : IResponseEntry
    {
        [DataMember]
        public int resultCode { get; set; }

        [DataMember]
        public T result { get; set; }
    }
}
