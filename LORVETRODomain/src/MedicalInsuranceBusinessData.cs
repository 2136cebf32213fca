/*
 * A serializable data contract for a medical insurance business record, grouping its identifiers
 * with a settlement flow number and a booking phone. All six properties are DataMember strings
 * with plain accessors, so the type only carries data between the serializer and its callers.
 */
using LORVETRO.Common.DataDefine;
using System.Runtime.Serialization;

namespace LORVETRO.Domain
{
    [DataContract]
    public class MedicalInsuranceBusinessData
    {
        [DataMember]
        public string id
        {
            get;
            set;
        }
        [DataMember]
        public string storeId
        {
            get;
            set;
        }
        [DataMember]
        public string chainId
        {
            get;
            set;
        }

        /// <summary>
        /// 医保结算流水号
        /// </summary>
        [DataMember]
        public string flowId
        {
            get;
            set;
        }
        /// <summary>
        /// 预约电话
        /// </summary>
        [DataMember]
        public string phone
        {
            get;
            set;
        }
        /// <summary>
        /// 医保内码
        /// </summary>
        [DataMember]
        public string ybId
        {
            get;
            set;
        }
    }
}
