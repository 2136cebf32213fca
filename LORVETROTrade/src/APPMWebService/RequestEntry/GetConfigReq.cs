/*
 * Request body for the terminal function configuration, carrying the token and the terminal's ver,
 * flavor, MAC and OS. The names with trailing double underscores go on the wire exactly as
 * written.
 */
using LORVETRO.Trade.Interface;
using System.Runtime.Serialization;

namespace LORVETRO.Trade.APPMWebService.Entries.RequestEntry
{
    /// <summary>
    /// 终端功能配置请求。
    /// </summary>
    [DataContract]
    public class GetConfigReq : IRequestEntry
    {
        [DataMember]
        public string tokenId { get; set; }

        [DataMember]
        public string ver__ { get; set; }

        [DataMember]
        public string flavor__ { get; set; }

        [DataMember]
        public string macId__ { get; set; }

        [DataMember]
        public string os__ { get; set; }
    }
}
