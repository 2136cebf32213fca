/*
 * Concrete links of the cost-control chain built on CostCtrlBase. Each Excute either decides the
 * outcome itself or hands the same strMessage and pairs to a linked strategy. The three
 * single-branch count checks continue only when their condition holds and otherwise return false.
 * They read int or bool values from pairs under fixed keys. A missing key or a wrongly boxed value
 * is caught, logged and turned into false. With null pairs, counts stay 0 and isContinue stays
 * false. IsChainLocalDctStrategy and PayModeStrategy branch on the text of strMessage instead.
 */
using System;
using System.Collections.Generic;
using LORVETRO.Trade;
using System.Web;
using System.Web.Security;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Web.Script.Serialization;
using System.ServiceModel.Web;
using System.Web.Compilation;
using LORVETRO.Common.Log;
using LORVETRO.Domain;
using LORVETRO.Domain.Business;
using LORVETRO.Domain.Doctor;
using LORVETRO.Domain.Prescription;
using LORVETRO.Domain.Store;
using LORVETRO.Domain.User;
using LORVETRO.Domain.SysPara;


namespace LORVETRO.Bussiness.Manager.BusiStrategy.CostControl
{
    /// <summary>
    /// 是否超出总的额可使用计划量
    /// </summary>
    public class ExceededCountOverStrategy : CostCtrlBase
    {
        public ExceededCountOverStrategy(CostCtrlBase strategy, Dictionary<string, object> pairs)
            : base(strategy, pairs)
        { }

        public override bool Excute(ref string strMessage, Dictionary<string, object> pairs = null)
        {
            bool bExcuted = false;
            int usedCount=0;
            int totalCount=0;
            try
            {
                if (pairs != null)
                {
                    usedCount = (int)pairs["usedCount"];
                    totalCount = (int)pairs["totalCount"];
                }
                // Example: usedCount 3 with totalCount 5 continues the chain. usedCount 5 with
                // totalCount 5 stops with false, and null pairs give 0 < 0, which is also false.
                if (usedCount < totalCount)
                {
                    bExcuted = ContinueExcute(ref strMessage, pairs);
                }
            }
            catch (System.Exception exp)
            {
                FTLog.Instance.WriteLog("ExceededCountOverStrategy Excute ", exp);
            }

            return bExcuted;
        }

    }


    /// <summary>
    /// 是否超出当前商户的计划使用卡次数，超出后 继续检查是否启用延续使用
    /// </summary>
    public class IsUsageCountOverContinueStrategy : CostCtrlBase
    {
        public IsUsageCountOverContinueStrategy(CostCtrlBase strategy, Dictionary<string, object> pairs)
            : base(strategy, pairs)
        { }

        public override bool Excute(ref string strMessage, Dictionary<string, object> pairs = null)
        {
            bool bExcuted = false;
            bool isContinue = false;
            try
            {
                if (pairs != null)
                {
                    // Unboxing to bool throws when the key is missing or holds another type. The
                    // catch below turns that into false.
                    isContinue = (bool)pairs["isContinue"];
                }
                if (isContinue)
                {
                    bExcuted = ContinueExcute(ref strMessage, pairs);
                }
            }
            catch (System.Exception exp)
            {
                FTLog.Instance.WriteLog("IsUsageCountOverContinueStrategy Excute ", exp);
            }

            return bExcuted;
        }

    }

    /// <summary>
    /// 是否已经超过阀值
    /// 只有当可用计划次数-已使用的次数小于此阀值时才会阻断流程继续处理
    /// </summary>
    class IsUsedCountOverThresholdStrategy : CostCtrlBase
    {
        public IsUsedCountOverThresholdStrategy(CostCtrlBase strategy, Dictionary<string, object> pairs)
            : base(strategy, pairs)
        { }

        public override bool Excute(ref string strMessage, Dictionary<string, object> pairs = null)
        {
            bool bExcuted = false;
            int totalCount=0;
            int usedCount=0;
            int threshold=0;
            try
            {
                if (pairs != null)
                {
                    totalCount = (int)pairs["totalCount"];
                    usedCount = (int)pairs["usedCount"];
                    threshold = (int)pairs["threshold"];
                }
                // Continues only when the remaining count is below the threshold. totalCount 10,
                // usedCount 8 and threshold 3 give 2 < 3, so the chain continues. With usedCount 6
                // the remainder is 4 and the result is false.
                if ((totalCount - usedCount) < threshold)
                {
                    bExcuted = ContinueExcute(ref strMessage, pairs);
                }
            }
            catch (System.Exception exp)
            {
                FTLog.Instance.WriteLog("IsUsedCountOverThresholdStrategy Excute ", exp);
            }

            return bExcuted;
        }

    }

    /// <summary>
    /// Two-way link: at or over quota goes to strategyBase, and under quota goes to
    /// anotherStrategyBase. Its only constructor uses the single-link base constructor, so
    /// anotherStrategyBase stays null and the under-quota branch returns true.
    /// </summary>
    public class UsageCountOverStrategy : CostCtrlBase
    {
        public UsageCountOverStrategy(CostCtrlBase strategy, Dictionary<string, object> pairs)
            : base(strategy, pairs)
        { }

        public override bool Excute(ref string strMessage, Dictionary<string, object> pairs = null)
        {
            bool bExcuted = false;
            int usedCount=0;
            int totalCount=0;
            try
            {
                if (pairs != null)
                {
                    usedCount = (int)pairs["usedCount"];
                    totalCount = (int)pairs["totalCount"];
                }
                // Example: usedCount 5 of totalCount 5 takes the over-quota link, while 4 of 5
                // takes the other branch.
                if (usedCount >= totalCount)
                {
                    bExcuted = ContinueExcute(ref strMessage, pairs);
                }
                else
                {
                    bExcuted = ContinueAnotherExcute(ref strMessage, pairs);
                }
            }
            catch (System.Exception exp)
            {
                FTLog.Instance.WriteLog("UsageCountOverStrategy Excute ", exp);
            }

            return bExcuted;
        }

    }

    /// <summary>
    /// 是否是连锁的自己医生
    /// </summary>
    public class IsChainLocalDctStrategy : CostCtrlBase
    {
        public IsChainLocalDctStrategy(CostCtrlBase strategy, Dictionary<string, object> pairs)
            : base(strategy, pairs)
        { }

        public override bool Excute(ref string strMessage, Dictionary<string, object> pairs = null)
        {
            // An exact match ends the chain with true without consulting later links. Any other
            // text, including null, is passed on unchanged.
            if (strMessage == "是连锁自己医生")
            {
                return true;
            }
            return ContinueExcute(ref strMessage, pairs);
        }

    }

    /// <summary>
    /// 结算方式是包月仍然要走当前处理
    /// 结算方式是连锁的检查下一个
    /// 结算方式是单店的检查下下一个
    /// </summary>
    public class PayModeStrategy : CostCtrlBase
    {
        public PayModeStrategy(CostCtrlBase strategy, Dictionary<string, object> pairs)
            : base(strategy, pairs)
        { }

        public override bool Excute(ref string strMessage, Dictionary<string, object> pairs = null)
        {
            bool bExcuted = false;
            // "包月" passes at once without running the rest of the chain. An unrecognised mode,
            // including null, returns false.
            if (strMessage=="包月")
            {
                bExcuted = true;
            }
            else if (strMessage == "连锁")
            {
                bExcuted = ContinueExcute(ref strMessage, pairs);
                // The prefix is added after the chain has run, so it wraps whatever message the
                // later links left behind.
                strMessage = "本连锁"+strMessage;
            }
            else if (strMessage == "单店")
            {
                bExcuted = ContinueExcute(ref strMessage, pairs);
                strMessage = "本店"+strMessage;
            }
            return bExcuted; 
        }

    }
}
