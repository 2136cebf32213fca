/*
 * Plain property bag with no logic or validation.
 */
namespace LORVETRO.Domain.Business
{
    /// <summary>
    /// 远程用药请求中的一种药品；otc 为 1 处方药、0 非处方药、-1 未知。
    /// </summary>
    public class DtpDrugModel
    {
        public long drug_id { get; set; }
        public string drug_name { get; set; }
        public string drug_compay { get; set; }
        public int drug_num { get; set; }
        public string spec { get; set; }
        public string pic_path { get; set; }
        public double drug_amt { get; set; }
        public string drug_unit { get; set; }
        public string appr_number { get; set; }
        public string dosage { get; set; }
        /// <summary>
        /// Defaults to 0 before it is assigned, and 0 reads as non-prescription. Unknown must be
        /// set to -1 explicitly.
        /// </summary>
        public int otc { get; set; }
    }
}
