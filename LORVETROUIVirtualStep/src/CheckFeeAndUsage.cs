/*
 * Decides whether a consultation may start for the selected doctor, and returns to the doctor
 * detail view if it may not. The store's psychiatry permission is checked synchronously on the
 * calling thread. The monthly-bill and package-cost fetches then run on a pool task, while every
 * prompt and modal reminder is shown on the UI dispatcher. All of these stages share billing state
 * held on the StoreInfoDmn singleton. Both reminder windows are owned by the doctor detail window,
 * which is read from the flow resources, and ClearResource closes whichever windows are still
 * open.
 */
using LORVETRO.Common.Log;
using LORVETRO.Domain;
using LORVETRO.Domain.Business;
using LORVETRO.Domain.Store;
using LORVETRO.Trade;
using LORVETRO.Trade.APPMWebService.Entries.RequestEntry;
using LORVETRO.UI.StepNode;
using LORVETRO.UI.View.Views;
using LORVETRO.UI.View.Views.Home;
using GalaSoft.MvvmLight.Threading;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace LORVETRO.UI.VirtualStep
{
    /// <summary>
    /// 检查费用和套餐时间
    /// </summary>
    public class CheckFeeAndUsage : StepNodeBase
    {
        #region External_Params

        /// <summary>
        /// 医生信息
        /// </summary>
        public DoctorInfo DoctorInfo
        {
            // Returns null when the flow holds no "DoctorInfo" entry.
            get
            {
                DoctorInfo info = null;
                var tmp = GetFlowResource("DoctorInfo");
                if (tmp != null)
                {
                    info = (DoctorInfo)tmp;
                }
                return info;
            }
        }

        /// <summary>
        /// 医生详情界面	点击咨询时，将医生详情窗口赋给 READ 中的该变量！
        /// </summary>
        public Window DoctorDetailWindow
        {
            // Any exception from the lookup or the cast is swallowed, so callers get null and the
            // reminder windows then open without an owner.
            get
            {
                Window window = null;
                try
                {
                    var tmp = GetFlowResource("DoctorDeatilWindow");
                    if (tmp != null)
                    {
                        window = (Window)tmp;    //有值
                    }
                }
                catch (Exception)
                {
                }
                return window;
            }
        }

        #endregion

        #region Inner_Parmas

        /// <summary>
        /// Kept as a field so that a still-active earlier instance can be closed before a new one
        /// opens, and so that ClearResource can close it.
        /// </summary>
        private ReminderOfArrearsWindow feeReminderWindow;      //余额提醒

        /// <summary>
        /// Same lifetime rules as feeReminderWindow: it is replaced on each prompt and closed in
        /// ClearResource.
        /// </summary>
        private PackageFeeReminderWindow usedCountrReminderWindow;     //时长不够的 提醒

        public PromptWindow prompt;

        #endregion

        /// <summary>
        /// Runs in order: the psychiatry permission check, then the monthly bill, the arrears
        /// reminder, the package cost data, and finally the time-remaining reminder. Any failed or
        /// declined stage goes back instead of on, except a failed store lookup, which skips the
        /// psychiatry permission check as CheckIsCanPsychiatry does.
        /// </summary>
        public override void InitResource()
        {
            base.InitResource();

            // 精神病医生 会诊 需检查 操作药店对精神病 权限
            if (ConsultBusinessDmn.Instance.IsCurPsychiatry)
            {
                DrugStore drugStore = new DrugStore();
                // Return code 0 means the store was found. This check finishes before any
                // background work starts, so a store without the permission never triggers a bill
                // fetch.
                if (Trade.APPMWebServiceImp.APPMWebService.Instance.GetStoreInfoByStoreId(RequestCachData.Instance.storeID, ref drugStore) == 0)
                {
                    if (!StoreInfoDmn.Instance.IsOpenPsychiatry(drugStore.psychiatry))
                    {
                        PromptWindow2.Instance.SetPromptText("未开通此类咨询服务！");
                        OnBackRequest();
                        return;
                    }
                }
            }

            StoreERPInfo erpInfo = StoreInfoDmn.Instance.storeERPInfo;
            Task.Factory.StartNew(() =>
            {
                // The bill is fetched only while no earlier attempt has succeeded, so a later
                // consultation reuses a successful result.
                if (!erpInfo.IsGetMonthlyBillDataSuccess)
                {
                    StoreInfoDmn.Instance.storeERPInfo.IsGetMonthlyBillDataSuccess = StoreInfoDmn.Instance.getMonthlyBill();
                }
                bool isContinue = false;
                // Invoke, unlike BeginInvoke, blocks the task until this lambda and any arrears
                // dialog finish, so isContinue is final before it is read below.
                DispatcherHelper.UIDispatcher.Invoke(new Action(() =>
                {
                    if (!(erpInfo.IsGetMonthlyBillDataSuccess))
                    {
                        string errorInfo = RequestCachData.Instance.storeName 
                            + "\n(" + RequestCachData.Instance.MacId + ")\n"
                            + (String.IsNullOrEmpty(StoreInfoDmn.Instance.PartFailReason) ? "套餐信息获取失败" : StoreInfoDmn.Instance.PartFailReason) + ",";
                        // When IsGetMonthlyBillSuccess is true, the message tells the user to
                        // contact the administrator; otherwise it asks them to consult again.
                        errorInfo += StoreInfoDmn.Instance.storeERPInfo.IsGetMonthlyBillSuccess ? "请联系管理员" :"请再次咨询。" ;
                        PromptWindow2.Instance.SetPromptText(errorInfo, true);
                        OnBackRequest();
                        return;
                    }
                    else
                    {

                        if (ReminderOfArrearsWindow.IsArrearsAndPrompt())
                        {
                            // 可能会提示 余额不足（和 套餐相关）
                            if (feeReminderWindow?.IsActive ?? false)
                            {
                                feeReminderWindow.Close();
                            }
                            feeReminderWindow = new ReminderOfArrearsWindow();
                            if (DoctorDetailWindow != null)
                            {
                                feeReminderWindow.Owner = DoctorDetailWindow;
                            }
                            // ShowDialog returns false or null when the dialog is closed without
                            // accepting, and anything but true goes back.
                            if (feeReminderWindow.ShowDialog() != true)
                            {
                                OnBackRequest();        // 返回医生详情界面！
                                return;
                            }

                        }
                    }
                    // Reached only when the bill data is present and the arrears dialog was either
                    // not needed or accepted.
                    isContinue = true;
                }));

                // A return inside the invoked lambda leaves only that lambda, so this flag is what
                // stops the task after a back request.
                if (!isContinue)
                {
                    return;
                }

                // Starts at 0 (success), so when no ERP call is needed the cost-failure prompt can
                // never appear.
                int getCostResult = 0;
                if (erpInfo.IsNeedCallErp)
                {
                    getCostResult = StoreInfoDmn.Instance.GetStoreCostInfo();
                }

                // Queued on the UI thread without waiting; the task ends once this is posted.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    // This check comes first, so jobType 3 advances even when the cost fetch
                    // failed.
                    if (DoctorInfo?.jobType == 3)
                    {
                        // AI管家 不去 时长提醒！
                        OnNextRequest();
                        return;
                    }

                    if (IsShowGetStoreCostFailedPrompt(getCostResult))
                    {
                        PromptWindow2.Instance.SetPromptText("获取套餐使用数据失败，请重新咨询！", true);
                        OnBackRequest();
                        return;
                    }
                    if (PackageFeeReminderWindow.IsPrompt())
                    {

                        //不够时长
                        if (usedCountrReminderWindow?.IsActive ?? false)
                        {
                            usedCountrReminderWindow.Close();
                        }
                        usedCountrReminderWindow = new PackageFeeReminderWindow();
                        if (DoctorDetailWindow != null)
                        {
                            usedCountrReminderWindow.Owner = DoctorDetailWindow;
                        }
                        // Declining the time reminder cancels the consultation by going back.
                        if (usedCountrReminderWindow.ShowDialog() != true)
                        {
                            OnBackRequest();    //只能取消咨询啦
                            return;
                        }
                    }
                    OnNextRequest();
                });

            });


        }

        /// <summary>
        /// 是否 提示 获取套餐使用信息 失败 
        /// </summary>
        /// <param name="getCostResult"></param>
        public bool IsShowGetStoreCostFailedPrompt(int getCostResult)
        {
            //获取药店 时长和金额 数据成功
            if (getCostResult == 0)
            {
                return false;
            }
            //获取失败
            FTLog.Instance.WriteLog(" 获取套餐使用情况失败");

            // Any non-zero code other than -1 always prompts. For -1, the prompt appears only once
            // GetStoreCostTimeInterval minutes have passed since lastGetStoreCostTime: with an
            // interval of 5, a gap of 3 minutes returns false and a gap of 6 returns true.
            if (getCostResult != -1)
            {
                //非check 接口访问异常 直接提示！
                return true;
            }


            //check 接口访问异常
            if (DateTime.Now - StoreInfoDmn.Instance.lastGetStoreCostTime >= TimeSpan.FromMinutes(StoreInfoDmn.Instance.GetStoreCostTimeInterval))
            {
                return true;
            }
            //非指定时间内   将忽略该次 提示获取套餐数据失败
            return false;
        }



        /// <summary>
        /// The null-conditional calls cover stages that never created their window.
        /// </summary>
        public override void ClearResource()
        {
            base.ClearResource();
            feeReminderWindow?.Close();
            usedCountrReminderWindow?.Close();
            prompt?.Close();
        }
    }
}
