/*
 * Base UserControl for one flow step. Movement requests and flow resources all go through Runner,
 * which StepNodeRunner sets when it creates the step. Before that, requests do nothing and
 * GetFlowResource returns null.
 */
using System.Windows.Controls;

namespace LORVETRO.UI.StepNode
{
    /// <summary>
    /// 流程步骤：StepNodeRunner 进入节点时创建并调用 InitResource，离开时调用 ClearResource；
    /// 步骤通过 On...Request 请求移动，通过流程资源与前后步骤交换数据。
    /// </summary>
    public class StepNodeBase : UserControl
    {
        /// <summary>
        /// The internal setter leaves assignment to the runner inside this assembly.
        /// </summary>
        internal StepNodeRunner Runner { get; set; }

        /// <summary>
        /// 设置后 OnNextRequest 转到该名称的节点，否则转到节点配置的下一节点。
        /// </summary>
        public string ConditionNextSkip { get; set; }

        public virtual void InitResource()
        {
        }

        public virtual void ClearResource()
        {
        }

        /// <summary>
        /// 节点倒计时每秒通知一次剩余秒数。
        /// </summary>
        public virtual void TimeNotifyEvent(int iTime)
        {
        }

        public void OnNextRequest()
        {
            // The lambda reads ConditionNextSkip when it runs on the UI thread, not at request
            // time, so a change made before dispatch still takes effect.
            Runner?.Request(this, () => Runner.Next(ConditionNextSkip));
        }

        public void OnBackRequest()
        {
            Runner?.Request(this, () => Runner.Back());
        }

        public void OnReturnRequest()
        {
            Runner?.Request(this, () => Runner.Return());
        }

        public void OnGoHomeRequest()
        {
            Runner?.Request(this, () => Runner.GoHome());
        }

        public object GetFlowResource(string key)
        {
            // Null is returned both for a missing key and for a step without a runner.
            return Runner?.GetResource(key);
        }

        public void SetFlowResource(string key, object value)
        {
            Runner?.SetResource(key, value);
        }
    }
}
