/*
 * Warns about a store's remaining package count. IsPrompt decides whether the reminder applies.
 * The constructor builds the message from StoreInfoDmn's ERP info and asks
 * ReminderOfArrearsWindow.CanContinue whether the continue button should appear.
 */
using LORVETRO.Bussiness.Manager.BusiStrategy.CostControl;
using LORVETRO.Domain.Store;
using System.Collections.Generic;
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
            // The remaining count is clamped at zero: with totalCount 10 and usedCount 12, the
            // text shows 0 of 10 rather than -2.
            content.Text = string.Format("本店套餐剩余 {0} 次（共 {1} 次）。", Math.Max(info.totalCount - info.usedCount, 0), info.totalCount)
                + (canContinue ? "是否继续咨询？" : "套餐次数已用完，请联系管理员续费。");
            // With the button collapsed, Back is the only way out, and it returns false.
            continueBtn.Visibility = canContinue ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// For stores whose usage is counted, prompts when 004's threshold link lets the flow
        /// through, i.e. the remaining count is below the threshold.
        /// </summary>
        public static bool IsPrompt()
        {
            Dictionary<string, object> pairs = ReminderOfArrearsWindow.CostPairs();
            // message only fills the ref slot that Excute needs. Its payMode seed and anything
            // Excute writes back are not read here.
            string message = StoreInfoDmn.Instance.storeERPInfo.payMode;
            // The && short-circuits, so the threshold strategy runs only for stores that need the
            // ERP call.
            return StoreInfoDmn.Instance.storeERPInfo.IsNeedCallErp
                && new IsUsedCountOverThresholdStrategy(null, pairs).Excute(ref message, pairs);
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
