/*
 * Request body for an insurance QR code, carrying only type as a string; a null type is sent as
 * JSON null.
 */
using LORVETRO.Trade.Interface;
using System.Runtime.Serialization;

namespace LORVETRO.Trade.WeChatSer.Entries.RequestEntry
{
    /// <summary>
    /// 医保二维码请求。
    /// </summary>
    [DataContract]
    public class GetMedicalInsuranceParam : IRequestEntry
    {
        [DataMember]
        public string type { get; set; }
    }
}
