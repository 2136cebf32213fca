/*
 * Registration and clearing share one lock on the list. Nothing is ever removed, and ClearAll
 * empties the data, not the registry.
 */
using System.Collections.Generic;
using LORVETRO.Common.DataDefine;

namespace LORVETRO.Domain.CacheManager
{
    /// <summary>
    /// 登记各个业务数据单例，顾客会话结束时一并清空。
    /// </summary>
    public class GlobalCacheDataMng
    {
        private static readonly GlobalCacheDataMng instance = new GlobalCacheDataMng();
        private readonly List<IFTClear> datas = new List<IFTClear>();

        public static GlobalCacheDataMng Instance
        {
            get { return instance; }
        }

        public void AddData(IFTClear data)
        {
            lock (datas)
            {
                // There is no duplicate check; ConsultBusinessDmn adds itself only once, when it
                // is created.
                datas.Add(data);
            }
        }

        /// <summary>
        /// 对每个登记的数据调用 Clear。
        /// </summary>
        public void ClearAll()
        {
            IFTClear[] all;
            lock (datas)
            {
                // Clear runs on a snapshot outside the lock. A Clear that registers new data
                // therefore cannot block on the lock or change the list being walked. Data added
                // during the walk is not cleared this time.
                all = datas.ToArray();
            }
            foreach (IFTClear data in all)
            {
                data.Clear();
            }
        }
    }
}
