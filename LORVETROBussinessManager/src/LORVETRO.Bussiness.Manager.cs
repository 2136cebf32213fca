/*
 * Turns a JalriNix.EntryType into consultation output. A process-wide BusinessDealMng picks a
 * BusinessBaseImp subclass for the entry type and asks it for its SDK type number or its
 * serialized JSON request. A fresh implementation object is created on every call, so no request
 * state carries over between calls. All data comes from the domain singletons read during
 * BuildReq.
 */
using LORVETRO.Trade;
using System.Web;
using System.Web.Security;
using System.Runtime.CompilerServices;
using LORVETRO.Trade.DTP.Entries.ResponeEntry;
using System.Threading;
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
using LORVETRO.Trade.WeChatSer.Entries.ResponeEntry;
using LORVETRO.Common.Reflex;
using LORVETRO.Common.Utility;
using LORVETRO.Bussiness.Manager.BusiImpFile;

namespace LORVETRO.Bussiness.Manager
{
    public class BusinessDealMng
    {
        private static object SyncRoot = new object();
        private static BusinessDealMng instance = null;
        public static BusinessDealMng Instance
        {
            get
            {
                if (instance == null)
                {
                    // Double-checked creation: the outer null test skips the lock once the
                    // instance exists. The inner test under SyncRoot stops two threads from each
                    // creating one.
                    lock (SyncRoot) { if (instance == null) System.Threading.Interlocked.CompareExchange(ref instance, new BusinessDealMng(), null); }
                }
                return instance;
            }
        }

        /// <summary>
        /// Returns the chosen class's ConsultSDKType, for example 3 for e_Doctor. When
        /// IsJiangShuInsuranceBusiness is set, 9 is returned whatever the entry type.
        /// </summary>
        public int GetConsultSDKType(JalriNix.EntryType entryType)
        {
            int consultSDKType = 0;
            var busiImp = this.GetBusinessImpFactory(entryType);
            if (busiImp != null)
            {
                consultSDKType = busiImp.ConsultSDKType;

                if (ConsultBusinessDmn.Instance.IsJiangShuInsuranceBusiness)
                {
                    consultSDKType = 9;
                }
            }
            return consultSDKType;
        }

        public string GetJsonStr(JalriNix.EntryType entryType)
        {
            string jsonStr = null;
            var busiImp = this.GetBusinessImpFactory(entryType);
            if (busiImp != null)
            {
                jsonStr = busiImp.GetJsonStr();
            }
            // The JSON is logged on every call. A null result logs as just the prefix.
            FTLog.Instance.WriteLog("Consult json=" + jsonStr);
            return jsonStr;
        }

        /// <summary>
        /// Maps entry types to implementations. e_Doctor and e_ConsultOtherDoctor share
        /// DoctorBusiImp, and e_MedicalePrescription and Entry_AllMedicalInsurance share
        /// MedicarePrescriptionBusiImp. Any unmatched type falls back to BusinessBaseImp, which has
        /// SDK type 4 and a ConsultJsonReq&lt;string&gt; request. Every branch assigns a new
        /// object, so the result is never null.
        /// </summary>
        private BusinessBaseImp GetBusinessImpFactory(JalriNix.EntryType entryType)
        {
            BusinessBaseImp businessDealImp = null;
            if (entryType == JalriNix.EntryType.e_ConsultTibetanDoctor)
            {
                businessDealImp = new BusiImpFile.TibetanDoctorBusiImp(entryType);
            }
            else if (entryType == JalriNix.EntryType.e_FamousDoc)
            {
                businessDealImp = new BusiImpFile.FamousDoctorBusiImp(entryType);
            }
            else if (entryType == JalriNix.EntryType.e_DoctorConsult)
            {
                businessDealImp = new BusiImpFile.ConsultDoctorBusiImp(entryType);
            }
            else if (entryType == JalriNix.EntryType.e_RecordManage)
            {
                businessDealImp = new BusiImpFile.ConsultRecordBusiImp(entryType);
            }
            else if (entryType == JalriNix.EntryType.e_DrugToPatient)
            {
                businessDealImp = new BusiImpFile.DTPBusiImp(entryType);
            }
            else if (entryType == JalriNix.EntryType.e_Doctor)
            {
                businessDealImp = new BusiImpFile.DoctorBusiImp(entryType);
            }
            else if (entryType == JalriNix.EntryType.e_QuickPrescription)
            {
                businessDealImp = new BusiImpFile.QuickPrescriptionBusiImp(entryType);
            }
            else if (entryType == JalriNix.EntryType.e_ThirdPartyQuickPrescription)
            {
                businessDealImp = new BusiImpFile.ThirdPartyBusiImp(entryType);
            }
            else if (entryType == JalriNix.EntryType.e_MedicalInsurancePrescription)
            {
                businessDealImp = new BusiImpFile.MedicalInsuranceBusiImp(entryType);
            }
            else if (entryType == JalriNix.EntryType.e_MedicalePrescription || entryType == JalriNix.EntryType.Entry_AllMedicalInsurance)
            {
                businessDealImp = new BusiImpFile.MedicarePrescriptionBusiImp(entryType);
            }
            else if (entryType == JalriNix.EntryType.e_ConsultOtherDoctor)
            {
                businessDealImp = new BusiImpFile.DoctorBusiImp(entryType);
            }
            else if (entryType == JalriNix.EntryType.e_DravoVel)
            {
                businessDealImp = new BusiImpFile.DravoVelRemoteBusiImp(entryType);
            }
            else
            {
                businessDealImp = new BusiImpFile.BusinessBaseImp(entryType);
            }
            return businessDealImp;
        }
    }
}
