/*
 * Shows one of two QR code panels inside a popup, selected by the integer ShowStatus, together
 * with a queue count and an expected time. Source1 and Source2 feed the Image elements qrcode_1
 * and qrcode_2 whenever they change, and ShowStatusChange assigns them again when a panel opens,
 * so an image set earlier is still applied. QueueCount and ExpectTime are written to their text
 * blocks as plain integers. The close button hides nothing itself; it raises a bubbling CloseClick
 * event stamped with the click time and leaves the host to change ShowStatus.
 */
using LORVETRO.Common.Log;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LORVETRO.UI.View.Views.Home
{
    /// <summary>
    /// QrCodeControl.xaml 的交互逻辑
    /// </summary>
    public partial class QrCodeControl : UserControl
    {
        public QrCodeControl()
        {
            InitializeComponent();
        }

        #region 扫码状态 借用 ShowStatus 这个属性名
        /// <summary>
        /// 扫码状态
        /// 0不显示
        /// 1非共享口扫码去推送队列
        /// 2扫共享源头口ID再扫签到码 签到
        /// </summary>
        public int ShowStatus
        {
            get { return (int)GetValue(ShowStatusProperty); }
            set { SetValue(ShowStatusProperty, value); }
        }
        // Using a DependencyProperty as the backing store for ShowStatus.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ShowStatusProperty =
            DependencyProperty.Register("ShowStatus",
            typeof(int), typeof(QrCodeControl), new PropertyMetadata(0, new PropertyChangedCallback(ShowStatusChange)));
        /// <summary>
        /// Only 1 and 2 open the popup. Zero and any other value, negative ones included, collapse
        /// both panels and the control and close the popup. Exceptions are logged and not rethrown.
        /// </summary>
        private static void ShowStatusChange(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                QrCodeControl control = sender as QrCodeControl;
                if (control != null)
                {
                    if (control.ShowStatus == 1)
                    {
                        // Assigned here as well as in Source1Change, so the current image is shown
                        // even if Source1 was set while the panel was closed.
                        control.qrcode_1.Source = control.Source1;
                        control.ScanModePopupGrid_1.Visibility = Visibility.Visible;
                        control.ScanModePopupGrid_2.Visibility = Visibility.Collapsed;
                        control.Visibility = Visibility.Visible;
                        control.qrcode_poput.IsOpen = true;
                    }
                    else if (control.ShowStatus == 2)
                    {
                        // Clearing first means the next assignment always changes the Image's
                        // Source, even when Source2 is the same object already shown.
                        control.qrcode_2.Source = null;
                        control.qrcode_2.Source = control.Source2;
                        control.ScanModePopupGrid_1.Visibility = Visibility.Collapsed;
                        control.ScanModePopupGrid_2.Visibility = Visibility.Visible;
                        control.Visibility = Visibility.Visible;
                        control.qrcode_poput.IsOpen = true;
                    }
                    else
                    {
                        control.ScanModePopupGrid_1.Visibility = Visibility.Collapsed;
                        control.ScanModePopupGrid_2.Visibility = Visibility.Collapsed;
                        control.Visibility = Visibility.Collapsed;
                        control.qrcode_poput.IsOpen = false;
                    }
                }
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog("咨询中二维码 异常", ex, FTLogTypeEnum.NLog);
            }
        }
        #endregion

        public ImageSource Source1
        {
            get { return (ImageSource)GetValue(Source1Property); }
            set { SetValue(Source1Property, value); }
        }
        // Using a DependencyProperty as the backing store for Source1.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty Source1Property =
            DependencyProperty.Register("Source1", typeof(ImageSource), typeof(QrCodeControl), new PropertyMetadata(null, new PropertyChangedCallback(Source1Change)));
        /// <summary>
        /// Updates the image even while the popup is closed; ShowStatusChange assigns it again when
        /// panel 1 opens.
        /// </summary>
        private static void Source1Change(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            QrCodeControl control = sender as QrCodeControl;
            if (control != null)
            {
                control.qrcode_1.Source = control.Source1;
            }
        }


        public ImageSource Source2
        {
            get { return (ImageSource)GetValue(Source2Property); }
            set { SetValue(Source2Property, value); }
        }
        // Using a DependencyProperty as the backing store for Source2.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty Source2Property =
            DependencyProperty.Register("Source2", typeof(ImageSource), typeof(QrCodeControl), new PropertyMetadata(null, new PropertyChangedCallback(Source2Change)));
        private static void Source2Change(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            QrCodeControl control = sender as QrCodeControl;
            if (control != null)
            {
                control.qrcode_2.Source = control.Source2;
            }
        }

        #region QueueCount 排队数量
        /// <summary>
        /// 排队数量
        /// </summary>
        public int QueueCount
        {
            get { return (int)GetValue(QueueCountProperty); }
            set { SetValue(QueueCountProperty, value); }
        }
        // Using a DependencyProperty as the backing store for QueueCount.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty QueueCountProperty =
            DependencyProperty.Register("QueueCount",
            typeof(int), typeof(QrCodeControl), new PropertyMetadata(0, new PropertyChangedCallback(QueueCountChange)));
        /// <summary>
        /// WPF does not run this callback for the default 0, so the text block is not written by
        /// this code until QueueCount first takes another value.
        /// </summary>
        private static void QueueCountChange(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            QrCodeControl control = sender as QrCodeControl;
            if (control != null)
            {
                control.queueCount.Text = control.QueueCount.ToString();
            }
        }
        /// <summary>
        /// Writes both numbers in one step from the current property values; it does not open or
        /// close the popup.
        /// </summary>
        private static void SetCountAndTime(QrCodeControl control)
        {
            control.queueCount.Text = control.QueueCount.ToString();
            control.expectTime.Text = control.ExpectTime.ToString();
        }
        #endregion

        #region ExpectTime 预计时间
        /// <summary>
        /// 预计时间
        /// </summary>
        public int ExpectTime
        {
            get { return (int)GetValue(ExpectTimeProperty); }
            set { SetValue(ExpectTimeProperty, value); }
        }
        // Using a DependencyProperty as the backing store for ExpectTime.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ExpectTimeProperty =
            DependencyProperty.Register("ExpectTime",
            typeof(int), typeof(QrCodeControl), new PropertyMetadata(0, new PropertyChangedCallback(ExpectTimeChange)));
        /// <summary>
        /// Shown as the bare integer with no unit or formatting applied here; as with QueueCount,
        /// the default 0 never reaches the text block through this callback.
        /// </summary>
        private static void ExpectTimeChange(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            QrCodeControl control = sender as QrCodeControl;
            if (control != null)
            {
                control.expectTime.Text = control.ExpectTime.ToString();
            }
        }

        #endregion


        #region CloseClickRoutedEvent

        public event RoutedEventHandler CloseClick
        {
            add { this.AddHandler(CloseClickRoutedEvent, value); }
            remove { this.RemoveHandler(CloseClickRoutedEvent, value); }
        }

        // Using a RoutedEvent for the Bound event
        public static readonly RoutedEvent CloseClickRoutedEvent =
            EventManager.RegisterRoutedEvent("CloseClick", RoutingStrategy.Bubble, typeof(EventHandler<ReportTimeRoutedEventArgs>), typeof(QrCodeControl));

        /// <summary>
        /// ClickTime is local time taken from DateTime.Now. The event bubbles from this control,
        /// and neither ShowStatus nor the popup is changed here.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ReportTimeRoutedEventArgs args = new ReportTimeRoutedEventArgs(QrCodeControl.CloseClickRoutedEvent, this);
            args.ClickTime = DateTime.Now;
            this.RaiseEvent(args);
        }
        #endregion
    }
}
