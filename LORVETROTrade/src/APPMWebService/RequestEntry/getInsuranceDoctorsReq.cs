/*
 * Request body for insurance doctors. type and online are plain integers, so an unset online is
 * sent as 0, which does not restrict results to online doctors.
 */
using LORVETRO.Trade.Interface;
using System.Runtime.Serialization;

namespace LORVETRO.Trade.APPMWebService.Entries.RequestEntry
{
    /// <summary>
    /// 医保医生查询：online 为 1 时只要在线医生。
    /// </summary>
    [DataContract]
    public class getInsuranceDoctorsReq : IRequestEntry
    {
        [DataMember]
        public int type { get; set; }

        [DataMember]
        public int online { get; set; }
    }
}
