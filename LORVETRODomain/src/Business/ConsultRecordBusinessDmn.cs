/*
 * Keeps one shared ConsultRecordData for the consult queue flow. The object is created lazily
 * through Instance and passed to GlobalCacheDataMng on creation. RecordData never returns null:
 * Clear drops the object, and the next read builds a fresh one whose code is an empty string.
 */
using LORVETRO.Common.DataDefine;
using LORVETRO.Trade.WeChatSer.Entries;
using LORVETRO.Common.Utility;
using LORVETRO.Common.Log;
using LORVETRO.Trade.WeChatSer.Entries.ResponeEntry;
using LORVETRO.Common.Reflex;
using LORVETRO.Domain.CacheManager;
using LORVETRO.Domain.Doctor;
using System.Runtime.Serialization;

namespace LORVETRO.Domain.Business
{
    /// <summary>
    /// 咨询业务类型
    /// </summary>
    public class ConsultRecordBusinessDmn : IFTClear
    {
        #region 单例模式
        static object SyncRoot = new object();
        private static ConsultRecordBusinessDmn instance = null;
        public static ConsultRecordBusinessDmn Instance
        {
            get
            {
                lock (SyncRoot)
                {
                    if (instance == null)
                    {
                        System.Threading.Interlocked.CompareExchange(ref instance, new ConsultRecordBusinessDmn(), null);
                        GlobalCacheDataMng.Instance.AddData(instance);
                    }
                }
                return instance;
            }
        }
        #endregion

        private ConsultRecordData recordData;
        public ConsultRecordData RecordData
        {
            get 
            {
                // A null left by Clear or by the setter is replaced here, so callers can read
                // RecordData.code without a null check.
                if (recordData == null)
                {
                    recordData = new ConsultRecordData();
                }
                return recordData;
            }
            set { recordData = value; }
        }


        #region 接口实现IFTClear
        public void Clear()
        {
            // Assigning null through the setter discards the old object instead of resetting its
            // fields, so any code still holding the old reference keeps its old code value.
            RecordData = null;
        }
        /// <summary>
        /// 业务数据和缓存数据都包含清空数
        /// </summary>
        public void AnyRedrectModeClear()
        {
            
        }
        #endregion
    }

    /*
     * 患者进入排队界面调用服务端接口请求据
     */
    [DataContract]
    public class ConsultRecordData
    {
        [DataMember]
        public string code { get; set; } = "";
    }
}
