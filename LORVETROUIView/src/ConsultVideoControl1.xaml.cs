/*
 * A video consultation view that, after Start, receives callbacks from the consultation SDK and
 * handles them on the UI thread. A video request, or a custom message with cmdType 1, passes the
 * handles of the local and remote video areas to ConsultController to start video or open a UDP
 * connection. Network loss, close, hang-up and end-of-consultation events all call Stop, which
 * unsubscribes from further callbacks. The local preview is sized at a 4:3 shape scaled by
 * LocalToRemoteRation.
 */
using LORVETRO.Bussiness.VisualCall;
using System;
using System.Collections.Generic;
using System.Windows;
using LORVETRO.Common.Utility;
using JalriNix;
using LORVETRO.Common.Log;
using LORVETRO.Domain.Business;
using System.Windows.Controls;
using System.Windows.Forms;

namespace LORVETRO.UI.View
{
    /// <summary>
    /// ConsultVideoControl.xaml 的交互逻辑
    /// </summary>
    public partial class ConsultVideoControl1 : ConsultVideoControl
    {
        public ConsultVideoControl1()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 控件加载时设置窗口大小
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // On load, the preview is sized and then shown or hidden according to
            // LocalVideoVisibility.
            SetLocalSize();
            localVideoArea.Visibility = this.LocalVideoVisibility;
        }
        /// <summary>
        /// 设置小窗口大小
        /// </summary>
        protected override void SetLocalSize()
        {
            // Example: a ratio of 40 gives a preview of 160 by 120.
            localVideoArea.Width = 4 * this.LocalToRemoteRation;
            localVideoArea.Height = 3 * this.LocalToRemoteRation;
        }

        /// <summary>
        /// 处理sdk回调数据
        /// </summary>
        /// <param name="callbackData"></param>
        public override void ConsultSdkCallback(ConsultSDKCallbackData callbackData)
        {
            // BeginInvoke queues the work on the UI thread and returns at once, so the calling SDK
            // thread is not blocked.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (callbackData != null)
                {
                    // Every event except CE_QEVENT is written to the log.
                    if (callbackData.PEvent != PharmacistEvent.CE_QEVENT)
                    {
                        FTLog.Instance.WriteLog(string.Format("ConsultVideoControl.xaml.cs  callbackData.PEvent=={0}",
                        callbackData.PEvent));
                    }
                }
                else
                {
                    FTLog.Instance.WriteLog("ConsultVideoControl.xaml.cs  callbackData==null");
                    return;
                }
                if (callbackData.PEvent == PharmacistEvent.CE_REQ_VIDEO)//请求视频（服务器转发患者端的请求）
                {
                    // Both handles are passed in one dictionary, under the keys "local" and
                    // "remote".
                    Dictionary<string, object> screenDic = new Dictionary<string, object>();
                    screenDic.Add("local", local.Handle);
                    screenDic.Add("remote", remote.Handle);
                    ConsultController.StartVideo(screenDic);
                }
                else if (callbackData.PEvent == PharmacistEvent.CE_CUSTOM_MSG)//药师端自定义消息响应
                {
                    if (!string.IsNullOrEmpty(callbackData?.json_val))
                    {
                        try
                        {
                            // A payload that fails to parse is caught and logged below; it is not
                            // rethrown to the dispatcher.
                            var doctorRsp = JsonDeal.JsonToObject<FTDoctorRsp<string>>(callbackData.json_val);
                            if (doctorRsp != null)
                            {
                                FTLog.Instance.WriteLog(string.Format("ConsultVideoControl.xaml.cs  PharmacistEvent.CE_CUSTOM_MSG  cmdType=={0}",
                                    doctorRsp.cmdType));
                                // Only cmdType 1 has an effect; any other command is just logged.
                                if (doctorRsp.cmdType == 1)
                                {
                                    Dictionary<string, object> screenDic = new Dictionary<string, object>();
                                    screenDic.Add("local", local.Handle);
                                    screenDic.Add("remote", remote.Handle);
                                    ConsultController.CreateUdpConnection(screenDic);
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            FTLog.Instance.WriteLog("ConsultVideoControl.xaml.cs  PharmacistEvent.CE_CUSTOM_MSG ",
                                ex);

                        }
                    }
                    else
                    {
                        FTLog.Instance.WriteLog("ConsultVideoControl.xaml.cs  PharmacistEvent.CE_CUSTOM_MSG  string.IsNullOrEmpty(callbackData?.json_val)==true");
                    }
                   
                }
                else if (callbackData.PEvent == PharmacistEvent.CE_NETDISCONNECT)//网络断开
                {
                    // All four ending events share the same handling, so any one of them ends the
                    // session here.
                    Stop();
                }
                else if (callbackData.PEvent == PharmacistEvent.CE_CLOSE)//断开视频连接
                {
                    Stop();
                }
                else if (callbackData.PEvent == PharmacistEvent.CE_HANGUP)//挂断电话
                {
                     Stop();
                }
                else if (callbackData.PEvent == PharmacistEvent.CE_ENDZIXUN)//自行结束
                {
                     Stop();
                }
            }));
        }

        public override void Start()
        {
            base.Start();
            ConsultManager.Instance.SetVideoParentControl(this);
            // Removing the handler before adding it means repeated Start calls subscribe only
            // once, so each callback is not handled twice.
            ConsultBussinessControl.Instance.ConsultSdkCallback -= ConsultSdkCallback;
            ConsultBussinessControl.Instance.ConsultSdkCallback += ConsultSdkCallback;
        }

        public override void Stop()
        {
            base.Stop();
            // After this, no more SDK callbacks reach the control until Start is called again.
            ConsultBussinessControl.Instance.ConsultSdkCallback -= ConsultSdkCallback;
        }

        public override void ShowLocalVideo(Visibility visibility)
        {
            // Unlike Loaded, this sets the visibility directly and does not read
            // LocalVideoVisibility.
            localVideoArea.Visibility = visibility;
        }
       
    }
}
