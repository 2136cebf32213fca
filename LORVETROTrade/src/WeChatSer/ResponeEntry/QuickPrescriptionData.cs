/*
 * Patient fields for a quick prescription, added on top of the case data. It derives directly from
 * PrescriptionCaseData, not from WeChatCallBackBusinessDataBase, so it repeats patient fields with
 * its own types: custWeight is a number here but a string there. It also adds custMonth and
 * consultType.
 */
using System.Runtime.Serialization;

namespace LORVETRO.Trade.WeChatSer.Entries.ResponeEntry
{
    /// <summary>
    /// 快速处方扫码回传的患者资料、问诊资料与药品。
    /// </summary>
    [DataContract]
    public class QuickPrescriptionData<T> : PrescriptionCaseData<T>
    {
        [DataMember]
        public string custMonth { get; set; }

        [DataMember]
        public int consultType { get; set; }

        [DataMember]
        public double custAge { get; set; }

        [DataMember]
        public string custID { get; set; }

        [DataMember]
        public string custName { get; set; }

        [DataMember]
        public string custSex { get; set; }

        [DataMember]
        public double custWeight { get; set; }

        [DataMember]
        public string phone { get; set; }

    }
}
