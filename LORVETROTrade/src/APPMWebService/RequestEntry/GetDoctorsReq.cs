/*
 * Request body for a general doctor status query, combining type, online, storeId and tcm. All
 * four are value types, so any left unset are sent as 0.
 */
using LORVETRO.Trade.Interface;
using System.Runtime.Serialization;

namespace LORVETRO.Trade.APPMWebService.Entries.RequestEntry
{
    /// <summary>
    /// 通用医生状态查询。
    /// </summary>
    [DataContract]
    public class GetDoctorsReq : IRequestEntry
    {
        [DataMember]
        public int type { get; set; }

        [DataMember]
        public int online { get; set; }

        [DataMember]
        public long storeId { get; set; }

        [DataMember]
        public int tcm { get; set; }
    }
}
