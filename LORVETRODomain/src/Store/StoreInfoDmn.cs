/*
 * Every remote query goes through Call, which reports only whether an answer arrived; each caller
 * checks resultCode and parses the result itself. Store-scoped commands send the store ID, and the
 * limit config sends the machine ID. Parameter-backed flags reread SystemParasContainer on every
 * access, and the scan-limit properties query the platform on every read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LORVETRO.APP.IocFactory;
using LORVETRO.Common.Log;
using LORVETRO.Domain.SysPara;
using LORVETRO.Trade;
using LORVETRO.Trade.Interface;
using LORVETRO.Trade.StoreRemoteConfig.Entries;
using RemoteConfig = LORVETRO.Trade.StoreRemoteConfig.Entries.ResponeEntry;

namespace LORVETRO.Domain.Store
{
    /// <summary>
    /// 本药店的信息：服务器时间、套餐账单与使用量、扫码限制配置，以及功能配置中的药店开关。
    /// </summary>
    public class StoreInfoDmn
    {
        private static readonly StoreInfoDmn instance = new StoreInfoDmn();

        public static StoreInfoDmn Instance
        {
            get { return instance; }
        }

        public List<string> RegionId { get; set; }

        /// <summary>
        /// A flag is on only when its parameter value is exactly 1; any other value reads as off.
        /// </summary>
        public bool IsUseCommonDrugs
        {
            get { return SystemParasContainer.Instance["isCommonDrug"] == 1; }
        }

        public bool IsUseMedicalInsuranceCommonDrugs
        {
            get { return SystemParasContainer.Instance["isMedicalInsuranceCommonDrug"] == 1; }
        }

        public long VirtChainId
        {
            get { return SystemParasContainer.Instance["commonDrugChainId"]; }
        }

        public long virtualMedicalInsuranceChainId
        {
            get { return SystemParasContainer.Instance["virtualMedicalInsuranceChainId"]; }
        }

        /// <summary>
        /// 开启实名认证。
        /// </summary>
        public bool IsRealNameRegister()
        {
            return SystemParasContainer.Instance["realNameRegister"] == 1;
        }

        /// <summary>
        /// 药店信息中的 psychiatry 为 1 表示开通精神科问诊。
        /// </summary>
        public bool IsOpenPsychiatry(int psychiatry)
        {
            // Checks the argument, not a stored setting: only 1 opens psychiatry, and 0 or any
            // other number does not.
            return psychiatry == 1;
        }

        private static StoreIdParam StoreReq
        {
            get
            {
                int storeId;
                // If the configured ID is not a number, TryParse fails and 0 is sent.
                int.TryParse(RequestCachData.Instance.storeID, out storeId);
                // A new request is built on every read, so later changes to storeID are picked up.
                return new StoreIdParam { storeId = storeId };
            }
        }

        /// <summary>
        /// 调用平台命令；平台应答了返回 true。
        /// </summary>
        private static bool Call<TReq, TRsp>(string command, TReq req, ref TRsp rsp)
        {
            try
            {
                ITradeInterface trade = TradeIocFactory.GetTradeServiceInstance() as ITradeInterface;
                // Returning true needs both a zero return from ExcTrade and a non-null response.
                // The platform's resultCode is left to the caller, so true can still carry a
                // refusal.
                return trade.ExcTrade(WebServiceNameDef.APPMWebService.ToString(), command, req, ref rsp) == 0 && rsp != null;
            }
            catch (Exception ex)
            {
                // Any exception, including a failed factory lookup or cast, is logged with the
                // command name and reported as false.
                FTLog.Instance.WriteLog("StoreInfoDmn " + command, ex);
                return false;
            }
        }

        /// <summary>
        /// 服务器时间（yyyy-MM-dd HH:mm:ss）。
        /// </summary>
        public bool GetRemoteTime(ref DateTime remoteTime)
        {
            Result<string> rsp = new Result<string>();
            DateTime time;
            // All three must hold: an answer, resultCode 0, and text in exactly that format.
            // Otherwise remoteTime is left unchanged.
            if (Call("getServerTime", StoreReq, ref rsp) && rsp.resultCode == 0
                && DateTime.TryParseExact(rsp.result, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
            {
                remoteTime = time;
                return true;
            }
            return false;
        }

        #region 套餐
        /// <summary>
        /// Created once and updated in place, so a held reference sees changes from getMonthlyBill
        /// and GetStoreCostInfo.
        /// </summary>
        public StoreERPInfo storeERPInfo { get; } = new StoreERPInfo();

        /// <summary>
        /// 账单取不到时平台给出的原因。
        /// </summary>
        public string PartFailReason { get; private set; }

        /// <summary>
        /// 上次取得套餐使用量的时间。
        /// </summary>
        public DateTime lastGetStoreCostTime { get; private set; }

        /// <summary>
        /// 使用量取不到时，距上次取得多少分钟内不提示（参数 storeCostTimeInterval）。
        /// </summary>
        public double GetStoreCostTimeInterval
        {
            get { return SystemParasContainer.Instance["storeCostTimeInterval"]; }
        }

        /// <summary>
        /// 取本药店的套餐账单填入 storeERPInfo；取得返回 true。
        /// </summary>
        public bool getMonthlyBill()
        {
            Result<StoreERPInfo> rsp = new Result<StoreERPInfo>();
            storeERPInfo.IsGetMonthlyBillSuccess = Call("getMonthlyBill", StoreReq, ref rsp);
            // The reason is kept only for an answered refusal. It is set to null on success and
            // when no answer came.
            PartFailReason = storeERPInfo.IsGetMonthlyBillSuccess && rsp.resultCode != 0 ? rsp.msg : null;
            // On any failure, the earlier bill values stay in storeERPInfo.
            if (!storeERPInfo.IsGetMonthlyBillSuccess || rsp.resultCode != 0 || rsp.result == null)
            {
                return false;
            }
            // Fields are copied one by one instead of replacing the object, which preserves
            // usedCount and the status flags.
            storeERPInfo.IsNeedCallErp = rsp.result.IsNeedCallErp;
            storeERPInfo.payMode = rsp.result.payMode;
            storeERPInfo.totalCount = rsp.result.totalCount;
            storeERPInfo.threshold = rsp.result.threshold;
            storeERPInfo.isContinue = rsp.result.isContinue;
            return true;
        }

        /// <summary>
        /// 取套餐已使用次数：0 成功，-1 接口访问失败，其它为平台的失败码。
        /// </summary>
        public int GetStoreCostInfo()
        {
            Result<int?> rsp = new Result<int?>();
            // No answer returns -1 and leaves usedCount and lastGetStoreCostTime as they were.
            if (!Call("getStoreCost", StoreReq, ref rsp))
            {
                return -1;
            }
            if (rsp.resultCode == 0)
            {
                storeERPInfo.usedCount = (int)rsp.result;
                // Updated only on success, so the quiet interval is measured from the last good
                // read.
                lastGetStoreCostTime = DateTime.Now;
            }
            // For example, resultCode 0 returns 0 with usedCount set, while resultCode 3 returns 3
            // and keeps the old count.
            return rsp.resultCode;
        }
        #endregion

        #region 扫码限制
        private RemoteConfig.ScanQrcodeTimelist GetLimitConfig()
        {
            RemoteConfig.Result<RemoteConfig.ScanQrcodeTimelist> rsp = new RemoteConfig.Result<RemoteConfig.ScanQrcodeTimelist>();
            // Only whether an answer came is checked; the platform's resultCode is not examined
            // here.
            return Call("getLimitStoreConfig", new GetLimitStoreConfigReq { macId = RequestCachData.Instance.MacId }, ref rsp) ? rsp.result : null;
        }

        /// <summary>
        /// 本机在异常池中（须扫码问诊）。
        /// </summary>
        public bool IsInAbnormalPool
        {
            // Each read sends a fresh request. No answer gives null, and null == 1 is false.
            get { return GetLimitConfig()?.isException == 1; }
        }

        /// <summary>
        /// 开启了问诊时段限制（限制时段内须扫码问诊）。
        /// </summary>
        public bool IsConsultTimeLimit
        {
            // Sends a request independent of IsInAbnormalPool, so reading both makes two calls.
            get { return GetLimitConfig()?.isScan == 1; }
        }

        /// <summary>
        /// 当前时刻在某个限制时段内。
        /// </summary>
        public bool isInLimitTime()
        {
            RemoteConfig.Result<List<RemoteConfig.ScanQrcodeTime>> rsp = new RemoteConfig.Result<List<RemoteConfig.ScanQrcodeTime>>();
            // Compares time of day only, with both ends inclusive: a window from 08:00 to 12:00
            // contains 12:00. A window whose end is before its start never matches.
            TimeSpan now = DateTime.Now.TimeOfDay;
            return Call("getScanQrcodeTime", StoreReq, ref rsp) && rsp.result != null
                && rsp.result.Exists(time => time.StartTime <= now && now <= time.EndTime);
        }
        #endregion
    }
}
