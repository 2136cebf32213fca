/*
 * All values are text. As the busiData of ConsultJsonReq, these property names become the keys
 * nested under busiData.
 */
namespace LORVETRO.Domain.Business
{
    /// <summary>
    /// 医保处方问诊请求的 busiData：病例、诊断和问诊资料（显示文本）。
    /// </summary>
    public class MedicarePrescriptionBusiData
    {
        public string caseInfo { get; set; }
        public string wxDiags { get; set; }
        public string desc { get; set; }
        public string ADRs { get; set; }
        public string allergy { get; set; }
        public string history { get; set; }
        public string isUsed { get; set; }
        public string kidney { get; set; }
        public string liver { get; set; }
        public string pregnant { get; set; }
    }
}
