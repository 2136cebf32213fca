/*
 * Passive wait dialog. The caller pushes the countdown text through ShowCountDown and decides what
 * cancelling means through CancleBtnClickCallBack. The window never counts down or closes by
 * itself.
 */
using System;
using System.Windows;

namespace LORVETRO.UI.View.Views.Home
{
    /// <summary>
    /// 等待手机登记：显示剩余秒数，取消时回调 CancleBtnClickCallBack。
    /// </summary>
    public partial class PhoneRegistrationWaitWindow : Window
    {
        public Action CancleBtnClickCallBack;

        public PhoneRegistrationWaitWindow()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }

        public void ShowCountDown(string s)
        {
            countDown.Text = s;
        }

        private void CancleButton_Click(object sender, RoutedEventArgs e)
        {
            // With no callback assigned, the cancel button does nothing.
            if (CancleBtnClickCallBack != null)
            {
                CancleBtnClickCallBack();
            }
        }
    }
}
