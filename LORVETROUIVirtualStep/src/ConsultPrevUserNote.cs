/*
 * Picks the branch that follows before a consultation: real-name authentication for a direct flow,
 * otherwise one of two user-agreement branches. It also sets the consultation singleton's
 * subBusiType and business type. In the non-direct case it stores the "IsShowQrcode" and
 * "IsRealNameRegister" flags in the flow for later steps.
 */
using LORVETRO.Common.Log;
using LORVETRO.Domain.Business;
using LORVETRO.Domain.Store;
using LORVETRO.Trade;
using LORVETRO.UI.StepNode;
using LORVETRO.UI.View.Views;

using JalriNix;

namespace LORVETRO.UI.VirtualStep
{
    public class ConsultPrevUserNote : StepNodeBase
    {
        #region External_Params

        /// <summary>
        /// 直接 实名认证流程为true
        /// </summary>
        public bool IsDirectRealNameAuthentication
        {
            // False when the entry is missing; if the stored value is not a bool, the cast
            // exception is swallowed and the result is still false.
            get
            {
                var isDirect = false;
                try
                {
                    var tmp = GetFlowResource("IsDirectRealNameAuthentication");
                    if (tmp != null)
                    {
                        isDirect = (bool)tmp;    // 有值
                    }
                }
                catch (System.Exception)
                {
                }
                return isDirect;
            }
        }

        #endregion External_Params

        public override void InitResource()
        {
            base.InitResource();

            // Reset to 1 on every entry, so a psychiatry value set by an earlier pass does not
            // carry over.
            ConsultBusinessDmn.Instance.subBusiType = 1;
            if (IsDirectRealNameAuthentication)     // 精神病医生 直接走实名扫码
            {
                FTLog.Instance.WriteLog("精神病医生 直接走实名扫码");
                ConsultBusinessDmn.Instance.subBusiType = (int)ConsultScene.PsychiatryConsult;
                ConsultBusinessDmn.Instance.BusinessType = EntryType.PsychiatryConcert;
                ConditionNextSkip = "实名认证";
            }
            else
            {
                //如果是扫码咨询 的药店 或是 要实名认证 弹出用户协议弹框！否则跳过
                if (IsScanQrcode())
                {
                    ConditionNextSkip = "用户协议3";
                }
                else
                {
                    ConditionNextSkip = "用户协议4";
                }
            }

            OnNextRequest();
        }

        /// <summary>
        /// 是否需要扫码 or 是否开启实名认证
        /// </summary>
        /// <returns></returns>
        public bool IsScanQrcode()
        {
            //返回是否弹扫码！
            var isScanQrcode = IsShowQrcode();
            //返回是否开启实名认证！
            var isRealNameRegister = StoreInfoDmn.Instance.IsRealNameRegister();

            // Both flags are stored separately, even though this method returns only their OR.
            SetFlowResource("IsShowQrcode", isScanQrcode);
            SetFlowResource("IsRealNameRegister", isRealNameRegister);

            FTLog.Instance.WriteLog(string.Format(@"是否扫码 IsShowQrcode={0}", isScanQrcode));           // 是否弹扫码！
            FTLog.Instance.WriteLog(string.Format(@"是否开启实名认证 isRealNameRegister={0}", isRealNameRegister)); // 是否开启实名认证！

            // Example: QR scanning off and real-name registration on gives true, which leads to
            // "用户协议3".
            if (isRealNameRegister || isScanQrcode)
            {
                return true;
            }
            return false;
        }

        public bool IsShowQrcode()
        {
            // The QR code is shown when the store is in the abnormal pool, or when the consult
            // time limit is on and the current time is inside it. Example: not in the pool, limit
            // on, isInLimitTime false gives false.
            if (!StoreInfoDmn.Instance.IsInAbnormalPool && !(StoreInfoDmn.Instance.IsConsultTimeLimit && StoreInfoDmn.Instance.isInLimitTime()))
            {
                return false;
            }
            return true;
        }

        public override void ClearResource()
        {
            base.ClearResource();
        }
    }
}
