/*
 * Shows a consult video call with the remote picture and a small local-camera thumbnail, and
 * reacts to consult SDK events. Start registers the control as the video parent and subscribes it
 * to the business singleton's callback event. Each callback runs on the UI thread. Joining a chat
 * starts video, and a successful connection opens a UDP connection, both given the native handles
 * of the local and remote surfaces. Hang-ups, connect failure and the switch to voice call Stop,
 * which unsubscribes, so later events are ignored until Start runs again.
 */
using LORVETRO.APP.IocFactory;
using LORVETRO.Bussiness.VisualCall;
using LORVETRO.Common.Log;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace LORVETRO.UI.View
{
    /// <summary>
    /// 视频窗口（远程端带本地摄像头缩略图）
    /// </summary>
    public partial class ConsultVideoControl2 : ConsultVideoControl
    {
        #region 构造函数
        public ConsultVideoControl2()
        {
            InitializeComponent();
        }

        #endregion

        #region 事件处理

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            //初始化本地小窗口
            SetLocalSize();
            // Visibility is applied on Loaded, so a LocalVideoVisibility set before the control is
            // shown takes effect here.
            localVideoArea.Visibility = this.LocalVideoVisibility;
        }

        #endregion

        protected override void SetLocalSize()
        {
            // Width and height use the factors 4 and 3 on the same ratio, which keeps the
            // thumbnail at 4:3; a ratio of 40 gives 160 by 120.
            this.localVideoArea.Width = 4 * LocalToRemoteRation;
            this.localVideoArea.Height = 3 * LocalToRemoteRation;

        }

        public override void ConsultSdkCallback(Domain.Business.ConsultSDKCallbackData callbackData)
        {
            // The SDK callback may arrive off the UI thread, and the handlers read element handles
            // and change visibility, so the work is queued to the Dispatcher and runs later, not
            // inside the callback.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (callbackData != null)
                {
                    // LOSE_CONNECTION is left out of the log because it keeps repeating while the
                    // other side is gone.
                    if (callbackData.PEvent != JalriNix.PharmacistEvent.LOSE_CONNECTION) //如果对方失去连接，一直打印次消息。
                    {
                        FTLog.Instance.WriteLog(string.Format("ConsultVideoControl.xaml.cs  callbackData.PEvent=={0}", callbackData.PEvent));
                        
                    }
                    
                }
                else
                {
                    FTLog.Instance.WriteLog("ConsultVideoControl.xaml.cs  callbackData==null");
                    // Returning here keeps the PEvent checks below from dereferencing a null
                    // callback.
                    return;
                }
                if (callbackData.PEvent == JalriNix.PharmacistEvent.P_JOIN_CHAT)
                {
                    // The "local" and "remote" keys carry the two surfaces' handles so video is
                    // rendered into this control's windows.
                    Dictionary<String, Object> param = new Dictionary<string, object>();
                    param.Add("local", this.local.Handle);
                    param.Add("remote", this.remote.Handle);
                    ConsultController.StartVideo(param);
                }
                else if (callbackData.PEvent == JalriNix.PharmacistEvent.CONNECT_SUCCESS)
                {
                    Dictionary<String, Object> param = new Dictionary<string, object>();
                    param.Add("local", this.local.Handle);
                    param.Add("remote", this.remote.Handle);
                    // Same handle dictionary as for StartVideo, but a successful connection only
                    // sets up the UDP link.
                    ConsultController.CreateUdpConnection(param);
                }
                else
                    if (callbackData.PEvent == JalriNix.PharmacistEvent.P_HUNGUP)
                    {
                        // Stop also unsubscribes this handler, so no further SDK events reach this
                        // control after a hang-up.
                        this.Stop();
                    }
                    else
                        if (callbackData.PEvent == JalriNix.PharmacistEvent.PC_HUNGUP)
                        {
                            this.Stop();
                        }
                        else
                            if (callbackData.PEvent == JalriNix.PharmacistEvent.CONNECT_FAIL)
                            {
                                this.Stop();
                            }
                            else
                                if (callbackData.PEvent == JalriNix.PharmacistEvent.P_V2VOICE)
                                {
                                    this.Stop();
                                }
            }));

        }

        public override void Start()
        {
            base.Start();
            ConsultManager.Instance.SetVideoParentControl(this);
            // Removing before adding keeps exactly one subscription when Start is called more than
            // once; a second += alone would run each callback twice.
            ConsultBussinessControl.Instance.ConsultSdkCallback -= ConsultSdkCallback;
            ConsultBussinessControl.Instance.ConsultSdkCallback += ConsultSdkCallback;
        }

        public override void Stop()
        {
            base.Stop();
            // Unsubscribing after base.Stop means events raised during the base shutdown can still
            // reach ConsultSdkCallback.
            ConsultBussinessControl.Instance.ConsultSdkCallback -= ConsultSdkCallback;
        }

        //执行窗口的显示或者 隐藏

        public override void ShowLocalVideo(Visibility visibility)
        {
            if (visibility == Visibility.Collapsed)
            {
                this.localVideoArea.Visibility = visibility;

            }
            else {
                this.localVideoArea.Visibility = visibility;
            }
        }
    }
}
