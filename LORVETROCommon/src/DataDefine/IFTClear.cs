/*
 * Implemented by data singletons that GlobalCacheDataMng registers and clears in bulk.
 */
namespace LORVETRO.Common.DataDefine
{
    /// <summary>
    /// 顾客会话结束时需要清空的业务数据。
    /// </summary>
    public interface IFTClear
    {
        void Clear();

        void AnyRedrectModeClear();
    }
}
