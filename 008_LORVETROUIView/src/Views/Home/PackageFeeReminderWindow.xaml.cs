using LORVETRO.Domain.Store;
using System;
using System.Windows;

namespace LORVETRO.UI.View.Views.Home
{
    /// <summary>
    /// 套餐余量提醒：剩余次数低于提醒阈值。还能咨询时问是否继续（继续返回 true），否则只能返回（false）。
    /// </summary>
    public partial class PackageFeeReminderWindow : Window
    {
        public PackageFeeReminderWindow()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            StoreERPInfo info = StoreInfoDmn.Instance.storeERPInfo;
            bool canContinue = ReminderOfArrearsWindow.CanContinue();
            content.Text = string.Format("本店套餐剩余 {0} 次（共 {1} 次）。", Math.Max(info.totalCount - info.usedCount, 0), info.totalCount)
                + (canContinue ? "是否继续咨询？" : "套餐次数已用完，请联系管理员续费。");
            continueBtn.Visibility = canContinue ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// For stores whose usage is counted, prompts when the remaining count is below the
        /// threshold. The comparison is written out here because 004's threshold link
        /// (IsUsedCountOverThresholdStrategy) is internal to that assembly.
        /// </summary>
        public static bool IsPrompt()
        {
            StoreERPInfo info = StoreInfoDmn.Instance.storeERPInfo;
            return info.IsNeedCallErp && info.totalCount - info.usedCount < info.threshold;
        }

        private void ContinueButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
