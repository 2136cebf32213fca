/*
 * Serializable group of four integer flag values plus one string property, exchanged through
 * DataContract serialization.
 */
using System.Runtime.Serialization;

namespace LORVETRO.Trade.StoreRemoteConfig.Entries.ResponeEntry
{
    /// <summary>
    /// 扫码免码时段响应实体。
    /// </summary>
    [DataContract]
    public class ScanQrcodeTimelist
    {
        /// <summary>
        /// Without DataMember, the DataContract serializer neither writes nor reads this property,
        /// so only the four int members travel.
        /// </summary>
        public string limitTime { get; set; }

        [DataMember]
        public int isScan { get; set; }

        [DataMember]
        public int isVip { get; set; }

        [DataMember]
        public int isException { get; set; }

        [DataMember]
        public int useChainDoctor { get; set; }
    }
}
