/*
 * Holds one shared JiangSuMedicalInsuranceData of JiangSuMedicalInsuranceDrug items in a public
 * field. The object is created lazily by Instance and passed to GlobalCacheDataMng on creation.
 */
using LORVETRO.Common.DataDefine;
using LORVETRO.Common.Log;
using LORVETRO.Domain.CacheManager;
using LORVETRO.Trade.WeChatSer.Entries.ResponeEntry;
using LORVETRO.Trade.WeChatSer.Entries;

namespace LORVETRO.Domain.Business
{
    public class MedicarePrescriptionBusinessDmn : IFTClear
    {
        #region 单例模式
        static object SyncRoot = new object();
        private static MedicarePrescriptionBusinessDmn instance = null;
        public static MedicarePrescriptionBusinessDmn Instance
        {
            get
            {
                lock (SyncRoot)
                {
                    if (instance == null)
                    {
                        System.Threading.Interlocked.CompareExchange(ref instance, new MedicarePrescriptionBusinessDmn(), null);
                        GlobalCacheDataMng.Instance.AddData(instance);
                    }
                }
                return instance;
            }
        }
        #endregion

        /// <summary>
        /// This is a public field with no lazy creation, so it is null until a caller assigns it
        /// and again after Clear; readers must check for null.
        /// </summary>
        public JiangSuMedicalInsuranceData<JiangSuMedicalInsuranceDrug> data;

        #region 接口实现IFTClear

        public void Clear()
        {
            // Only data is reset, and AnyRedrectModeClear below does nothing.
            data = null;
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
