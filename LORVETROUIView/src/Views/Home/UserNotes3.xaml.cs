/*
 * Shows user notes with an optional real-name scan area. On load, if either flag is set, it
 * reveals the area and requests a fixed-type code, cached under the type followed by the source.
 * ShowQrcode, shared with MedicalInsuranceScanQrcode, resolves the code on a worker task and hands
 * it to the control on the UI thread. The scan callback stores the patient data but keeps the
 * window open, and Agree later checks the stored scan flag when registration is required.
 */
using LORVETRO.Common.Log;
using LORVETRO.Common.Utility;
using LORVETRO.Domain;
using LORVETRO.Domain.User;
using LORVETRO.Trade;
using LORVETRO.Trade.Interface;
using LORVETRO.Trade.WeChatSer.Entries;
using LORVETRO.Trade.WeChatSer.Entries.ResponeEntry;
using LORVETRO.UI.View.Views.Home.Control;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace LORVETRO.UI.View.Views.Home
{
    /// <summary>
    /// 用户须知。isShowQrcode 或 isRealNameRegister 时旁边显示实名登记二维码，扫码推送到达后患者资料写入领域数据并记下已扫码；
    /// isRealNameRegister 时须先扫码才能同意。同意返回 true，不同意返回 false。
    /// </summary>
    public partial class UserNotes3 : Window
    {
        /// <summary>
        /// 扫码签到码：type 为 QcCodeType.ConsultStoreScanSigin + 1，来源同医保首页。
        /// </summary>
        const string type = "2";
        /// <summary>
        /// Appended after type, this gives the cache key "211".
        /// </summary>
        const string source = "11";

        /// <summary>
        /// Both flags must be set before the window loads, because Window_Loaded reads them only
        /// that once.
        /// </summary>
        public bool isShowQrcode { get; set; }
        public bool isRealNameRegister { get; set; }

        public UserNotes3()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (isShowQrcode || isRealNameRegister)
            {
                scanArea.Visibility = Visibility.Visible;
                GetAndShowQrcode();
            }
        }

        private void QrCode_ReGet(object sender, RoutedEventArgs e)
        {
            GetAndShowQrcode();
        }

        private void GetAndShowQrcode()
        {
            var req = new WeChatCreateQcCodeReq();
            req.type = type;
            req.source = source;
            req.update = "0";
            req.storeId = RequestCachData.Instance.storeID;
            req.mac = RequestCachData.Instance.getCorrectMacOrDefault("");
            ShowQrcode(qrCode, req, type + source);
        }

        /// <summary>
        /// Fetches the code the way the JiangSu home page does: a still-valid cached code is used,
        /// otherwise one is asked from the WeChat service and cached. The control is then shown,
        /// which also opens the push channel; an empty Url makes it show its failure text.
        /// </summary>
        internal static void ShowQrcode(QrCodeControl2 qrCode, IRequestEntry req, string cacheKey)
        {
            // The cache lookup and the remote request run on a pool thread so the window stays
            // responsive while they wait.
            Task.Factory.StartNew(() =>
            {
                QrcodeData qrcodeData = QrCodeDmn.Instance.GetQrcodeCacheData(cacheKey);
                // When a new code is needed, the old cached entry is dropped first, so a failed
                // request leaves qrcodeData null rather than showing an outdated code.
                if (QrCodeDmn.Instance.IsNeedNew(cacheKey))
                {
                    qrcodeData = null;
                    Result<WCOAResult> result = null;
                    if (QrCodeDmn.Instance.GetQrcodeUrlFromRemote("ctrateQRCode2", req, out result))
                    {
                        // The code is stored with its expiry seconds and the current time. It is
                        // then read back from the cache, so the shown data always comes from the
                        // cache entry.
                        QrCodeDmn.Instance.AddOrUpdateQrcode(cacheKey, result.result.Url, result.result.ExpireSeconds, DateTime.Now, result.result.PicType);
                        qrcodeData = QrCodeDmn.Instance.GetQrcodeCacheData(cacheKey);
                    }
                }
                // The control is touched only through its dispatcher, because this code runs on a
                // pool thread.
                qrCode.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // When no code is available, PicType falls back to "0" and Url to null.
                    qrCode.PicType = qrcodeData?.PicType ?? "0";
                    qrCode.Url = qrcodeData?.QrcodeUrl;
                    // Toggling false and then true always passes through a hidden state, so an
                    // already shown control is shown afresh on re-get.
                    qrCode.IsShow = false;
                    qrCode.IsShow = true;
                }));
            });
        }

        /// <summary>
        /// 实名扫码推送：患者资料写入领域数据，记下已扫码。
        /// </summary>
        private void QrCode_ScanQrcodeCallBack(object sender, RoutedEventArgs e)
        {
            try
            {
                var data = JsonDeal.JsonToObject<WeChatCallBackData<WeChatCallBackBusinessDataBase<object>>>(((QrcodeCallBackRoutedEventArgs)e).data);
                // A missing openId leaves the earlier registration state untouched.
                if (data == null || string.IsNullOrEmpty(data.openId))
                {
                    FTLog.Instance.WriteLog("UserNotes3 扫码返回数据，获取微信用户信息失败");
                    return;
                }
                UserInfoDmn.Instance.openId = data.openId;
                QrCodeDmn.Instance.ParseScanQrcodeBackData(data, data.data);
                // This is the same singleton flag MedicalInsuranceScanQrcode sets, and
                // AgreeButton_Click checks it.
                UserInfoDmn.Instance.IsScaned = true;
                scanTip.Text = "已登记：" + UserInfoDmn.Instance.custName;
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog("UserNotes3 扫码返回数据，", ex);
            }
        }

        private void AgreeButton_Click(object sender, RoutedEventArgs e)
        {
            // Because IsScaned lives on the UserInfoDmn singleton, a scan recorded by another
            // window also satisfies this check.
            if (isRealNameRegister && !UserInfoDmn.Instance.IsScaned)
            {
                PromptWindow4.Modalinstance3.SetPromptText("请先扫码完成实名登记！", true, "确定", this);
                return;
            }
            DialogResult = true;
        }

        private void DisagreeButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Hiding the control closes the push channel.
            qrCode.IsShow = false;
        }
    }
}
