/*
 * Wraps a consult video session in a step node. InitResource subscribes to SDK callbacks, starts
 * the video control and logs in to the consult server; ClearResource undoes these in reverse
 * order. Any end-of-consult event is sent to the UI thread to move to the next node, while a
 * failed login shows a prompt and asks to go home instead.
 */
using System;
using JalriNix;
using LORVETRO.Bussiness.Manager;
using LORVETRO.Bussiness.VisualCall;
using LORVETRO.Common.Utility;
using LORVETRO.Domain.Business;
using LORVETRO.Trade;
using LORVETRO.UI.StepNode;
using LORVETRO.UI.View;
using LORVETRO.UI.View.Views.Home;

namespace LORVETRO.UI.VirtualStep
{
    /// <summary>
    /// 视频问诊节点：以当前业务的 JSON 和 SDK 类型登录问诊服务，显示视频并开始；问诊结束（挂断、关闭、断网、结束咨询）后进入下一节点。
    /// 问诊服务地址取自 NetConfig.xml 的 ConsultIp、ConsultPort。
    /// </summary>
    public class ConsultVideoStep : StepNodeBase
    {
        /// <summary>
        /// 交给原生 SDK 的回调，须一直被引用。
        /// </summary>
        private static readonly ConsultSdk.ClientEventCallback clientEvent = ConsultBussinessControl.Instance.OnClientEvent;
        /// <summary>
        /// Created once per step and kept as the step's Content for its whole life.
        /// </summary>
        private readonly ConsultVideoControl1 video = new ConsultVideoControl1();

        public ConsultVideoStep()
        {
            Content = video;
        }

        public override void InitResource()
        {
            base.InitResource();
            EntryType entry = ConsultBusinessDmn.Instance.BusinessType;
            // The handler is subscribed before login, so events raised during or right after login
            // reach it.
            ConsultBussinessControl.Instance.ConsultSdkCallback += OnConsultEvent;
            video.Start();
            int port;
            // A missing or unparsable port leaves port at 0.
            int.TryParse(ConfigSetting.GetValue("NetConfig.xml", "ConsultPort"), out port);
            RequestCachData cach = RequestCachData.Instance;
            // Any nonzero return code counts as a failed login.
            if (ConsultSdk.CustomLogin(ConfigSetting.GetValue("NetConfig.xml", "ConsultIp"), port, cach.storeName, cach.MacId, cach.storeID, 0, "", 0, 0,
                BusinessDealMng.Instance.GetConsultSDKType(entry), BusinessDealMng.Instance.GetJsonStr(entry), "PC", clientEvent, IntPtr.Zero, true) != 0)
            {
                PromptWindow2.Instance.SetPromptText("连接问诊服务失败，请稍后重试！", true);
                OnGoHomeRequest();
            }
        }

        private void OnConsultEvent(ConsultSDKCallbackData data)
        {
            if (data.PEvent == PharmacistEvent.CE_ENDZIXUN || data.PEvent == PharmacistEvent.CE_HANGUP
                || data.PEvent == PharmacistEvent.CE_CLOSE || data.PEvent == PharmacistEvent.CE_NETDISCONNECT)
            {
                // The step change goes through the dispatcher because SDK callbacks may arrive off
                // the UI thread. All other events are ignored.
                Dispatcher.BeginInvoke(new Action(OnNextRequest));
            }
        }

        public override void ClearResource()
        {
            base.ClearResource();
            // Unsubscribing stops the singleton from calling back into a step that has already
            // been cleared.
            ConsultBussinessControl.Instance.ConsultSdkCallback -= OnConsultEvent;
            video.Stop();
            ConsultSdk.CustomLogout();
        }
    }
}
