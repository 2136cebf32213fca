/*
 * Waits for a WeChat scan callback that carries a Jiangsu medical insurance prescription, then
 * finds an online insurance doctor and moves the flow on. InitResource opens a websocket whose
 * messages arrive in OnMessage, and shows a non-modal wait window whose countdown TimeNotifyEvent
 * feeds through QrcodeWaitDataContext. OnMessage works on the UI dispatcher: it decodes the UTF-8
 * payload, screens it with IsDataRight, sends the drug list to SelectedDrugSubmit, stores the
 * insurance data, and then calls getDoctor. A found doctor is stored as DoctorInfo before the step
 * goes on, while errors show a prompt and send the user home.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using LORVETRO.Common.Log;
using LORVETRO.Common.Utility;
using LORVETRO.Domain;
using LORVETRO.Domain.Business;
using LORVETRO.Domain.Prescription;
using LORVETRO.Domain.User;
using LORVETRO.Trade;
using LORVETRO.Trade.APPMWebService.Entries.ResponseEntry;
using LORVETRO.Trade.APPMWebServiceImp;
using LORVETRO.Trade.ReciveSerImp;
using LORVETRO.Trade.WeChatSer.Entries;
using LORVETRO.Trade.WeChatSer.Entries.ResponeEntry;
using LORVETRO.UI.View.Views.Common;
using LORVETRO.UI.View.Views.Home;
using LORVETRO.UI.StepNode;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using WebSocketSharp;

namespace LORVETRO.UI.VirtualStep
{
    public class JiangSuMedicalInsuranceQrcodeWait : StepNodeBase
    {

        /// <summary>
        /// Reads as false when the flow has no value, or when the stored value is not a bool,
        /// because the failed cast is caught. The result is passed to ConnectWs.
        /// </summary>
        public bool IsHaveMac
        {
            get
            {
                var isHaveMac = false;
                try
                {
                    var tmp = GetFlowResource("IsHaveMac");
                    if (tmp != null)
                    {
                        isHaveMac = (bool)tmp;    // 有值
                    }
                }
                catch (Exception)
                {
                }
                return isHaveMac;
            }
        }

        /// <summary>
        /// Reads as false when unset or not a bool, for the same reason as IsHaveMac.
        /// </summary>
        public bool IsWestern
        {
            get
            {
                var isWestern = false;
                try
                {
                    var tmp = GetFlowResource("IsWestern");
                    if (tmp != null)
                    {
                        isWestern = (bool)tmp;    // 有值
                    }
                }
                catch (Exception)
                {
                }
                return isWestern;
            }
        }

        /// <summary>
        /// -1 when unset or not a boxed int. -1 never matches a callback type, so such callbacks
        /// are dropped.
        /// </summary>
        public int QrcodeDataType
        {
            get
            {
                var type = -1;
                try
                {
                    var tmp = GetFlowResource("QrcodeDataType");
                    if (tmp != null)
                    {
                        type = (int)tmp;    // 有值
                    }
                }
                catch (Exception)
                {
                }
                return type;
            }
        }

        /// <summary>
        /// Written only by getDoctor and read by OnMessage right after that call. It stays null
        /// while no doctor has been picked in this run.
        /// </summary>
        private DoctorInfo doctor;

        public override void InitResource()
        {
            base.InitResource();
            // The websocket is opened before the wait window is shown, and it is closed in
            // ClearResource.
            HttpWebRevImp.Instance.ConnectWs(OnMessage, OnError,IsHaveMac);

            // Show, not ShowDialog, is used, so InitResource returns at once and the step then
            // waits for websocket messages.
            ShowWindow();
            // Clears any doctor left from a previous run. getDoctor sets it again when a scan
            // callback arrives.
            doctor = null;
        }

        /// <summary>
        /// Returns null, not an empty list, for no drugs, and that null is still sent to
        /// SelectedDrugSubmit.
        /// </summary>
        private List<PcDrug> ConvertDrugToPcDrug(List<JiangSuMedicalInsuranceDrug> drugs)
        {
            if (drugs == null || drugs.Count == 0)
            {
                return null;
            }
            var pcDrugList = new List<PcDrug>();
            foreach (var drug in drugs)
            {
                var pcDrug = new PcDrug
                {
                    DrugId = drug.id.ToString(),
                    DrugName = drug.commonName,
                    Count=drug.count,
                    DrugUnit = drug.drugUnit,
                    westernDosage=drug.westernDosage
                };
                pcDrugList.Add(pcDrug);
            }
            return pcDrugList;
        }

        /// <summary>
        /// Returns 0 when a doctor is found, -2 when none is online or none is picked, and -1 when
        /// the call fails or throws.
        /// </summary>
        private int getDoctor()
        {
            try
            {
                var doctorlist = new List<DoctorStatus>();
                // tcm is 1 only when the prescription drug type is 1. A store ID that long.Parse
                // rejects throws into the catch below, which yields -1.
                var request = new LORVETRO.Trade.APPMWebService.Entries.RequestEntry.GetDoctorsReq()
                {
                    type = 1
                    , online = 1
                    , storeId = long.Parse(RequestCachData.Instance.storeID)

                    , tcm = (PrescriptionData.Instance.DrugType==1) ? 1:0
                };

                // Any non-zero result from the service counts as a failed call.
                if (APPMWebService.Instance.GetDocrotStatus("getYibaoDoctors", request, ref doctorlist) != 0)
                {
                    return -1;
                }

                if (doctorlist == null || doctorlist.Count == 0)
                {
                    return -2;
                }

                // GetDoctorByDoctorStatuses makes the choice among the statuses. A null pick is
                // reported like an empty list.
                doctor = APPMWebService.Instance.GetDoctorByDoctorStatuses(doctorlist);
                return doctor == null ? -2 : 0;
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog("d模式医生获取医生失败：", ex);
            }

            return -1;
        }

        private void OnGetDoctorFailed(int getDoctorStatus)
        {
            // Both messages go through the messenger under the ShowErrorPrompt token, and the flow
            // returns home whatever status arrives.
            if (getDoctorStatus == -1)
            {
                Messenger.Default.Send("获取医生失败，请重新扫码咨询。", "ShowErrorPrompt");
            }
            else if (getDoctorStatus == -2)
            {
                Messenger.Default.Send("没有医生在线", "ShowErrorPrompt");
            }
            OnGoHomeRequest();
        }

        /// <summary>
        /// base.ClearResource is not called here. Only the window and the websocket are released.
        /// </summary>
        public override void ClearResource()
        {
            // window is null until ShowWindow has run, so clearing before init is covered by the
            // null check.
            window?.Close();
            HttpWebRevImp.Instance.Close();
        }

        #region Inner_Params
        private Window window;
        private QrcodeWaitDataContext dataContext;

        #endregion

        #region Inner_Method

        /// <summary>
        /// Setting CountDown raises PropertyChanged for the bound window. Ticks that arrive before
        /// ShowWindow has made the data context are dropped.
        /// </summary>
        public override void TimeNotifyEvent(int iTime)
        {
            if (dataContext != null)
            {
                dataContext.CountDown = iTime;
            }
        }

        private void ShowWindow()
        {
            // An active window left from an earlier run is closed before a new one is built, so
            // the field then refers only to the new window.
            if (window != null && window.IsActive)
            {
                window.Close();
                window = null;
            }
            // Closing the wait window from its callback sends the user home.
            window = new QrCodeWaitWindow(() => { OnGoHomeRequest(); });
            dataContext = new QrcodeWaitDataContext();
            window.DataContext = dataContext;
            // Owned by the main window so that it stays above it.
            window.Owner = Application.Current.MainWindow;
            window.Show();
        }

        private void OnMessage(object sender, MessageEventArgs args)
        {
            //回调路由
            DispatcherHelper.UIDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                try
                {
                    var data = System.Text.Encoding.UTF8.GetString(args.RawData);
                    FTLog.Instance.WriteLog(@"QrcodeWait.cs, 回调信息:" + data);
                    // Any exception while decoding or handling the callback lands in the catch
                    // below, which prompts and sends the user home.
                    var scanBackData = JsonDeal.JsonToObject<WeChatCallBackData<JiangSuMedicalInsuranceData<JiangSuMedicalInsuranceDrug>>>(data);
                    if (!IsDataRight(scanBackData))
                    {
                        return;
                    }
                    // Runs only after IsDataRight has passed, so the data is non-null with a code
                    // of 0 and a matching openId.
                    QrCodeDmn.Instance.ParseScanQrcodeBackData<JiangSuMedicalInsuranceData<JiangSuMedicalInsuranceDrug>, JiangSuMedicalInsuranceDrug>(scanBackData,scanBackData.data);

                    // 获取药品名称，进行勾选
                    var pcDrugList = ConvertDrugToPcDrug(scanBackData?.data?.drugList);
                    Messenger.Default.Send(pcDrugList, "SelectedDrugSubmit");

                    // 医保数据
                    MedicarePrescriptionBusinessDmn.Instance.data = scanBackData.data;
                    // getDoctor makes its web calls while this handler is still on the UI thread.
                    var getDoctorStatus = getDoctor();
                    if (getDoctorStatus != 0)
                    {
                        OnGetDoctorFailed(getDoctorStatus);
                        return;
                    }
                    // The doctor must be stored before OnNextRequest so the next step can read
                    // DoctorInfo.
                    SetFlowResource("DoctorInfo", doctor);
                    OnNextRequest();
                }
                catch (Exception ex)
                {
                    FTLog.Instance.WriteLog(@"QrcodeWait.cs, 回调信息解析异常", ex);
                    ShowGetDoctorPrompt("处理微信返回数据异常，请稍后重试！");
                }
            }));
        }

        #region AbsQrWaitBase
        /// <summary>
        /// Callbacks with the wrong type or openId are ignored silently and the wait goes on. A
        /// null payload or a non-zero code sends the user home.
        /// </summary>
        private bool IsDataRight<T>(WeChatCallBackData<JiangSuMedicalInsuranceData<T>> data)
        {
            if (data == null)
            {
                ShowGetDoctorPrompt("微信返回数据为空，请稍后重试！");
                return false;
            }
            // For example, a callback of type 2 while the flow expects type 1 is logged and
            // dropped, and the wait goes on.
            if (data.type != QrcodeDataType)
            {
                FTLog.Instance.WriteLog(string.Format("QrcodeWait.cs,  data.type=${0},QrcodeDataType=${1}", data.type, QrcodeDataType));
                return false;
            }
            // The callback openId must be non-empty and equal to the current user's openId.
            if (string.IsNullOrEmpty(data.openId) || data.openId != UserInfoDmn.Instance.openId)
            {
                FTLog.Instance.WriteLog("错误的openId 当前openId=$" + data.openId + ", 扫码openId=$" + UserInfoDmn.Instance.openId);
                return false;
            }
            // The code is checked last, so a non-zero code brings up a prompt only for a callback
            // whose type and openId already matched.
            if (data.code != 0)
            {
                ShowGetDoctorPrompt("微信处理异常，请稍后重试！");
                return false;
            }
            return true;
        }

        private void ShowGetDoctorPrompt(string promptStr)
        {
            // Exceptions are logged and dropped, since this method is also called from OnMessage's
            // own catch block.
            try
            {
                PromptWindow2.Instance.SetPromptText(promptStr, true);
                OnGoHomeRequest();
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog(@"QuickPrescriptionHomeControl,ShowGetDoctorPrompt", ex);
            }
        }
        /// <summary>
        /// Only logs. The step and its wait window stay in place.
        /// </summary>
        private void OnError(string errorMsg)
        {
            FTLog.Instance.WriteLog("QrcodeWait eventErrHandler info:" + errorMsg);
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Binding source for the wait window. CountDown is set from TimeNotifyEvent on each tick.
    /// </summary>
    internal class QrcodeWaitDataContext : ObservableObject
    {
        private int countDown;
        public int CountDown
        {
            get => countDown;
            set
            {
                countDown = value;
                RaisePropertyChanged(() => CountDown);
            }
        }
    }

   
}
