/*
 * Request body for an insurance consultation QR code, carrying only type, sent as a string.
 */
using LORVETRO.Trade.Interface;
using System.Runtime.Serialization;

namespace LORVETRO.Trade.WeChatSer.Entries.RequestEntry
{
    /// <summary>
    /// 医保问诊二维码请求。
    /// </summary>
    [DataContract]
    public class GetMedicalInsuranceConsultParam : IRequestEntry
    {
        [DataMember]
        public string type { get; set; }
    }
}
