/*
 * Yes/no dialog owned by the main window. Setting DialogResult closes it and becomes the return
 * value of ShowDialog. Closing it any other way also makes ShowDialog return false.
 */
using System.Windows;

namespace LORVETRO.UI.View.Views.DTP
{
    /// <summary>
    /// 问诊结束后确认提交处方：确认返回 true，取消返回 false。
    /// </summary>
    public partial class ConfirmSubmitPrescription : Window
    {
        public ConfirmSubmitPrescription()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }

        private void ConfirmButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
