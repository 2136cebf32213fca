/*
 * A process-wide singleton that holds the current medical insurance record ID, settlement flow
 * number and insurance code. The first read of Instance creates it under a lock and registers it
 * with GlobalCacheDataMng; the registration sits inside the null check, so it happens once. Clear,
 * from IFTClear, sets all three values back to null.
 */
using LORVETRO.Common.DataDefine;
using LORVETRO.Domain.CacheManager;

namespace LORVETRO.Domain
{
    public class MedicalInsuranceBusinessDmn : IFTClear
    {
        private static MedicalInsuranceBusinessDmn instance = null;
        private static object SyncRoot = new object();
        public static MedicalInsuranceBusinessDmn Instance
        {
            get
            {
                lock (SyncRoot)
                {
                    if (instance == null)
                    {
                        System.Threading.Interlocked.CompareExchange(ref instance, new MedicalInsuranceBusinessDmn(), null);
                        GlobalCacheDataMng.Instance.AddData(instance);
                    }
                }
                return instance;
            }
        }

        public string id
        {
            get;
            set;
        }

        public string flowId
        {
            get;
            set;
        }

        public string ybId
        {
            get;
            set;
        }
        #region IFTClear
        public void Clear()
        {
            id = null;
            flowId = null;
            ybId = null;
        }

        /// <summary>
        /// Left empty, so this reset hook keeps the stored values.
        /// </summary>
        public void AnyRedrectModeClear()
        {

        }
        #endregion
    }
}
