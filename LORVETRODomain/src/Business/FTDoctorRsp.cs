using LORVETRO.Trade.WeChatSer.Entries;
using LORVETRO.Common.Utility;
using LORVETRO.Common.Log;
using LORVETRO.Domain.Doctor;
using LORVETRO.Trade.WeChatSer.Entries.ResponeEntry;
using LORVETRO.Domain.Business;
using LORVETRO.Common.Reflex;
using System.Runtime.Serialization;

namespace LORVETRO.Domain.Business
{
    /// <summary>
    /// 团队业务请求/响应
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [DataContract]
    public class FTDoctorRsp<T>
    {
        /// <summary>
        /// 医生账号
        /// </summary>
        [DataMember]
        public string doctorId { get; set; }
        /// <summary>
        /// 业务号
        /// </summary>
        [DataMember]
        public int cmdType { get; set; }

        /// <summary>
        /// 业务数据
        /// </summary>
        [DataMember]
        public T busiData { get; set; }
    }

    /// <summary>
    /// 咨询业务请求
    /// </summary>
    [DataContract]
    public class ConsultBusiRequestJson
    {
        /// <summary>
        /// 科室ID
        /// </summary>
        [DataMember]
        public long dept_id { get; set; }
    }
}
