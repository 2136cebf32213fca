/*
 * One shared instance relays SDK client events to whatever handlers have subscribed to
 * ConsultSdkCallback.
 */
using System;
using JalriNix;
using LORVETRO.Domain.Business;

namespace LORVETRO.Bussiness.VisualCall
{
    /// <summary>
    /// 把问诊 SDK 的客户端事件转成 ConsultSDKCallbackData，经 ConsultSdkCallback 发给视频控件。
    /// </summary>
    public class ConsultBussinessControl
    {
        private static readonly ConsultBussinessControl instance = new ConsultBussinessControl();

        public static ConsultBussinessControl Instance
        {
            get { return instance; }
        }

        public event Action<ConsultSDKCallbackData> ConsultSdkCallback;

        /// <summary>
        /// 问诊登录（ConsultSdk.CustomLogin）的客户端事件回调，签名同 ConsultSdk.ClientEventCallback。
        /// </summary>
        public void OnClientEvent(int event_type, int int_val, string string_val, string json_val, IntPtr user_data)
        {
            // Only event_type and json_val are forwarded, and the other arguments are dropped. An
            // event_type with no PharmacistEvent name is still cast and passed on as a bare
            // number. With no subscribers, the event is ignored.
            ConsultSdkCallback?.Invoke(new ConsultSDKCallbackData { PEvent = (PharmacistEvent)event_type, json_val = json_val });
        }
    }
}
