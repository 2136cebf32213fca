/*
 * Lets the user narrow the shared drug list held by SelectedDrugDmn. The list box is bound to that
 * singleton's Drugs, and confirming replaces Drugs with the checked items, so callers read the
 * choice from the singleton once the dialog has closed.
 */
using LORVETRO.Domain.Business;
using LORVETRO.UI.View.Views.Home;
using System.Linq;
using System.Windows;

namespace LORVETRO.UI.View
{
    /// <summary>
    /// 从 SelectedDrugDmn 的药品中勾选；确定时只留下勾选的药品并返回 true，返回键为 false。
    /// 一个不选只在 isCanSkip 时可以确定。
    /// </summary>
    public partial class ChooseDrugWindow : Window
    {
        public bool isCanSkip { get; set; }

        public ChooseDrugWindow()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            drugList.ItemsSource = SelectedDrugDmn.Instance.Drugs;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            if (drugList.SelectedItems.Count == 0 && !isCanSkip)
            {
                PromptWindow4.Modalinstance3.SetPromptText("请选择药品！", true, "确定", this);
                return;
            }
            // This overwrites the shared list, so unchecked drugs are gone for every later reader.
            // With isCanSkip set and nothing checked, the list becomes empty.
            SelectedDrugDmn.Instance.Drugs = drugList.SelectedItems.Cast<PcDrug>().ToList();
            DialogResult = true;
        }

        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
