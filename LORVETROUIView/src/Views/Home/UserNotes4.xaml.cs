/*
 * Plain agree/disagree notes dialog owned by the main window. It reads and writes no shared state,
 * and closing it without a button also makes ShowDialog return false.
 */
using System.Windows;

namespace LORVETRO.UI.View.Views.Home
{
    /// <summary>
    /// 用户须知（处方审核）：同意返回 true，不同意返回 false。
    /// </summary>
    public partial class UserNotes4 : Window
    {
        public UserNotes4()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }

        private void AgreeButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void DisagreeButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
