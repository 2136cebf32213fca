/*
 * Envelope for a message received on the push channel: store and chain IDs, the scanner's WeChat
 * identity, card details, the message type and code, and a payload of type T. Every string or list
 * missing from the JSON stays null, and integers stay 0.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LORVETRO.Trade.WeChatSer.Entries.ResponeEntry
{
    /// <summary>
    /// 扫码后经推送通道回传的数据；rawData 为收到的原始文本。
    /// </summary>
    [DataContract]
    public class WeChatCallBackData<T>
    {
        [DataMember]
        public string storeId { get; set; }

        [DataMember]
        public string chainId { get; set; }

        [DataMember]
        public string saleFlag { get; set; }

        [DataMember]
        public int mInsuranceType { get; set; }

        [DataMember]
        public string isPersonalHealthCare { get; set; }

        [DataMember]
        public List<string> region { get; set; }

        [DataMember]
        public string name { get; set; }

        [DataMember]
        public string cardNo { get; set; }

        [DataMember]
        public string cardUrl { get; set; }

        [DataMember]
        public string nickName { get; set; }

        [DataMember]
        public string headimgurl { get; set; }

        [DataMember]
        public int isCover { get; set; }

        [DataMember]
        public List<long> dpmtIds { get; set; }

        [DataMember]
        public string openId { get; set; }

        [DataMember]
        public int type { get; set; }

        [DataMember]
        public int code { get; set; }

        /// <summary>
        /// T matches the message kind, for example
        /// JiangSuMedicalInsuranceData&lt;JiangSuMedicalInsuranceDrug&gt; for an insurance scan.
        /// </summary>
        [DataMember]
        public T data { get; set; }

        /// <summary>
        /// rawData has no DataMember, so deserialization never fills it; code sets it to the
        /// received text.
        /// </summary>
        public string rawData { get; set; }
    }
}
