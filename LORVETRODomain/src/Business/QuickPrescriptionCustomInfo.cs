/*
 * Shares most field names with MedicarePrescriptionBusiData, but adds custMonth and has no
 * caseInfo or wxDiags. Every field is text.
 */
namespace LORVETRO.Domain.Business
{
    /// <summary>
    /// 快速处方中患者的问诊资料（显示文本），作为问诊请求的 busiData。
    /// </summary>
    public class QuickPrescriptionCustomInfo
    {
        public string custMonth { get; set; }
        public string ADRs { get; set; }
        public string allergy { get; set; }
        public string history { get; set; }
        public string isUsed { get; set; }
        public string kidney { get; set; }
        public string liver { get; set; }
        public string pregnant { get; set; }
        public string desc { get; set; }
    }
}
