/*
 * Consultation answers returned after a scan, each held as an integer flag. ADRs, allergy and
 * history pair their flag with a text field: allergy 1 with allergyTxt "penicillin" records that
 * allergy. kidney, liver, pregnant, pregnantType and isUsed have no text, desc is free text, and
 * any flag missing from the JSON reads as 0.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LORVETRO.Trade.WeChatSer.Entries.ResponeEntry
{
    /// <summary>
    /// 扫码回传的问诊资料（不良反应、过敏、病史、用药、肝肾功能、孕期，标志为 1 时看文字）与药品。
    /// </summary>
    [DataContract]
    public class PrescriptionCaseData<T>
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
        public string desc { get; set; }

        /// <summary>
        /// T is chosen by the caller for the kind of drug in the list, and a missing list stays
        /// null.
        /// </summary>
        [DataMember]
        public List<T> drugList { get; set; }
    }
}
