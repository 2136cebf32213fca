/*
 * Adds scan mode to QrCodeControl. Setting IsShow to true anchors the popup to the main window,
 * fetches a fresh code image and opens the push connection with OnScan as its message handler.
 * Either value then sets ShowStatus, which the getter reads back as shown when it equals 2. OnScan
 * decodes each pushed message and raises the bubbling ScanQrcodeCallBack event through the
 * dispatcher.
 */
using System;
using System.Text;
using System.Windows;
using LORVETRO.Common.Log;
using LORVETRO.Common.Utility;
using LORVETRO.Domain;
using LORVETRO.Trade;
using LORVETRO.Trade.Interface;
using LORVETRO.Trade.ReciveSerImp;
using LORVETRO.Trade.WeChatSer.Entries;
using LORVETRO.Trade.WeChatSer.Entries.ResponeEntry;
using LORVETRO.UI.View.Views.Home.Control;

namespace LORVETRO.UI.View.Views.Home
{
    /// <summary>
    /// 扫码模式：IsShow 为 true 时按 Type、Source 从公众号服务取二维码在主窗口中央的弹出框中显示，并连接推送通道；
    /// 扫码结果推送到达时触发 ScanQrcodeCallBack，data.rawData 为推送的原始文本。
    /// </summary>
    public partial class QrCodeControl
    {
        public bool IsShowIcon { get; set; }
        public int Type { get; set; }
        public int Source { get; set; }

        public bool IsShow
        {
            get { return ShowStatus == 2; }
            set
            {
                // Setting false neither fetches nor connects; it only resets ShowStatus to 0.
                if (value)
                {
                    qrcode_poput.PlacementTarget = Application.Current.MainWindow;
                    // Runs on the setter's thread and waits for the remote reply; a failed fetch
                    // assigns null.
                    Source2 = GetQrcode();
                    HttpWebRevImp.Instance.ConnectWs(OnScan, status => FTLog.Instance.WriteLog("QrCodeControl ConnectWs " + status), true);
                }
                ShowStatus = value ? 2 : 0;
            }
        }

        private System.Windows.Media.ImageSource GetQrcode()
        {
            WeChatCreateQcCodeReq req = new WeChatCreateQcCodeReq
            {
                type = Type.ToString(),
                source = Source.ToString(),
                update = "0",
                storeId = RequestCachData.Instance.storeID,
                mac = RequestCachData.Instance.getCorrectMacOrDefault("")
            };
            Result<WCOAResult> result;
            if (!QrCodeDmn.Instance.GetQrcodeUrlFromRemote("ctrateQRCode2", req, out result))
            {
                return null;
            }
            // With PicType "1", the returned Url is itself converted to the image. Any other value
            // treats Url as the text to encode into a 128 by 128 code.
            if (result.result.PicType == "1")
            {
                return ImageSourceHelper.ConvertStringToImage(result.result.Url);
            }
            if (!IsShowIcon)
            {
                return QrcodeHelper.CreateQrCode(result.result.Url, 128, 128);
            }
            // The WeChat icon is read from the resource assembly and handed to CreateIconQrcode
            // along with the Url.
            System.Drawing.Image icon = System.Drawing.Image.FromStream(Application.GetResourceStream(new Uri(
                "pack://application:,,,/FT.Resources.Images;component/Image/icon/wechat.png", UriKind.RelativeOrAbsolute)).Stream);
            return QrcodeHelper.CreateIconQrcode(result.result.Url, icon, 128, 128);
        }

        /// <summary>
        /// Bubble routing lets an enclosing window subscribe to this event from XAML.
        /// </summary>
        public static readonly RoutedEvent ScanQrcodeCallBackRoutedEvent =
            EventManager.RegisterRoutedEvent("ScanQrcodeCallBack", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(QrCodeControl));

        public event RoutedEventHandler ScanQrcodeCallBack
        {
            add { this.AddHandler(ScanQrcodeCallBackRoutedEvent, value); }
            remove { this.RemoveHandler(ScanQrcodeCallBackRoutedEvent, value); }
        }

        private void OnScan(object sender, WebSocketSharp.MessageEventArgs e)
        {
            // Decoding happens on the receiving thread, so only the resulting string is carried
            // over to the UI thread.
            string text = Encoding.UTF8.GetString(e.RawData);
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                ScanQrcodeCallBackRoutedEventArgs args = new ScanQrcodeCallBackRoutedEventArgs(ScanQrcodeCallBackRoutedEvent, this);
                // Only rawData is filled; handlers parse the payload themselves.
                args.data = new WeChatCallBackData<object> { rawData = text };
                this.RaiseEvent(args);
            }));
        }
    }
}
