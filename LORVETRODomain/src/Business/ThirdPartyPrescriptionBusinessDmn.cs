/*
 * Holds the prescription page URL and the platform number for a prescription handed to a
 * third-party pharmacy. They live in one shared object created through Instance and passed to
 * GlobalCacheDataMng on creation. ThirdPartyData is a separate serializable pair of strings under
 * the keys url and busiId.
 */
using LORVETRO.Common.DataDefine;
using LORVETRO.Common.Utility;
using System.Runtime.Serialization;

namespace LORVETRO.Domain.Business
{
    /// <summary>
    /// 处方未选择药品，转交给第三方药房
    /// 1、可以清空数据
    /// </summary>
    
    public class ThirdPartyPrescriptionBusinessDmn : IFTClear
    {
        #region 单例模式
        static object SyncRoot = new object();
        private static ThirdPartyPrescriptionBusinessDmn instance = null;
        public static ThirdPartyPrescriptionBusinessDmn Instance
        {
            get
            {
                lock (SyncRoot)
                {
                    if (instance == null)
                    {
                        System.Threading.Interlocked.CompareExchange(ref instance, new ThirdPartyPrescriptionBusinessDmn(), null);
                        LORVETRO.Domain.CacheManager.GlobalCacheDataMng.Instance.AddData(instance);
                    }
                }
                return instance;
            }
        }
        #endregion

        /// <summary>
        /// 处方H5地址
        /// </summary>
        private string _prescriptionUrl;
        public string PrescriptionUrl
        {
            get { return _prescriptionUrl; }
            set { _prescriptionUrl = value; }
        }

        /// <summary>
        /// 处方服务平台编号
        /// </summary>
        private string _busiId;
        public string BusiId
        {
            get { return _busiId; }
            set { _busiId = value; }
        }

        #region 接口实现IFTClear
        public void Clear()
        {
            // Clear sets both values to empty strings, not null, so callers reading them after a
            // clear get "" and can test them with string.IsNullOrEmpty.
            this.PrescriptionUrl = "";
            this.BusiId = "";
        }
        /// <summary>
        /// 包含处方缓存数据和业务流数据
        /// </summary>
        public void AnyRedrectModeClear()
        {
        }
        #endregion
    }

    /// <summary>
    /// The member names are the serialized keys as written: lower-case url and busiId.
    /// </summary>
    [DataContract]
    public class ThirdPartyData
    {
        [DataMember]
        public string url { get; set; }

        [DataMember]
        public string busiId { get; set; }
    }
}
