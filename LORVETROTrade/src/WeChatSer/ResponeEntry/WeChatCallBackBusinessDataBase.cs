/*
 * Patient fields of a scan callback, placed on top of the case data. cardType is an integer while
 * custSex and custWeight are strings and custAge a double, so copying into UserInfoDmn needs
 * conversions. drugType and jiNumber describe the drug list.
 */
using System.Runtime.Serialization;

namespace LORVETRO.Trade.WeChatSer.Entries.ResponeEntry
{
    /// <summary>
    /// 扫码回传的患者资料。
    /// </summary>
    [DataContract]
    public class WeChatCallBackBusinessDataBase<T> : PrescriptionCaseData<T>
    {
        [DataMember]
        public string custName { get; set; }

        [DataMember]
        public int cardType { get; set; }

        [DataMember]
        public string custID { get; set; }

        [DataMember]
        public string socialCard { get; set; }

        [DataMember]
        public double custAge { get; set; }

        [DataMember]
        public string custSex { get; set; }

        [DataMember]
        public string custWeight { get; set; }

        [DataMember]
        public string phone { get; set; }

        [DataMember]
        public int drugType { get; set; }

        [DataMember]
        public double jiNumber { get; set; }
    }
}
