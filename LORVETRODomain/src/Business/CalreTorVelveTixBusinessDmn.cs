/*
 * Holds one process-wide object that carries a promotion QR code link string. The object is
 * created lazily on first access to Instance and is passed to GlobalCacheDataMng when it is
 * created. Its IFTClear methods have empty bodies, so QrcodeUrl keeps its value until a caller
 * assigns a new one.
 */
using LORVETRO.Common.DataDefine;
using LORVETRO.Trade.WeChatSer.Entries;
using LORVETRO.Common.Log;
using LORVETRO.Domain.CacheManager;
using LORVETRO.Trade.WeChatSer.Entries.ResponeEntry;

namespace LORVETRO.Domain.Business
{
    /// <summary>
    /// 线上APP推广业务数据层
    /// 1：数据清空机制
    /// 2：跨模块数据可以共享清空数据
    /// </summary>
    public class CalreTorVelveTixBusinessDmn : IFTClear
    {
        #region 单例模式
        static object SyncRoot = new object();
        private static CalreTorVelveTixBusinessDmn instance = null;
        public static CalreTorVelveTixBusinessDmn Instance
        {
            get
            {
                lock (SyncRoot)
                {
                    if (instance == null)
                    {
                        // The exchange runs inside the lock and stores the new object only while
                        // the field is still null, so AddData receives the one instance that every
                        // later call returns.
                        System.Threading.Interlocked.CompareExchange(ref instance, new CalreTorVelveTixBusinessDmn(), null);
                        GlobalCacheDataMng.Instance.AddData(instance);
                    }
                }
                return instance;
            }
        }
        #endregion

        private string qrcodeUrl;
        /// <summary>
        /// 线上APP推广二维码链接
        /// </summary>
        public string QrcodeUrl
        {
            get { return qrcodeUrl; }
            set { qrcodeUrl = value; }
        }

        #region 接口实现IFTClear

        public void Clear()
        {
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
