using LORVETRO.Bussiness.Manager.BusiStrategy.CostControl;
using LORVETRO.Domain.Store;
using System.Collections.Generic;
using System.Windows;

namespace LORVETRO.UI.View.Views.Home
{
    /// <summary>
    /// 欠费提醒：套餐次数已用完。可延续使用时问是否继续（继续返回 true），否则只能返回（false）。
    /// </summary>
    public partial class ReminderOfArrearsWindow : Window
    {
        public ReminderOfArrearsWindow()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            StoreERPInfo info = StoreInfoDmn.Instance.storeERPInfo;
            bool canContinue = CanContinue();
            content.Text = string.Format("本店套餐次数已用完（已用 {0} 次，共 {1} 次）。", info.usedCount, info.totalCount)
                + (canContinue ? "继续咨询将产生欠费，是否继续？" : "请联系管理员续费。");
            continueBtn.Visibility = canContinue ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Only stores whose usage is counted (IsNeedCallErp) can be in arrears; they are when the
        /// cost-control link for the total plan no longer lets the flow through.
        /// </summary>
        public static bool IsArrearsAndPrompt()
        {
            Dictionary<string, object> pairs = CostPairs();
            string message = StoreInfoDmn.Instance.storeERPInfo.payMode;
            return StoreInfoDmn.Instance.storeERPInfo.IsNeedCallErp
                && !new ExceededCountOverStrategy(null, pairs).Excute(ref message, pairs);
        }

        /// <summary>
        /// The usage figures the cost-control links read from their pairs.
        /// </summary>
        internal static Dictionary<string, object> CostPairs()
        {
            StoreERPInfo info = StoreInfoDmn.Instance.storeERPInfo;
            Dictionary<string, object> pairs = new Dictionary<string, object>();
            pairs["usedCount"] = info.usedCount;
            pairs["totalCount"] = info.totalCount;
            pairs["isContinue"] = info.isContinue;
            pairs["threshold"] = info.threshold;
            return pairs;
        }

        /// <summary>
        /// A consult may go on while the plan is not used up, or, once it is, when the store allows
        /// continued use.
        /// </summary>
        internal static bool CanContinue()
        {
            Dictionary<string, object> pairs = CostPairs();
            string message = StoreInfoDmn.Instance.storeERPInfo.payMode;
            return new ExceededCountOverStrategy(null, pairs).Excute(ref message, pairs)
                || new IsUsageCountOverContinueStrategy(null, pairs).Excute(ref message, pairs);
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
