/*
 * Shows the prescription and drug details for the task id stored in the flow resources, through a
 * view model that is created anew on each InitResource. It also shows the store name and a back
 * button whose label depends on the business type. The refresh button runs a 15-second countdown
 * on a System.Threading.Timer and re-enables itself when the count ends. ClearResource drops the
 * view model and disposes any running timer.
 */
using LORVETRO.Common.Utility;
using LORVETRO.Trade;
using LORVETRO.Trade.APPMWebService.Entries;
using LORVETRO.Trade.APPMWebService.Entries.RequestEntry;
using LORVETRO.Trade.APPMWebServiceImp;
using LORVETRO.UI.StepNode;
using LORVETRO.UI.View.Views.AllMedicalInsurance;
using LORVETRO.UI.View.Views.AllMedicalInsurance.JiangSuMedicalInsurance;
using GalaSoft.MvvmLight.Threading;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace LORVETRO.UI.View.Views.AllMedicalInsurance.JiangSuMedicalInsurance
{
    /// <summary>
    /// PrescriptionDetail.xaml 的交互逻辑
    /// </summary>
    public partial class PrescriptionDetail : StepNodeBase
    {
        private JiangSuYiBaoPrescriptionDetailViewModel vm;

        /// <summary>
        /// Read from the flow resources on each access; it is null when no "TaskId" resource is
        /// set.
        /// </summary>
        public string TaskId { get => GetFlowResource("TaskId")?.ToString(); }
        public PrescriptionDetail()
        {
            InitializeComponent();
        }

        public override void InitResource()
        {
            base.InitResource();
            vm = new JiangSuYiBaoPrescriptionDetailViewModel();
            // If the id is missing or not numeric, vm.TaskId keeps whatever value the view model
            // starts with.
            if (long.TryParse(TaskId, out long taskId))
            {
                vm.TaskId = taskId;
            }
            // DataContext is set before the details are loaded, so bindings already point at this
            // view model when it fills in.
            this.DataContext = vm;

            vm.GetPrescriptionAndDrugs();
            drugStoreNameText.Text = RequestCachData.Instance.storeName;

            // Only the label differs: BackBtn_Click always calls OnNextRequest.
            backBtn.Content = LORVETRO.Domain.Business.ConsultBusinessDmn.Instance.BusinessType == JalriNix.EntryType.Entry_AllMedicalInsurance ?
                "返回" : "首页";
        }

        public override void ClearResource()
        {
            base.ClearResource();
            vm = null;
            timer?.Dispose();
        }

        private void BackBtn_Click(object sender, RoutedEventArgs e)
        {
            this.OnNextRequest();
        }

        private void StepNodeBase_Loaded(object sender, RoutedEventArgs e)
        {
            // Resets the button each time the view loads, in case a countdown was interrupted
            // while it was disabled.
            refreshBtn.IsEnabled = true;
            refreshBtn.Content = "刷新";
        }

        Timer timer = null;

        private void RefreshBtn_Click(object sender, RoutedEventArgs e)
        {
            refreshBtn.IsEnabled = false;
            int countDown = 15;
            // Ticks at 0 ms and then every second. The ticks at 0 through 14 s show 15 down to 1,
            // and the tick at 15 s, with countDown at 0, re-enables the button and disposes the
            // timer.
            timer = new Timer((s) =>
            {
                if (countDown <= 0)
                {
                    // Timer callbacks run on pool threads, so button changes go through the
                    // Dispatcher.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        refreshBtn.IsEnabled = true;
                        refreshBtn.Content = "刷新";
                    }));
                    // The timer disposes itself from inside its own callback, which stops any
                    // further ticks.
                    timer?.Dispose();
                }
                else
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        refreshBtn.Content = countDown;
                    }));
                }
                countDown--;
            }, null, 0, 1000);
        }
    }
}
