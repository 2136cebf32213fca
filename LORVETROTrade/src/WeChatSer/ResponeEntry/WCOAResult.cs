/*
 * A QR code result read from JSON. Url and PicType are text and ExpireSeconds is a double, so
 * fractional lifetimes survive, and each stays at its default when absent.
 */
using System.Runtime.Serialization;

namespace LORVETRO.Trade.WeChatSer.Entries.ResponeEntry
{
    /// <summary>
    /// 公众号二维码：地址（或 base64 图片）、有效秒数、图片类型。
    /// </summary>
    [DataContract]
    public class WCOAResult
    {
        [DataMember]
        public string Url { get; set; }

        [DataMember]
        public double ExpireSeconds { get; set; }

        [DataMember]
        public string PicType { get; set; }
    }
}
