/*
 * Adds a case string and a diagnosis string to the patient callback data. T is the drug type
 * stored in the inherited drugList.
 */
using LORVETRO.Trade.WeChatSer.Entries.ResponeEntry;
using System.Runtime.Serialization;

namespace LORVETRO.Trade.WeChatSer.Entries
{
    /// <summary>
    /// 江苏医保扫码回传的病例与诊断；问诊资料与药品见 PrescriptionCaseData。
    /// </summary>
    [DataContract]
    public class JiangSuMedicalInsuranceData<T> : WeChatCallBackBusinessDataBase<T>
    {
        [DataMember]
        public string caseInfo { get; set; }

        [DataMember]
        public string wxDiags { get; set; }

    }
}
