/*
 * Base class for the cost-control chain. Each strategy holds the next strategy it defers to and,
 * optionally, a second one for a two-way split. Subclasses implement Excute and decide when to
 * call ContinueExcute or ContinueAnotherExcute. A chain ends at a null link, which makes these
 * helpers return true.
 */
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
    /// 费用控制策略
    /// 子类执行到最后一个时要看是否需要和负责连续处理的基类建立联系，简易程序是完全可以在不连续执行，建议都采用连续保持统一
    /// </summary>
    public abstract class CostCtrlBase
    {
        public abstract bool Excute(ref string strMessage, Dictionary<string, object> pairs = null);
        /// <summary>
        /// Next link called by ContinueExcute; null marks the end of the chain.
        /// </summary>
        protected CostCtrlBase strategyBase;
        /// <summary>
        /// Second link for two-way strategies, set only by the three-argument constructor.
        /// </summary>
        protected CostCtrlBase anotherStrategyBase;
        /// <summary>
        /// Pairs given at construction, kept alongside the links.
        /// </summary>
        protected Dictionary<string, object> myPairs;
        /// <summary>
        /// 构造方法
        /// </summary>
        public CostCtrlBase(CostCtrlBase strategy, Dictionary<string,object> pairs)
        {
            myPairs = pairs;
            this.strategyBase = strategy;
        }
       
        public CostCtrlBase(CostCtrlBase strategy, CostCtrlBase anotherStrategy, Dictionary<string, object> pairs)
        {
            myPairs = pairs;
            this.strategyBase = strategy;
            this.anotherStrategyBase = anotherStrategy;
        }

        /// <summary>
        /// 如果当前的条件不满足则继续自己的池子计算，如果都计算完还是不满足则终止
        /// </summary>
        /// <param name="strMessage"></param>
        /// <param name="pairs"></param>
        /// <returns></returns>
        protected virtual bool ContinueExcute(ref string strMessage, Dictionary<string, object> pairs)
        {
            // Example: in a chain A -> B, A's condition holds and calls B; B's condition holds and
            // reaches this with a null link, so true propagates back through A.
            if (this.strategyBase != null)
            {
                return this.strategyBase.Excute(ref strMessage, pairs);
            }

            return true;
        }

        /// <summary>
        /// Used by the two-way link for its other branch. As with ContinueExcute, a missing link
        /// counts as passing.
        /// </summary>
        protected virtual bool ContinueAnotherExcute(ref string strMessage, Dictionary<string, object> pairs)
        {
            if (this.anotherStrategyBase != null)
            {
                return this.anotherStrategyBase.Excute(ref strMessage, pairs);
            }
            return true;
        }

    }
}
