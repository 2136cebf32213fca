using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LORVETRO.Trade.WeChatSer.Entries.ResponeEntry
{
    /// <summary>
    /// 快速处方扫码回传的患者资料、问诊资料与药品。
    /// </summary>
    [DataContract]
    public class QuickPrescriptionData<T>
    {
        [DataMember]
        public int ADRs { get; set; }

        [DataMember]
        public string ADRsTxt { get; set; }

        [DataMember]
        public int allergy { get; set; }

        [DataMember]
        public string allergyTxt { get; set; }

        [DataMember]
        public int history { get; set; }

        [DataMember]
        public string historyTxt { get; set; }

        [DataMember]
        public int isUsed { get; set; }

        [DataMember]
        public int kidney { get; set; }

        [DataMember]
        public int liver { get; set; }

        [DataMember]
        public int pregnant { get; set; }

        [DataMember]
        public int pregnantType { get; set; }

        [DataMember]
        public string custMonth { get; set; }

        [DataMember]
        public string desc { get; set; }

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

        [DataMember]
        public List<T> drugList { get; set; }
    }
}
