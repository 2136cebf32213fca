/*
 * A view model that loads one prescription's detail and its drug list for the id in TaskId, then
 * publishes both through change-notifying properties for binding. RefreshCommand runs
 * GetPrescriptionAndDrugs, which calls GetPrescriptionDetail and then GetPrescriptionDrugs. Each
 * call builds a request, runs it through the trade service, logs any failure and returns false,
 * and only assigns its property on success. A false result makes GetPrescriptionAndDrugs send a
 * string message with the "ShowErrorPrompt" token.
 */
using LORVETRO.Common.Log;
using LORVETRO.Trade.APPMWebService.Entries.RequestEntry;
using LORVETRO.Trade.APPMWebService.Entries.ResponseEntry;
using GalaSoft.MvvmLight.Command;
using System.Collections.ObjectModel;
using LORVETRO.Trade.Interface;
using LORVETRO.Trade.APPMWebServiceImp;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using LORVETRO.APP.IocFactory;
using System;

namespace LORVETRO.UI.View.Views.AllMedicalInsurance.JiangSuMedicalInsurance
{
    public class JiangSuYiBaoPrescriptionDetailViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        /// <summary>
        /// Sent as presId in both requests, so it must be set before a refresh; if it is left
        /// unset, 0 is sent.
        /// </summary>
        public long TaskId
        {
            get;
            set;
        }

        public YibaoPresDetailData _presData;
        /// <summary>
        /// Assigned only after a successful detail request, so a failed refresh keeps the earlier
        /// data on screen.
        /// </summary>
        public YibaoPresDetailData presData
        {
            get { return _presData; }
            set
            {
                _presData = value;
                this.RaisePropertyChanged(() => presData);
            }
        }

        public ObservableCollection<YibaoPresDrug> _drugs;
        /// <summary>
        /// Replaced by a new collection on each successful drug request, so bindings are updated
        /// through the property change and not through collection events.
        /// </summary>
        public ObservableCollection<YibaoPresDrug> drugs
        {
            get { return _drugs; }
            set
            {
                _drugs = value;
                this.RaisePropertyChanged(() => drugs);
            }
        }

        public RelayCommand LoadCommand { get; set; }
        public RelayCommand UnloadCommand { get; set; }
        public RelayCommand RefreshCommand { get; set; }

        /// <summary>
        /// The commands are built without a canExecute delegate, so they can always run.
        /// </summary>
        public JiangSuYiBaoPrescriptionDetailViewModel()
        {
            LoadCommand = new RelayCommand(() =>
            {
                OnLoad();
            });

            UnloadCommand = new RelayCommand(() =>
            {
                OnUnload();
            });

            RefreshCommand = new RelayCommand(() =>
            {
                OnRefresh();
            });
        }

        public void OnLoad()
        {

        }

        public void OnUnload()
        {

        }

        private void OnRefresh()
        {
            GetPrescriptionAndDrugs();
        }

        public void GetPrescriptionAndDrugs()
        {
            // Both requests run even when the first fails, so the user may get two separate error
            // prompts in one refresh.
            if (!GetPrescriptionDetail())
            {
                Messenger.Default.Send<string>("获取处方详情失败", "ShowErrorPrompt");
            }

            if (!GetPrescriptionDrugs())
            {
                Messenger.Default.Send<string>("获取处方药品失败", "ShowErrorPrompt");
            }
        }

        /// <summary>
        /// Returns true only when a response exists, resultCode is 0 and result is not null;
        /// exceptions thrown during the request are logged and give false.
        /// </summary>
        public bool GetPrescriptionDetail()
        {
            try
            {
                GetYibaoPresDetailParam reqEntry = new GetYibaoPresDetailParam();
                reqEntry.presId = TaskId;
                ITradeInterface tradeService = TradeIocFactory.GetTradeServiceInstance(false) as ITradeInterface;
                // Pre-created and passed by ref; the service may replace it, so null is checked
                // afterwards.
                Result<YibaoPresDetailData> rsp = new Result<YibaoPresDetailData>();
                tradeService.ExcTrade("APPMWebService", "getYibaoPresDetail", reqEntry, ref rsp);
                if (rsp == null)
                {
                    FTLog.Instance.WriteLog("获取医保处方详情失败,rsp == null");
                    return false;
                }
                else if (rsp.resultCode != 0)
                {
                    FTLog.Instance.WriteLog(string.Format("获取医保处方详情失败,resultCode={0},msg={1}", rsp.resultCode, rsp.msg));
                    return false;
                }

                if (rsp.result == null)
                {
                    FTLog.Instance.WriteLog("获取医保处方详情失败,rsp.result == null");
                    return false;
                }

                // A failed parse of errorResult is logged but still counts as success, and
                // yibaoError is then left as the service returned it.
                if(!string.IsNullOrEmpty(rsp.result.errorResult))
                {
                    try
                    {
                        rsp.result.yibaoError = JsonConvert.DeserializeObject<YibaoErrorResult>(rsp.result.errorResult);
                    }
                    catch(Exception ex)
                    {
                        FTLog.Instance.WriteLog("获取医保处方列表数据，转换医保错误对象时异常：", ex);
                    }
                }

                // The setter raises PropertyChanged for the binding.
                presData = rsp.result;
                return true;
            }
            catch(Exception ex)
            {
                FTLog.Instance.WriteLog("获取医保处方详情失败", ex);
            }

            return false;
        }

        /// <summary>
        /// Same success rules as GetPrescriptionDetail, using the drugs request.
        /// </summary>
        public bool GetPrescriptionDrugs()
        {
            try
            {
                GetYibaoPresDrugsParam reqEntry = new GetYibaoPresDrugsParam();
                reqEntry.presId = TaskId;
                ITradeInterface tradeService = TradeIocFactory.GetTradeServiceInstance(false) as ITradeInterface;
                Result<System.Collections.Generic.List<YibaoPresDrug>> rsp = new Result<System.Collections.Generic.List<YibaoPresDrug>>();
                tradeService.ExcTrade("APPMWebService", "getYibaoPresDrugs", reqEntry, ref rsp);
                if (rsp == null)
                {
                    FTLog.Instance.WriteLog("获取医保处方药品失败,rsp == null");
                    return false;
                }
                else if (rsp.resultCode != 0)
                {
                    FTLog.Instance.WriteLog(string.Format("获取医保处方药品失败,resultCode={0},msg={1}", rsp.resultCode, rsp.msg));
                    return false;
                }

                if(rsp.result == null)
                {
                    FTLog.Instance.WriteLog("获取医保处方药品失败,rsp.result == null");
                    return false;
                }
                
                // The returned list is copied into a new collection; an empty list still gives
                // true with an empty collection.
                drugs = new ObservableCollection<YibaoPresDrug>(rsp.result);
                return true;
            }
            catch (Exception ex)
            {
                // Failures inside the service call are caught here and end in a false result.
                FTLog.Instance.WriteLog("获取医保处方药品失败", ex);
            }

            return false;
        }
    }
}
