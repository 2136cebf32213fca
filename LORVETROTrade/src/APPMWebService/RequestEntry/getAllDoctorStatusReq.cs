/*
 * Request body for every doctor's status, filtered only by the integer doctor type.
 */
using LORVETRO.Trade.Interface;
using System.Runtime.Serialization;

namespace LORVETRO.Trade.APPMWebService.Entries.RequestEntry
{
    /// <summary>
    /// 按医生类型查询医生状态。
    /// </summary>
    [DataContract]
    public class getAllDoctorStatusReq : IRequestEntry
    {
        [DataMember]
        public int type { get; set; }
    }
}
