/*
 * Request body for consultation doctors, filtered by type, preWay, tcm, online and a list of
 * dpmtIds. A null dpmtIds list serializes as JSON null, not as an empty array.
 */
using LORVETRO.Trade.Interface;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LORVETRO.Trade.APPMWebService.Entries.RequestEntry
{
    /// <summary>
    /// 问诊医生查询。
    /// </summary>
    [DataContract]
    public class GetConsultDoctorParam : IRequestEntry
    {
        [DataMember]
        public int type { get; set; }

        [DataMember]
        public int preWay { get; set; }

        [DataMember]
        public int tcm { get; set; }

        [DataMember]
        public int online { get; set; }

        [DataMember]
        public List<long> dpmtIds { get; set; }
    }
}
