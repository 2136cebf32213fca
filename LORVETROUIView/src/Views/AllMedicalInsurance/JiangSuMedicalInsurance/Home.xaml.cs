/*
 * Shows a QR code for the medical insurance consultation step and moves the flow on once a valid
 * scan callback arrives. InitResource clears the state and calls ShowQrcode. That method runs
 * GetQrcode on a pool thread, which tries the local QR cache first and otherwise asks the remote
 * service, then caches the result. The fetched Url is applied to the control on the UI thread. A
 * scan callback parses the JSON payload, stores the openId, and asks getDoctor for an online
 * doctor. If a doctor is found it sets flow resources and requests the next step; if not, it
 * returns home.
 */
using LORVETRO.Common.Log;
using FT = LORVETRO;
using LORVETRO.Common.Utility;
using LORVETRO.Domain;
using LORVETRO.Domain.Business;
using LORVETRO.Domain.User;
using LORVETRO.Trade;
using LORVETRO.Trade.APPMWebService.Entries;
using LORVETRO.Trade.APPMWebService.Entries.RequestEntry;
using LORVETRO.Trade.APPMWebService.Entries.ResponseEntry;
using LORVETRO.Trade.APPMWebServiceImp;
using LORVETRO.Trade.Interface;
using LORVETRO.Trade.WeChatSer.Entries;
using LORVETRO.Trade.WeChatSer.Entries.ResponeEntry;
using LORVETRO.UI.StepNode;
using LORVETRO.UI.View.Views.Home;
using LORVETRO.UI.View.Views.Home.Control;
using GalaSoft.MvvmLight.Threading;
using JalriNix;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace LORVETRO.UI.View.Views.AllMedicalInsurance.JiangSuMedicalInsurance
{
    /// <summary>
    /// Home.xaml 的交互逻辑
    /// </summary>
    public partial class Home : StepNodeBase
    {
        /// <summary>
        /// 类型
        /// </summary>
        const string type = "10";
        /// <summary>
        /// 来源
        /// </summary>
        const string source = "11";

        /// <summary>
        /// Written by GetQrcode on a background thread and read by ShowQrcode's dispatcher callback
        /// afterwards; null or empty means neither the cache nor the remote service supplied a
        /// code.
        /// </summary>
        string Url;

        /// <summary>
        /// Set by ClearResource, so a QR fetch that ends after the screen was left does not show
        /// the control again.
        /// </summary>
        bool isCleared;

        /// <summary>
        /// 二维码缓存键
        /// </summary>
        const string QRCODE_CACHE_KEY = "1011";

        /// <summary>
        /// Stored under the "QrcodeDataType" flow resource when a scan is accepted, for later steps
        /// to read.
        /// </summary>
        const int QrcodeBackDataType = 6;

        public Home()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 控件加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Control_Load(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 显示二维码
        /// </summary>
        private void ShowQrcode()
        {
            // GetQrcode makes blocking cache and network calls, so it runs on a pool thread to
            // keep the UI responsive while the code is fetched.
            Task.Factory.StartNew(() =>
            {
                GetQrcode();

                // Queued only after GetQrcode has finished, so Url holds the final value.
                // GetQrcode's return value is not checked, so the control is shown even when Url
                // is null.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (isCleared)
                    {
                        return;
                    }
                    qrCode.Url = Url;
                    // Width is derived from the 160 height by QrCodeDmn, while the height is
                    // fixed.
                    qrCode.Width = QrCodeDmn.Instance.GetQrCodeControlWidth(160);
                    qrCode.Height = 160;
                    // Toggling false then true gives the control a real false-to-true change even
                    // when it was already shown, so a repeated fetch (for example through
                    // QrCode_ReGet) is displayed again.
                    qrCode.IsShow = false;
                    qrCode.IsShow = true;
                }));
            });
        }

        /// <summary>
        /// 获取二维码
        /// </summary>
        /// <returns></returns>
        private bool GetQrcode()
        {
            try
            {
                // Reset first so a URL left over from an earlier call cannot be returned when both
                // the cache and the remote request fail.
                this.Url = null;
                // Cache first; the remote service is contacted only when there is no entry or its
                // URL is empty.
                var qrcodeData = QrCodeDmn.Instance.GetQrcodeCacheData(QRCODE_CACHE_KEY);
                if (qrcodeData != null)
                {
                    this.Url = qrcodeData.QrcodeUrl;
                    // PicType is a control property, so it must be set on the UI thread; Invoke
                    // waits until it is applied before continuing.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        qrCode.PicType = qrcodeData.PicType;
                    }));
                }

                if (!string.IsNullOrEmpty(this.Url))
                {
                    return true;
                }
                var req = new WeChatCreateQcCodeReq();
                req.type = type;
                req.source = source;
                req.update = "0";
                req.storeId = RequestCachData.Instance.storeID;
                req.mac = RequestCachData.Instance.getCorrectMacOrDefault("");

                Result<WCOAResult> result = null;
                // A false return stops here with Url still null. When it succeeds, result.result
                // is dereferenced directly; any exception that causes ends in the catch below.
                if (!QrCodeDmn.Instance.GetQrcodeUrlFromRemote("ctrateQRCode2", req, out result))
                {
                    return false;
                }
                if (string.IsNullOrEmpty(result.result.Url))
                {
                    return false;
                }
                this.Url = result.result.Url;

                this.Dispatcher.Invoke(new Action(() =>
                {
                    qrCode.PicType = result.result.PicType;
                }));

                // Caches the new URL with its ExpireSeconds and the current time, so later calls
                // within that lifetime take the cache path at the top.
                QrCodeDmn.Instance.AddOrUpdateQrcode(QRCODE_CACHE_KEY,
                    result.result.Url, result.result.ExpireSeconds, DateTime.Now, result.result.PicType);

                return true;
            }
            catch (Exception ex)
            {
                // Any exception is logged and the method returns false.
                FT.Common.Log.FTLog.Instance.WriteLog("医保问诊获取二维码失败", ex);
            }
            return false;
        }

        /// <summary>
        /// 扫描医保开方消息推送二维码回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void qrCode_ScanQrcodeCallBack(object sender, RoutedEventArgs e)
        {
            try
            {
                // If e is not a QrcodeCallBackRoutedEventArgs, the cast throws and the catch below
                // logs it.
                var data = ((QrcodeCallBackRoutedEventArgs)e).data;

                var yibaoQRCodeDataEntry = JsonDeal.JsonToObject<WeChatCallBackData<JiangSuMedicalInsuranceData<JiangSuMedicalInsuranceDrug>>>(data);
                // A payload that does not parse, or that has no openId, is logged and ignored, and
                // the QR screen stays as it is.
                if (yibaoQRCodeDataEntry == null||string.IsNullOrEmpty(yibaoQRCodeDataEntry.openId))
                {
                    FT.Common.Log.FTLog.Instance.WriteLog("d模式医保二维码返回数据，获取微信用户信息失败");
                    return;
                }
                // Only type 0 is accepted; any other value is logged and ignored.
                if (yibaoQRCodeDataEntry.type != 0)
                {
                    FT.Common.Log.FTLog.Instance.WriteLog("d模式医保二维码返回数据，错误的type");
                    return;
                }
                // Stored before the doctor lookup, so it stays set even when no doctor is found
                // and the flow returns home.
                UserInfoDmn.Instance.openId = yibaoQRCodeDataEntry.openId;

                // Blocks on remote calls; when it fails it has already shown its own prompt, and
                // it returns null.
                DoctorInfo doctorInfo = getDoctor();
                DispatcherHelper.UIDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Action)delegate ()
                {
                    if (doctorInfo==null)
                    {
                        // With no doctor the flow goes home instead of continuing.
                        this.OnGoHomeRequest();
                        return;
                    }

                    //预写入mac，以便后续流程，如入组、评价操作。
                    SetFlowResource("IsHaveMac", true);
                    // Both flow resources are set before OnNextRequest so the next step can read
                    // them.
                    SetFlowResource("QrcodeDataType", QrcodeBackDataType);
                    this.OnNextRequest();
                });
            }
            catch (Exception ex)
            {
                FT.Common.Log.FTLog.Instance.WriteLog("d模式医保二维码返回数据，", ex);
            }
        }

        /// <summary>
        /// isCleared must be reset before ShowQrcode, or the fetch's UI callback would return early
        /// and never show the code.
        /// </summary>
        public override void InitResource()
        {
            base.InitResource();
            isCleared = false;
            Url = null;
            ShowQrcode();
        }

        /// <summary>
        /// Setting isCleared makes any fetch still in progress skip displaying; hiding is queued
        /// with BeginInvoke so this call does not wait on the UI thread.
        /// </summary>
        public override void ClearResource()
        {
            base.ClearResource();
            isCleared = true;
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                qrCode.IsShow = false;
            }));
        }

        /// <summary>
        /// Reuses ShowQrcode, so a cached URL is shown again if one exists; the remote service is
        /// contacted only when the cache has nothing usable.
        /// </summary>
        private void QrCode_ReGet(object sender, RoutedEventArgs e)
        {
            ShowQrcode();
        }


        /// <summary>
        /// Three steps: list the online doctors, let APPMWebService pick one, then fetch that
        /// doctor's details. Any failure or exception shows a prompt on the UI thread and returns
        /// null.
        /// </summary>
        private DoctorInfo getDoctor()
        {
            try
            {
                List<DoctorStatus> doctorStatusList = new List<DoctorStatus>();
                // long.Parse throws on a non-numeric or null storeID; the catch turns that into
                // the failure prompt and null.
                GetDoctorsReq req = new GetDoctorsReq { type = 1, online = 1, storeId = long.Parse(RequestCachData.Instance.storeID) };
                int ret = APPMWebService.Instance.GetDocrotStatus("getYibaoDoctors", req, ref doctorStatusList);
                if (ret != 0)
                {
                    DispatcherHelper.UIDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Action)delegate ()
                    {
                        PromptWindow2.Instance.SetPromptText("获取医生失败，请重新扫码咨询。");
                    });
                    return null;
                }
                //没有在线医生
                if (doctorStatusList==null||doctorStatusList.Count == 0)
                {
                    DispatcherHelper.UIDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Action)delegate ()
                    {
                        PromptWindow2.Instance.SetPromptText("没有医生在线。");
                    });
                    return null;
                }

                // Only the chosen doctor's account is passed on to the detail lookup.
                DoctorStatus doctor = APPMWebService.Instance.SelectOnlineDoctor(doctorStatusList);
                List<DoctorInfo> doctorList = new List<DoctorInfo>();
                List<string> doctorIds = new List<string> { doctor.account };
                // A non-zero return code, a null list and an empty list are all treated as
                // failure.
                if (APPMWebService.Instance.GetDoctorsDetails<DoctorInfo>(doctorIds, ref doctorList) != 0 || doctorList == null || doctorList.Count == 0)
                {
                    DispatcherHelper.UIDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Action)delegate ()
                    {
                        PromptWindow2.Instance.SetPromptText("获取医生失败，请重新扫码咨询。");
                    });
                    return null;
                }
                // Only the first detail entry is used, even if more come back.
                return doctorList[0];
            }
            catch (Exception ex)
            {
                FT.Common.Log.FTLog.Instance.WriteLog("d模式医生获取医生失败：", ex);
                DispatcherHelper.UIDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Action)delegate ()
                {
                    PromptWindow2.Instance.SetPromptText("获取医生失败，请重新扫码咨询。");
                });
            }
            return null;
        }

        private void Border_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }
    }
}
