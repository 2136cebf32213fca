/*
 * Serializable time window made of two TimeSpan values, a start and an end, each carried as a data
 * member.
 */
using System;
using System.Runtime.Serialization;

namespace LORVETRO.Trade.StoreRemoteConfig.Entries.ResponeEntry
{
    /// <summary>
    /// 扫码时段响应实体。
    /// </summary>
    [DataContract]
    public class ScanQrcodeTime
    {
        [DataMember]
        public TimeSpan StartTime { get; set; }

        [DataMember]
        public TimeSpan EndTime { get; set; }
    }
}
