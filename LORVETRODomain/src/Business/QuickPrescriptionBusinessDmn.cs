/*
 * Holds the QR code prescription for the current flow, the WeChat callback wrapper around it, and
 * a display-ready summary of the patient's details. CustomInfo is derived on first read from
 * QuickPrescriptionData through dataToCustominfo, which turns numeric flags into text. The summary
 * is then cached until Clear or the setter replaces it. Clear drops all three values together, so
 * the next flow starts from nulls.
 */
using LORVETRO.Common.DataDefine;
using LORVETRO.Domain.CacheManager;
using LORVETRO.Trade.WeChatSer.Entries.ResponeEntry;
using LORVETRO.Trade.WeChatSer.Entries;

namespace LORVETRO.Domain.Business
{
    /// <summary>
    /// 二维码业务模型（处方信息）
    /// 1：数据清空机制
    /// 2：跨模块数据可以共享清空数据
    /// </summary>
    public class QuickPrescriptionBusinessDmn : IFTClear
    {
        #region 单例模式
        static object SyncRoot = new object();
        private static QuickPrescriptionBusinessDmn instance = null;
        public static QuickPrescriptionBusinessDmn Instance
        {
            get
            {
                lock (SyncRoot)
                {
                    if (instance == null)
                    {
                        System.Threading.Interlocked.CompareExchange(ref instance, new QuickPrescriptionBusinessDmn(), null);
                        GlobalCacheDataMng.Instance.AddData(instance);
                    }
                }
                return instance;
            }
        }
        #endregion

        private QuickPrescriptionData<PcDrug> quickPrescriptionData;
        /// <summary>
        /// 二维码处方数据
        /// </summary>
        public QuickPrescriptionData<PcDrug> QuickPrescriptionData
        {
            get { return quickPrescriptionData; }
            set { quickPrescriptionData = value; }
        }

        private WeChatCallBackData<QuickPrescriptionData<PcDrug>> wechatCallBackData;
        public WeChatCallBackData<QuickPrescriptionData<PcDrug>> WechatCallBackData
        {
            get { return wechatCallBackData; }
            set { wechatCallBackData = value; }
        }


        private QuickPrescriptionCustomInfo customInfo;
        /// <summary>
        /// 处方中的用户基本数据信息
        /// </summary>
        public QuickPrescriptionCustomInfo CustomInfo
        {
            get 
            {
                if (customInfo == null)
                {
                    // With no prescription data the getter returns null and caches nothing, so a
                    // read after QuickPrescriptionData is set still builds the summary. Setting
                    // QuickPrescriptionData does not reset a customInfo that has already been
                    // built.
                    if (quickPrescriptionData != null)
                    {
                        customInfo = dataToCustominfo(quickPrescriptionData);
                    }
                }
                return customInfo; 
            }
            set { customInfo = value; }
        }

        #region 本地变量处理
        private QuickPrescriptionCustomInfo dataToCustominfo(QuickPrescriptionData<PcDrug> data)
        {
            QuickPrescriptionCustomInfo info = new QuickPrescriptionCustomInfo();
            info.custMonth = data.custMonth;
            // Each history field follows one rule: a flag of exactly 1 shows the matching text,
            // and any other value shows "无". For example, ADRs = 0 gives "无" whatever ADRsTxt
            // holds.
            info.ADRs =  data.ADRs==1 ? data.ADRsTxt:"无";
            info.allergy =  data.allergy==1 ? data.allergyTxt:"无";
            info.history = data.history==1 ? data.historyTxt:"无";
            // These three lines map flag 1 to the first word and every other value, including 0,
            // to the second word.
            info.isUsed = data.isUsed==1 ? "是":"否";
            info.kidney =  data.kidney==1 ? "异常" : "正常";
            info.liver =  data.liver==1 ? "异常" : "正常";
            // The pregnancy text needs both fields: pregnant must be 1, and pregnantType then
            // picks 1, 2 or 3. For example, pregnant = 1 with pregnantType = 2 gives "备孕".
            // Pregnant = 1 with pregnantType = 5, or pregnant = 0 with any type, gives "无".
            if (data.pregnant == 1)
            {
                if (data.pregnantType == 1)
                {
                    info.pregnant = "怀孕";
                }
                else if (data.pregnantType == 2)
                {
                    info.pregnant = "备孕";
                }
                else if (data.pregnantType == 3)
                {
                    info.pregnant = "哺乳";
                }
                else
                {
                    info.pregnant = "无";
                }
            }
            else
            {
                info.pregnant = "无";
            }
            info.desc = data.desc;
            return info;
        }
        #endregion

        #region 接口实现IFTClear

        public void Clear()
        {
            quickPrescriptionData = null;
            customInfo = null;
            WechatCallBackData = null;
        }
        /// <summary>
        /// 业务数据和缓存数据都包含清空数
        /// </summary>
        public void AnyRedrectModeClear()
        {
        }
        #endregion

    }
}
