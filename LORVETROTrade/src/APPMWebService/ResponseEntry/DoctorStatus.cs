/*
 * Pairs a doctor account with a status code read from JSON. A missing status deserializes as 0,
 * which reads as idle.
 */
using System.Runtime.Serialization;

namespace LORVETRO.Trade.APPMWebService.Entries.ResponseEntry
{
    /// <summary>
    /// 医生状态：0 空闲，1 忙碌，其它为不可接诊。
    /// </summary>
    [DataContract]
    public class DoctorStatus
    {
        [DataMember]
        public string account { get; set; }

        [DataMember]
        public int status { get; set; }
    }
}
