/*
 * Generic request body: fixed common fields at the top level, plus one busiData payload whose type
 * each business chooses through T.
 */
using System.Collections.Generic;

namespace LORVETRO.Bussiness.Manager.BusiImpFile
{
    /// <summary>
    /// 问诊登录时交给 SDK 的业务 JSON：公共字段由 BusinessBaseImp 按属性名填入，busiData 为各业务的数据。
    /// </summary>
    public class ConsultJsonReq<T>
    {
        /// <summary>
        /// Property names double as JSON keys, so renaming a property changes the key the SDK
        /// receives.
        /// </summary>
        public int busiType { get; set; }
        public int subBusiType { get; set; }
        public string ftId { get; set; }
        public long dept_id { get; set; }
        public long diseaseClassifyId { get; set; }
        public string custName { get; set; }
        public string IDCardNo { get; set; }
        public string SSCardNo { get; set; }
        public string ElectronicCardNo { get; set; }
        public int cardType { get; set; }
        public string cardPicUrl { get; set; }
        public string isCommonDrug { get; set; }
        public string isMedicalInsuranceCommonDrug { get; set; }
        public string commonDrugChainId { get; set; }
        public string virtualMedicalInsuranceChainId { get; set; }
        public float age { get; set; }
        public string sex { get; set; }
        public string phoneNo { get; set; }
        public double weight { get; set; }
        public int busiWeight { get; set; }
        public int distransfer { get; set; }
        public int prescriptionAuditType { get; set; }
        public int mInsuranceType { get; set; }
        public bool isPCFamilyDoctBusi { get; set; }
        public int isCover { get; set; }
        /// <summary>
        /// The list properties start as null, not as empty lists, unless they are assigned.
        /// </summary>
        public List<string> dpmtIds { get; set; }
        public string isPersonalHealthCare { get; set; }
        public List<string> regionId { get; set; }
        public int drugType { get; set; }
        /// <summary>
        /// For example, T can be MedicarePrescriptionBusiData or QuickPrescriptionCustomInfo, whose
        /// own property names become the nested keys.
        /// </summary>
        public T busiData { get; set; }
    }
}
