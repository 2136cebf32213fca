/*
 * Lazily created singleton. On creation it registers with GlobalCacheDataMng, so a bulk ClearAll
 * reaches its Clear.
 */
using JalriNix;
using LORVETRO.Common.DataDefine;
using LORVETRO.Domain.CacheManager;
using LORVETRO.Trade;

namespace LORVETRO.Domain.Business
{
    /// <summary>
    /// 当前问诊业务：入口类型与问诊请求的业务参数，顾客会话结束时清空。
    /// </summary>
    public class ConsultBusinessDmn : IFTClear
    {
        static object SyncRoot = new object();
        private static ConsultBusinessDmn instance = null;
        public static ConsultBusinessDmn Instance
        {
            get
            {
                // Creation and registration happen together under the lock, so the instance is
                // added to the cache manager exactly once.
                lock (SyncRoot)
                {
                    if (instance == null)
                    {
                        instance = new ConsultBusinessDmn();
                        GlobalCacheDataMng.Instance.AddData(instance);
                    }
                }
                return instance;
            }
        }

        public EntryType BusinessType { get; set; }

        /// <summary>
        /// 问诊子类型：1 普通，4 精神科。
        /// </summary>
        public int subBusiType { get; set; }

        /// <summary>
        /// 精神科问诊。
        /// </summary>
        public bool IsCurPsychiatry
        {
            // True when either source marks psychiatry: the entry type, or the sub-type equal to
            // ConsultScene.PsychiatryConsult. A psychiatry sub-type combined with another entry
            // type still counts.
            get { return BusinessType == EntryType.PsychiatryConcert || subBusiType == (int)ConsultScene.PsychiatryConsult; }
        }

        /// <summary>
        /// 江苏医保业务。
        /// </summary>
        public bool IsJiangShuInsuranceBusiness
        {
            get { return BusinessType == EntryType.Entry_AllMedicalInsurance; }
        }

        /// <summary>
        /// These names and types match the ConsultJsonReq properties of the same name, such as
        /// dept_id, busiWeight and distransfer.
        /// </summary>
        public bool IsPCFamilyDoctBusi { get; set; }
        public int busiWeight { get; set; }
        public long dept_id { get; set; }
        public long diseaseClassifyId { get; set; }
        public int distransfer { get; set; }
        public string isPersonalHealthCare { get; set; }
        public int mInsuranceType { get; set; }

        /// <summary>
        /// Resets only the sub-type, the personal-health-care value and the insurance type.
        /// BusinessType and the other parameters keep their values until they are set again.
        /// </summary>
        public void Clear()
        {
            subBusiType = 0;
            isPersonalHealthCare = null;
            mInsuranceType = 0;
        }

        /// <summary>
        /// Does nothing for this class.
        /// </summary>
        public void AnyRedrectModeClear()
        {
        }
    }
}
