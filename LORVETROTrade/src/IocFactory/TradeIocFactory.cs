/*
 * Creates the trade implementation named in RequestCachData.TradeImpType by reflection. It returns
 * either one shared instance or a fresh instance on each call.
 */
using System;
using LORVETRO.Trade;

namespace LORVETRO.APP.IocFactory
{
    /// <summary>
    /// 创建配置中指定的交易实现（RequestCachData.TradeImpType）。
    /// </summary>
    public static class TradeIocFactory
    {
        private static readonly object SyncRoot = new object();
        private static object shared;

        /// <summary>
        /// isShared 为 true 时返回共用的一个实例，否则每次新建。
        /// </summary>
        public static object GetTradeServiceInstance(bool isShared = true)
        {
            if (!isShared)
            {
                return Create();
            }
            lock (SyncRoot)
            {
                // Under the lock the shared instance is created at most once. If Create throws,
                // shared stays null and the next call tries again.
                return shared ?? (shared = Create());
            }
        }

        private static object Create()
        {
            // With throwOnError true, Type.GetType throws when the name cannot be resolved.
            // Activator needs a public parameterless constructor on the type.
            return Activator.CreateInstance(Type.GetType(RequestCachData.Instance.TradeImpType, true));
        }
    }
}
