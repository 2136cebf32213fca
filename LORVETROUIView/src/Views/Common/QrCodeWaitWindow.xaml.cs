using System;
using System.Windows;

namespace LORVETRO.UI.View.Views.Common
{
    /// <summary>
    /// 等待扫码后的手机填写：显示 DataContext 的 CountDown；点关闭时关窗并调用 onClose。
    /// </summary>
    public partial class QrCodeWaitWindow : Window
    {
        private Action onClose;

        public QrCodeWaitWindow(Action onClose)
        {
            InitializeComponent();
            this.onClose = onClose;
        }

        /// <summary>
        /// onClose runs only for the user's close, not for a Close from the step's ClearResource.
        /// </summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
            onClose();
        }
    }
}
