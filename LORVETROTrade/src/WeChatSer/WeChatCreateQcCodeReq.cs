/*
 * Request body for generating an official account QR code. All six members are strings, including
 * update and version, and any left null is sent as JSON null.
 */
using LORVETRO.Trade.Interface;
using System.Runtime.Serialization;

namespace LORVETRO.Trade.WeChatSer.Entries
{
    /// <summary>
    /// 生成公众号二维码请求。
    /// </summary>
    [DataContract]
    public class WeChatCreateQcCodeReq : IRequestEntry
    {
        [DataMember]
        public string mac { get; set; }

        [DataMember]
        public string source { get; set; }

        [DataMember]
        public string storeId { get; set; }

        [DataMember]
        public string type { get; set; }

        [DataMember]
        public string update { get; set; }

        [DataMember]
        public string version { get; set; }
    }
}
