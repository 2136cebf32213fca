/*
 * Contract with a single member, for steps that own extra windows.
 */
namespace LORVETRO.Common.DataDefine
{
    /// <summary>
    /// 离开流程节点时还要关闭额外窗口的步骤。
    /// </summary>
    public interface IClearExtra
    {
        void ClearExtraWindow();
    }
}
