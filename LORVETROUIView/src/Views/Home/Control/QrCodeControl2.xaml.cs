/*
 * Displays a QR code for a bound Url and relays messages from a websocket connection as a bubbling
 * ScanQrcodeCallBack event. Dependency property callbacks drive the control: changing Url, PicType
 * or IsShowIcon redraws through ShowQrcode. Turning IsShow on redraws, opens the connection
 * through HttpWebRevImp.Instance and makes the control visible; turning it off closes the
 * connection and collapses the control. Every redraw first runs Init, which hides the code image
 * and all failure elements, and then shows either the image or a failure panel. Socket callbacks
 * are posted to the UI dispatcher before they touch elements or raise events, and the retry button
 * raises ReGet so a host can react.
 */
using LORVETRO.Common.Log;
using LORVETRO.Common.Utility;
using LORVETRO.Trade.ReciveSerImp;
using GalaSoft.MvvmLight.Ioc;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using LORVETRO.Domain;

namespace LORVETRO.UI.View.Views.Home.Control
{
    /// <summary>
    /// QrCodeControl2.xaml 的交互逻辑
    /// </summary>
    public partial class QrCodeControl2 : UserControl
    {
        public QrCodeControl2()
        {
            InitializeComponent();
        }

        #region 扫码回调
        /// <summary>
        /// 二维码数据
        /// </summary>
        private static Dictionary<string, QrcodeData> qrCodeDatas = new Dictionary<string, QrcodeData>();
        /// <summary>
        /// Static, so one lock is shared by every instance of the control; it serializes the
        /// decode-and-raise step in PraseWsClientMessage.
        /// </summary>
        private static object SyncRoot = new object();
        #endregion

        #region 教程绑定

        /// <summary>
        /// 是否已连接微信
        /// </summary>
        public bool HaveMac
        {
            // Defaults to false and is read only when IsShow turns true, where it is passed to
            // ConnectWs; changing it while the control is shown does not reconnect.
            get { return (bool)GetValue(HaveMacProperty); }
            set { SetValue(HaveMacProperty, value); }
        }
        // Using a DependencyProperty as the backing store for HaveMac.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty HaveMacProperty =
            DependencyProperty.Register("HaveMac",
        typeof(bool), typeof(QrCodeControl2), new PropertyMetadata(false));

        public string Url
        {
            // Setting this runs OnSetUrl, which redraws immediately whether or not IsShow is true;
            // assigning the same string again raises no change and so does not redraw.
            get { return (string)GetValue(UrlProperty); }
            set { SetValue(UrlProperty, value); }
        }
        // Using a DependencyProperty as the backing store for Url.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty UrlProperty =
            DependencyProperty.Register("Url",
        typeof(string), typeof(QrCodeControl2), new PropertyMetadata(null,OnSetUrl));

        /// <summary>
        /// Defaults to "0". Only the value "1" changes behaviour: ShowQrcode then hands Url to
        /// ImageSourceHelper as image data instead of encoding it as a QR code. Any other value,
        /// null included, falls through to QR generation.
        /// </summary>
        public string PicType
        {
            get { return (string)GetValue(PicTypeProperty); }
            set { SetValue(PicTypeProperty, value); }
        }
        public static readonly DependencyProperty PicTypeProperty =
                DependencyProperty.Register("PicType",typeof(string), typeof(QrCodeControl2),
                new PropertyMetadata("0",OnPicTypeChanged));
        /// <summary>
        /// Like OnSetUrl, this redraws without checking IsShow, using the current Url and
        /// IsShowIcon.
        /// </summary>
        private static  void OnPicTypeChanged(  DependencyObject sender,DependencyPropertyChangedEventArgs e)
        {
            QrCodeControl2 control = sender as QrCodeControl2;
            if(control != null)
            {
                // Renders Url again, now read with the new PicType.
                control.ShowQrcode(control.Url,control.IsShowIcon);
            }
        }

        private static void OnSetUrl(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            QrCodeControl2 control = sender as QrCodeControl2;
            if(control != null)
            {
                // e.NewValue is the new Url; when it is null this passes null, and ShowQrcode then
                // shows the fail panel.
                control.ShowQrcode(e.NewValue?.ToString(), control.IsShowIcon);
            }
        }

        /// <summary>
        /// 是否要显示
        /// </summary>
        public bool IsShow
        {
            get { return (bool)GetValue(IsShowProperty); }
            set { SetValue(IsShowProperty, value); }
        }
        // Using a DependencyProperty as the backing store for IsShow.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsShowProperty =
            DependencyProperty.Register("IsShow",
        typeof(bool), typeof(QrCodeControl2), new PropertyMetadata(false, OnShow));

        /// <summary>
        /// Runs only when IsShow actually changes. True redraws, connects and then makes the
        /// control visible; false closes the connection and then collapses the control.
        /// </summary>
        private static void OnShow(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            QrCodeControl2 qrCodeControl = sender as QrCodeControl2;
            if (qrCodeControl != null)
            {
                // Cleared up front so a connection failure from an earlier showing does not
                // linger; on the true branch ShowQrcode's Init clears it again.
                qrCodeControl.failConnection.Visibility = Visibility.Collapsed;
                if (qrCodeControl.IsShow)
                {
                    qrCodeControl.ShowQrcode(qrCodeControl.Url, qrCodeControl.IsShowIcon);
                    // The two branches differ only in the flag, so the socket is opened with the
                    // current value of HaveMac.
                    if (qrCodeControl.HaveMac)
                    {
                        qrCodeControl.ConnectWs(true);
                    }
                    else
                    {
                        qrCodeControl.ConnectWs(false);
                    }
                    qrCodeControl.Visibility = Visibility.Visible;
                } else
                {
                    // Closes the connection on the shared HttpWebRevImp.Instance before the
                    // control is hidden.
                    qrCodeControl.CloseWs();
                    qrCodeControl.Visibility = Visibility.Collapsed;
                }
                
            }
        }

        /// <summary>
        /// 是否显示Icon
        /// </summary>
        public bool IsShowIcon
        {
            get { return (bool)GetValue(IsShowIconProperty); }
            set { SetValue(IsShowIconProperty, value); }
        }
        // Using a DependencyProperty as the backing store for IsShowIcon.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsShowIconProperty =
            DependencyProperty.Register("IsShowIcon",
        typeof(bool), typeof(QrCodeControl2), new PropertyMetadata(true, OnIsShowIconChanged));

        /// <summary>
        /// Redraws only while IsShow is true; while hidden, the new value takes effect at the next
        /// showing, because OnShow redraws with the current IsShowIcon.
        /// </summary>
        private static void OnIsShowIconChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            QrCodeControl2 qrCodeControl = sender as QrCodeControl2;
            if (qrCodeControl != null)
            {
                if (qrCodeControl.IsShow)
                {
                    qrCodeControl.ShowQrcode(qrCodeControl.Url, qrCodeControl.IsShowIcon);
                }
            }
        }
        #endregion

        #region ScanQrcodeCallBackRoutedEvent

        public event RoutedEventHandler ScanQrcodeCallBack
        {
            add { this.AddHandler(ScanQrcodeCallBackRoutedEvent, value); }
            remove { this.RemoveHandler(ScanQrcodeCallBackRoutedEvent, value); }
        }

        // Using a RoutedEvent for the Bound event
        public static readonly RoutedEvent ScanQrcodeCallBackRoutedEvent =
            EventManager.RegisterRoutedEvent("ScanQrcodeCallBack", RoutingStrategy.Bubble, typeof(EventHandler<RoutedEventArgs>), typeof(QrCodeControl2));

        /// <summary>
        /// Wraps the payload in QrcodeCallBackRoutedEventArgs and raises ScanQrcodeCallBack, which
        /// bubbles to ancestors; data is null when decoding failed in PraseWsClientMessage.
        /// </summary>
        private void SendData(string data)
        {
            QrcodeCallBackRoutedEventArgs args = new QrcodeCallBackRoutedEventArgs(QrCodeControl2.ScanQrcodeCallBackRoutedEvent, this);
            args.data = data;
            this.RaiseEvent(args);
        }

        /// <summary>
        /// Read only by ShowFailGetQrcode and ShowFailConnection; it defaults to false, so the
        /// retry button stays collapsed unless a host enables it.
        /// </summary>
        public bool IsShowReGetButton
        {
            get { return (bool)GetValue(IsShowReGetButtonProperty); }
            set { SetValue(IsShowReGetButtonProperty, value); }
        }
        // Using a DependencyProperty as the backing store for IsShowReGetButton.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsShowReGetButtonProperty =
            DependencyProperty.Register("IsShowReGetButton",
        typeof(bool), typeof(QrCodeControl2), new PropertyMetadata(false));



        public event RoutedEventHandler ReGet
        {
            add { this.AddHandler(ReGetRoutedEvent, value); }
            remove { this.RemoveHandler(ReGetRoutedEvent, value); }
        }

        // Using a RoutedEvent for the Bound event
        public static readonly RoutedEvent ReGetRoutedEvent =
            EventManager.RegisterRoutedEvent("ReGet", RoutingStrategy.Bubble, typeof(EventHandler<RoutedEventArgs>), typeof(QrCodeControl2));


        #endregion

        /// <summary>
        /// Passes two callbacks to HttpWebRevImp.Instance.ConnectWs: incoming messages go to
        /// PraseWsClientMessage, and status strings go to the second delegate. Only exceptions
        /// thrown synchronously by the call are caught and logged here; the callbacks run later,
        /// and each posts its work to the dispatcher.
        /// </summary>
        private void ConnectWs(bool IsHaveMac)
        {
            try
            {
                HttpWebRevImp.Instance.ConnectWs(delegate (object s, WebSocketSharp.MessageEventArgs ea)
                {
                    PraseWsClientMessage(ea);
                },
                delegate (string status)
                {
                    // Posted to the dispatcher because this handler changes UI elements; every
                    // status string is logged before it is checked.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        FTLog.Instance.WriteLog("QrCodeControl2 ConnectWs eventErrHandler info:" + status, FTLogTypeEnum.NLog);
                        // Status "0" leaves the display unchanged. Status "1" shows the connection
                        // failure panel, plus the retry button if it is enabled, and hides the
                        // code. Any other value is only logged.
                        if(status == "0")
                        {
                            //连接成功
                        } else if(status == "1")
                        {
                            ShowFailConnection();
                            this.qrcode.Visibility = Visibility.Hidden;
                        }
                    }));
                }
            , IsHaveMac);
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog(ex.Message, FTLogTypeEnum.NLog);
            }
        }

        public void CloseWs()
        {
            HttpWebRevImp.Instance.Close();
        }

        /// <summary>
        /// Posts its work with BeginInvoke, so it returns at once and the routed event is raised
        /// later on the UI thread.
        /// </summary>
        private void PraseWsClientMessage(WebSocketSharp.MessageEventArgs ea)
        {

            //下面必须通过disprarch类将这个任务提交给ui线程来执行
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                lock (SyncRoot)
                {
                    string rspMsg = null;
                    try
                    {
                        // RawData is read as UTF-8. If this throws, rspMsg stays null and a
                        // shorter line is logged, but SendData below still raises the event, with
                        // null data.
                        rspMsg = Encoding.UTF8.GetString(ea.RawData);
                        FTLog.Instance.WriteLog("FT.UI.View.Views.Home.Control.QrCodeControl2，回调信息:" + rspMsg, FTLogTypeEnum.NLog);
                    }
                    catch(Exception)
                    {
                        FTLog.Instance.WriteLog("FT.UI.View.Views.Home.Control.QrCodeControl2，收到回调信息,", FTLogTypeEnum.NLog);
                    }
                    SendData(rspMsg);
                }
            }));
        }

      

        /// <summary>
        /// Redraws the code image from url, or shows the fail panel when url is null or empty.
        /// isShowIcon picks between a plain code and one with the icon overlay.
        /// </summary>
        private void ShowQrcode(string url,bool isShowIcon)
        {
            try
            {
                // Resetting first means every outcome starts from a hidden image and no failure
                // panels, so only the branch taken below decides what becomes visible.
                Init();
                if (!string.IsNullOrEmpty(url))
                {
                    // In this branch isShowIcon is ignored and nothing is encoded; the string
                    // itself is converted to the image.
                    if (PicType == "1")
                    {
                        qrcode.Source = ImageSourceHelper.ConvertStringToImage(url);
                    }
                    else
                    if (isShowIcon)
                    {
                        // The icon is loaded from the pack resource on every render; the stream
                        // and image are disposed once the code is drawn.
                        using (Stream stream = Application.GetResourceStream(new Uri(
                            "pack://application:,,,/FT.Resources.Images;component/Image/icon/wechat.png",
                            UriKind.RelativeOrAbsolute)).Stream)
                        using (System.Drawing.Image image = System.Drawing.Image.FromStream(stream))
                        {
                            // Both generated variants ask QrcodeHelper for a code of size 128 by
                            // 128, so the icon version matches the plain one.
                            qrcode.Source = QrcodeHelper.CreateIconQrcode(url,
                                image, 128, 128);
                        }
                    }
                    else
                    {
                        qrcode.Source = QrcodeHelper.CreateQrCode(url, 128, 128);
                    }
                    // Reached only when an image source was assigned without an exception.
                    qrcode.Visibility = Visibility.Visible;
                }
                else
                {
                    // Null or empty url shows the fail panel, and the retry button if
                    // IsShowReGetButton is true.
                    ShowFailGetQrcode();
                }

            }
            catch (Exception ex)
            {
                // Any exception while drawing is logged and swallowed; because Init already ran,
                // the image stays hidden and no failure panel is shown.
                FTLog.Instance.WriteLog("FT.UI.View.Views.Home.Control.QrCodeControl2，ShowIcon", ex, FTLogTypeEnum.NLog);

            }

        }

        /// <summary>
        /// Resets to a blank state: the image is Hidden, so it keeps its layout space, while the
        /// failure panels and retry button are Collapsed.
        /// </summary>
        private void Init()
        {
            this.qrcode.Visibility = Visibility.Hidden;
            failConnection.Visibility = Visibility.Collapsed;
            fail.Visibility = Visibility.Collapsed;
            reGetBtn.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Used when there is no url to draw; the retry button appears only if IsShowReGetButton is
        /// true.
        /// </summary>
        private void ShowFailGetQrcode()
        {
            fail.Visibility = Visibility.Visible;
            if (IsShowReGetButton)
            {
                reGetBtn.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Used for status "1" from the socket; it shows the same retry button under the same
        /// condition as ShowFailGetQrcode.
        /// </summary>
        private void ShowFailConnection()
        {
            failConnection.Visibility = Visibility.Visible;
            if (IsShowReGetButton)
            {
                reGetBtn.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Clears the display and raises ReGet, which bubbles. The control fetches nothing itself,
        /// so the code reappears only when a host sets a different Url or shows the control again.
        /// </summary>
        private void ReGetBtn_Click(object sender, RoutedEventArgs e)
        {
            Init();
            var clickArg = new RoutedEventArgs(ReGetRoutedEvent,this);
            this.RaiseEvent(clickArg);
        }
    }
}
