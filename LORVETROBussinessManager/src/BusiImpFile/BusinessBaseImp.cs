/*
 * Builds the JSON request body for a consultation entry. BusinessBaseImp.BuildReq copies patient,
 * store, doctor and business values from the UserInfoDmn, ConsultBusinessDmn, StoreInfoDmn,
 * DoctorDmn and PrescriptionData singletons and from system parameters into reqData, and
 * GetJsonStr serializes the result with JavaScriptSerializer. Each subclass picks a concrete
 * ConsultJsonReq<T> in its constructor. Its BuildReq override runs the base step first, then casts
 * reqData to that same type to fill busiData or extra fields. ConsultSDKType is a fixed number per
 * class: 4 in the base, 3 for DoctorBusiImp and the subclasses that keep it, 9 for
 * MedicalInsuranceBusiImp. The singletons are read again on every build, so they must be populated
 * before GetJsonStr is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LORVETRO.Trade;
using System.Web;
using System.Web.Security;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Web.Script.Serialization;
using System.ServiceModel.Web;
using System.Web.Compilation;
using LORVETRO.Common.Log;
using LORVETRO.Domain;
using LORVETRO.Domain.Business;
using LORVETRO.Domain.Doctor;
using LORVETRO.Domain.Prescription;
using LORVETRO.Domain.Store;
using LORVETRO.Domain.User;
using LORVETRO.Domain.SysPara;
using LORVETRO.Common.Reflex;
using LORVETRO.Common.Utility;
using LORVETRO.Trade.DTP.Entries.ResponeEntry;
using LORVETRO.Trade.WeChatSer.Entries;

namespace LORVETRO.Bussiness.Manager.BusiImpFile
{
    // 业务处理基类
    public class BusinessBaseImp
    {
        protected JalriNix.EntryType busiType;
        /// <summary>
        /// Request object that BuildReq fills and GetJsonStr serializes. Subclass constructors set
        /// it to their own ConsultJsonReq&lt;T&gt; so the casts in their BuildReq overrides
        /// succeed. Classes that leave it null get a ConsultJsonReq&lt;string&gt; from the base
        /// BuildReq.
        /// </summary>
        protected object reqData;
        public BusinessBaseImp(JalriNix.EntryType busiType)
        {
            this.busiType = busiType;
        }

        /// <summary>
        /// Default SDK type 4. BusinessDealMng.GetConsultSDKType reads this from the implementation
        /// it picks for an entry type.
        /// </summary>
        public virtual int ConsultSDKType
        {
            get
            {
                return 4;
            }
        }

        /// <summary>
        /// Writes the shared fields into reqData under the given names through
        /// InstanceAnalyze.SetInstance. Overrides must call this before touching reqData, because
        /// this step creates reqData when no constructor did.
        /// </summary>
        protected virtual void BuildReq()
        {
            if (reqData == null)
            {
                reqData = new ConsultJsonReq<string>();
            }
            // The entry type goes out as its integer value.
            InstanceAnalyze.Instance.SetInstance(reqData, "busiType", (int)this.busiType);
            // ftId is written only when present, so an empty ftId leaves that member untouched
            // instead of sending an empty string.
            if (!string.IsNullOrEmpty(UserInfoDmn.Instance.ftId))
            {
                InstanceAnalyze.Instance.SetInstance(reqData, "ftId", UserInfoDmn.Instance.ftId);
            }
            InstanceAnalyze.Instance.SetInstance(reqData, "dept_id", ConsultBusinessDmn.Instance.dept_id);
            InstanceAnalyze.Instance.SetInstance(reqData, "diseaseClassifyId", ConsultBusinessDmn.Instance.diseaseClassifyId);
            InstanceAnalyze.Instance.SetInstance(reqData, "custName", UserInfoDmn.Instance.custName);
            InstanceAnalyze.Instance.SetInstance(reqData, "IDCardNo", UserInfoDmn.Instance.IDCardNo);
            InstanceAnalyze.Instance.SetInstance(reqData, "SSCardNo", UserInfoDmn.Instance.SSCardNo);
            InstanceAnalyze.Instance.SetInstance(reqData, "ElectronicCardNo", UserInfoDmn.Instance.ElectronicCardNo);
            InstanceAnalyze.Instance.SetInstance(reqData, "cardType", UserInfoDmn.Instance.cardType);
            InstanceAnalyze.Instance.SetInstance(reqData, "cardPicUrl", UserInfoDmn.Instance.cardPicUrl);
            // Store flags are sent as the strings "1" or "0", and the two chain ids as their
            // ToString() text.
            InstanceAnalyze.Instance.SetInstance(reqData, "isCommonDrug", StoreInfoDmn.Instance.IsUseCommonDrugs ? "1" : "0");
            InstanceAnalyze.Instance.SetInstance(reqData, "isMedicalInsuranceCommonDrug", StoreInfoDmn.Instance.IsUseMedicalInsuranceCommonDrugs ? "1" : "0");
            InstanceAnalyze.Instance.SetInstance(reqData, "commonDrugChainId", StoreInfoDmn.Instance.VirtChainId.ToString());
            InstanceAnalyze.Instance.SetInstance(reqData, "virtualMedicalInsuranceChainId", StoreInfoDmn.Instance.virtualMedicalInsuranceChainId.ToString());

            // Age and sex are derived only from ID numbers of 18 or more characters. A shorter or
            // empty number sends neither.
            if (!string.IsNullOrEmpty(UserInfoDmn.Instance.IDCardNo) && UserInfoDmn.Instance.IDCardNo.Length >= 18)
            {
                int age=-1;
                int sex = -1;
                //2017-06-11 添加远程时间以计算年龄 beg
                DateTime remoteTime = default(DateTime);
                // Age is computed against the time from GetRemoteTime. When that call returns
                // false, the local clock is used instead.
                if (!StoreInfoDmn.Instance.GetRemoteTime(ref remoteTime))
                {
                    remoteTime = System.DateTime.Now;
                }
                age = IDCardNoHelper.GetAge(UserInfoDmn.Instance.IDCardNo, remoteTime);
                //2017-06-11 添加远程时间以计算年龄 end
                sex = IDCardNoHelper.GetSex(UserInfoDmn.Instance.IDCardNo);
                // A negative age from IDCardNoHelper is logged and not sent. A valid age is sent
                // as a float.
                if (age >= 0)
                {
                    InstanceAnalyze.Instance.SetInstance(reqData, "age", (float)age);
                }
                else
                {
                    FTLog.Instance.WriteLog(string.Format("BusinessBaseImp iAge=={0}", age));
                }
                // Only a positive sex code is sent, as its decimal string. Zero or a negative code
                // is logged instead.
                if (sex > 0)
                {
                    InstanceAnalyze.Instance.SetInstance(reqData, "sex", sex.ToString());
                }
                else
                {
                    FTLog.Instance.WriteLog(string.Format("BusinessBaseImp sSex=={0}", sex));
                }
            }
            // The phone number is sent only when non-empty. Otherwise the member keeps whatever
            // value it already had.
            if (!string.IsNullOrEmpty(UserInfoDmn.Instance.MobilePhoneNo))
            {
                InstanceAnalyze.Instance.SetInstance(reqData, "phoneNo", UserInfoDmn.Instance.MobilePhoneNo);
            }
            InstanceAnalyze.Instance.SetInstance(reqData, "weight", UserInfoDmn.Instance.Weight);
            InstanceAnalyze.Instance.SetInstance(reqData, "busiWeight", ConsultBusinessDmn.Instance.busiWeight);
            InstanceAnalyze.Instance.SetInstance(reqData, "distransfer", ConsultBusinessDmn.Instance.distransfer);
            InstanceAnalyze.Instance.SetInstance(reqData, "prescriptionAuditType", SystemParasContainer.Instance["kPrescriptionAuditType"]);
            InstanceAnalyze.Instance.SetInstance(reqData, "mInsuranceType", ConsultBusinessDmn.Instance.mInsuranceType);
            InstanceAnalyze.Instance.SetInstance(reqData, "isPCFamilyDoctBusi", ConsultBusinessDmn.Instance.IsPCFamilyDoctBusi);

            if (UserInfoDmn.Instance.Weight > 0)
            {
                InstanceAnalyze.Instance.SetInstance(reqData, "weight", UserInfoDmn.Instance.Weight);
            }

            InstanceAnalyze.Instance.SetInstance(reqData, "isCover", DoctorDmn.Instance.iscover);
            // Department ids are converted to a list of strings. When dpmtIds is null, nothing is
            // written for them.
            if (DoctorDmn.Instance.dpmtIds != null)
            {
                List<string> ids = DoctorDmn.Instance.dpmtIds.Select(id => id.ToString()).ToList<string>();
                InstanceAnalyze.Instance.SetInstance(reqData, "dpmtIds", ids);
            }
            // Region, personal-health-care and drug-type fields are added last.
            this.SetRegionId(ref reqData);
        }
        /// <summary>
        /// Writes each field only when it carries a usable value. isPersonalHealthCare is written
        /// only when it equals "1", and regionId only for a non-empty list. drugType is written
        /// only when PrescriptionData.DrugType is 0 or 1; any other DrugType leaves it unset.
        /// reqData is passed by ref, but only its members are written.
        /// </summary>
        private void SetRegionId(ref object reqData)
        {
            FTLog.Instance.WriteLog("SetRegionId 进入 isPersonalHealthCare=="+ConsultBusinessDmn.Instance.isPersonalHealthCare);
            if (ConsultBusinessDmn.Instance.isPersonalHealthCare == "1")
            {
                InstanceAnalyze.Instance.SetInstance(reqData, "isPersonalHealthCare", ConsultBusinessDmn.Instance.isPersonalHealthCare);
            }
            if (StoreInfoDmn.Instance.RegionId != null && StoreInfoDmn.Instance.RegionId.Count > 0)
            {
                InstanceAnalyze.Instance.SetInstance(reqData, "regionId", StoreInfoDmn.Instance.RegionId);
            }
            if (PrescriptionData.Instance.DrugType == 1)
            {
                InstanceAnalyze.Instance.SetInstance(reqData, "drugType",1);
            }
            else if (PrescriptionData.Instance.DrugType == 0)
            {
                InstanceAnalyze.Instance.SetInstance(reqData, "drugType", 0);
            }
        }
        private void SetStoreCfgDic()
        {
            try
            {
                PropertyInfo propInfo = reqData.GetType().GetProperty("storeConfigDic");
                if (propInfo != null)
                {
                    object obj = propInfo.GetValue(reqData, null);
                    obj = System.Activator.CreateInstance(propInfo.PropertyType);
                    Dictionary<string, string> dic = (Dictionary<string, string>)obj;
                    propInfo.SetValue(reqData, obj, null);
                }
            }
            catch 
            { 
                
            }
        }

        /// <summary>
        /// Rebuilds reqData from the current singleton state on every call before serializing.
        /// Repeated calls on one instance therefore reflect any changes made in between.
        /// </summary>
        public string GetJsonStr()
        {
            this.BuildReq();
            JavaScriptSerializer jsSerializer = new JavaScriptSerializer();
            return jsSerializer.Serialize(reqData);
        }
        /// <summary>
        /// Older format that serializes only ftId. It returns an empty string when ftId is empty.
        /// </summary>
        [Obsolete]
        public virtual string GetJsonStrOld()
        {
            string jsonStr = "";
            if (!string.IsNullOrEmpty(UserInfoDmn.Instance.ftId))
            {
                var JsonObj = new
                {
                    ftId = UserInfoDmn.Instance.ftId
                };
                JavaScriptSerializer jsSerializer = new JavaScriptSerializer();
                jsonStr = jsSerializer.Serialize(JsonObj);
            }
            return jsonStr;
        }
    }

    // 咨询医生
    public class ConsultDoctorBusiImp : DoctorBusiImp
    {
        public ConsultDoctorBusiImp(JalriNix.EntryType busiType)
            : base(busiType)
        {
            // The type set here must match the cast in BuildReq below.
            reqData = new ConsultJsonReq<string>();
        }
        protected override void BuildReq()
        {
            base.BuildReq();
            var _ReqData = (ConsultJsonReq<string>)reqData;
            // subBusiType is the one field added on top of the shared ones.
            _ReqData.subBusiType = ConsultBusinessDmn.Instance.subBusiType;
        }
    }
    // 档案查看
    public class ConsultRecordBusiImp : DoctorBusiImp
    {
        public ConsultRecordBusiImp(JalriNix.EntryType busiType)
            : base(busiType)
        {
            reqData = new ConsultJsonReq<ConsultRecordData>();
        }
        protected override void BuildReq()
        {
            base.BuildReq();
            var _ReqData = (ConsultJsonReq<ConsultRecordData>)reqData;
            // A new ConsultRecordData is created on every build. code is copied only when non-null
            // and otherwise keeps its default.
            _ReqData.busiData = new ConsultRecordData();

            if (ConsultRecordBusinessDmn.Instance.RecordData.code != null)
            {
                _ReqData.busiData.code = ConsultRecordBusinessDmn.Instance.RecordData.code;
            }
        }
    }

    // 医生
    public class DoctorBusiImp : BusinessBaseImp
    {
        public DoctorBusiImp(JalriNix.EntryType busiType)
            : base(busiType)
        { }

        /// <summary>
        /// Doctor-type entries report SDK type 3 instead of the base 4.
        /// </summary>
        public override int ConsultSDKType
        {
            get
            {
                return 3;
            }
        }
    }

    // 远程用药
    public class DTPBusiImp : DoctorBusiImp
    {
        public DTPBusiImp(JalriNix.EntryType busiType)
            : base(busiType)
        {
            reqData = new ConsultJsonReq<List<DtpDrugModel>>();
        }
        protected override void BuildReq()
        {
            base.BuildReq();
            var _ReqData = (ConsultJsonReq<List<DtpDrugModel>>)reqData;
            List<DrugDetail> cartDrugs = DTPBusinessDmn.Instance.DrugDetails;
            // Builds one DtpDrugModel per cart entry in cart order. The new list replaces busiData
            // on each build.
            List<DtpDrugModel> dtpDrugModels = new List<DtpDrugModel>();
            // Throws if DrugDetails is null. A drug with spec needs at least one specOption; a
            // missing spec or goods leaves its fields empty.
            foreach (var drug in cartDrugs)
            {
                DtpDrugModel model = new DtpDrugModel();
                // chufang is mapped to otc: 1 gives 1, 2 gives 0, and any other value or missing
                // goods gives -1. For example, chufang 2 sends otc 0.
                int newOtc = -1;
                if (drug?.spec?.goods?.chufang == 1)
                {
                    newOtc = 1;
                }
                else if (drug?.spec?.goods?.chufang == 2)
                {
                    newOtc = 0;
                }
                else
                {
                    newOtc = -1;
                }
                // Missing id and price fall back to 0. The quantity is always 1, and the spec
                // title and price come from the first specOption only.
                model.drug_id = drug?.spec?.goods?.id ?? 0;
                model.drug_name = drug?.spec?.goods?.title;
                model.drug_compay = drug?.spec?.goods?.firm;
                model.drug_num = 1;
                model.spec = drug?.spec?.specOption[0].title;
                // The picture path joins imgPrefix and thumb. A null part adds nothing to the
                // string, so a drug with neither gives "".
                model.pic_path = drug?.imgPrefix + drug?.spec?.goods?.thumb;
                model.drug_amt = drug?.spec?.specOption[0].productprice ?? 0;
                model.drug_unit = drug?.spec?.goods?.unit;
                model.appr_number = drug?.spec?.goods?.approval;
                model.dosage = drug?.spec?.goods?.usage_dosage;
                model.otc = newOtc;

                dtpDrugModels.Add(model);
            }
            _ReqData.busiData = dtpDrugModels;
        }
    }

    // 名中医
    public class FamousDoctorBusiImp : DoctorBusiImp
    {
        public FamousDoctorBusiImp(JalriNix.EntryType busiType)
            : base(busiType)
        {
            reqData = new ConsultJsonReq<FamousDoctorReq>();
            ((ConsultJsonReq<FamousDoctorReq>)reqData).busiData = new FamousDoctorReq();
        }
        protected override void BuildReq()
        {
            base.BuildReq();
            var _ReqData = (ConsultJsonReq<FamousDoctorReq>)reqData;

            _ReqData.busiData.TicketID = FamousDoctorBusiDmn.Instance.TicketID;
        }
        /// <summary>
        /// Older format carrying only TicketID.
        /// </summary>
        [Obsolete]
        public override string GetJsonStrOld()
        {
            JavaScriptSerializer jsSerializer = new JavaScriptSerializer();
            var Json = new
            {
                TicketID = FamousDoctorBusiDmn.Instance.TicketID
            };
            return jsSerializer.Serialize(Json);
        }
    }

    // 医保
    public class MedicalInsuranceBusiImp : DoctorBusiImp
    {
        public MedicalInsuranceBusiImp(JalriNix.EntryType busiType)
            : base(busiType)
        {
            reqData = new ConsultJsonReq<MedicalInsuranceBusinessData>();
        }
        /// <summary>
        /// Medical-insurance entries report SDK type 9.
        /// </summary>
        public override int ConsultSDKType
        {
            get
            {
                return 9;
            }
        }
        protected override void BuildReq()
        {
            base.BuildReq();
            var _ReqData = (ConsultJsonReq<MedicalInsuranceBusinessData>)reqData;
            var medicalInsurance = MedicalInsuranceBusinessDmn.Instance;
            // busiData is rebuilt on each call. id, flowId and ybId are copied only when the
            // instance is non-null. chainId, storeId and phone are always set from RequestCachData
            // and UserInfoDmn.
            MedicalInsuranceBusinessData userInfo = new MedicalInsuranceBusinessData();

            if (medicalInsurance != null)
            {
                userInfo.id = medicalInsurance.id;
                userInfo.flowId = medicalInsurance.flowId;
                userInfo.ybId = medicalInsurance.ybId;
            }
            userInfo.chainId = RequestCachData.Instance.chainId;
            userInfo.storeId = RequestCachData.Instance.storeID;
            userInfo.phone = UserInfoDmn.Instance.MobilePhoneNo;
            _ReqData.busiData = userInfo;
        }
    }

    // 医保处方接口
    public class MedicarePrescriptionBusiImp : DoctorBusiImp
    {

        public MedicarePrescriptionBusiImp(JalriNix.EntryType busiType)
            : base(busiType)
        { 
            // The base constructor only stores busiType, so reqData is still null here and this
            // request is always created.
            if (reqData == null)
            {
                reqData = new ConsultJsonReq<MedicarePrescriptionBusiData>();
            } 

        }

        protected override void BuildReq()
        {
            base.BuildReq();
            var _ReqData = (ConsultJsonReq<MedicarePrescriptionBusiData>)reqData;
            var medicare = MedicarePrescriptionBusinessDmn.Instance;
            MedicarePrescriptionBusiData userInfo = new MedicarePrescriptionBusiData();
            // Psychiatry consultations keep busiType and add the psychiatry sub-type. All other
            // cases set busiType to 1 after the base step, so any busiType written there is
            // replaced.
            if (ConsultBusinessDmn.Instance.IsCurPsychiatry)//精神科业务
            {
                _ReqData.subBusiType = (int)ConsultScene.PsychiatryConsult;
            }
            else
            {
                _ReqData.busiType = 1;
            }
            // When medicare.data is null, busiData is sent as an empty
            // MedicarePrescriptionBusiData.
            if (medicare.data != null)
            {
                JiangSuMedicalInsuranceData<JiangSuMedicalInsuranceDrug> basic = medicare.data;

                userInfo.caseInfo = basic.caseInfo;
                userInfo.wxDiags = basic.wxDiags;

                userInfo.desc = basic.desc;
                // Each flag equal to 1 sends its detail text or the marked string. Any other value
                // sends "无", "否" or "正常". For example, allergy 0 sends "无" whatever allergyTxt
                // holds.
                userInfo.ADRs = basic.ADRs == 1 ? basic.ADRsTxt : "无";
                userInfo.allergy = basic.allergy == 1 ? basic.allergyTxt : "无";
                userInfo.history = basic.history == 1 ? basic.historyTxt : "无";
                userInfo.isUsed = basic.isUsed == 1 ? "是" : "否";
                userInfo.kidney = basic.kidney == 1 ? "异常" : "正常";
                userInfo.liver = basic.liver == 1 ? "异常" : "正常";
                // Pregnancy text is chosen from pregnantType only when pregnant is 1: types 1, 2
                // and 3 map to "怀孕", "备孕" and "哺乳". pregnant 1 with pregnantType 4 still sends
                // "无".
                if (basic.pregnant == 1)
                {
                    if (basic.pregnantType==1)
                    {
                        userInfo.pregnant = "怀孕";
                    }
                    else if (basic.pregnantType == 2)
                    {
                        userInfo.pregnant = "备孕";
                    }
                    else if (basic.pregnantType == 3)
                    {
                        userInfo.pregnant = "哺乳";
                    }
                    else
                    {
                        userInfo.pregnant = "无";
                    }
                }
                else
                {
                    userInfo.pregnant = "无";
                }
                
            }

            _ReqData.busiData = userInfo;
        }
    }
}
