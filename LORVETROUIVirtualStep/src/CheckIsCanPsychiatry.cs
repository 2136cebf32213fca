/*
 * Lets the flow move on unless the current consultation is psychiatric and the store is confirmed
 * to lack psychiatry permission. The decision is made synchronously in InitResource, and every
 * path ends in exactly one OnNextRequest or OnBackRequest.
 */
using LORVETRO.Domain;
using LORVETRO.UI.StepNode;
using LORVETRO.UI.View.Views.Home;
using LORVETRO.UI.View.Views;
using System.Windows;
using LORVETRO.Domain.Business;
using LORVETRO.Domain.Store;
using LORVETRO.Trade.APPMWebService.Entries.RequestEntry;
using LORVETRO.Trade.APPMWebServiceImp;
using LORVETRO.Trade;

namespace LORVETRO.UI.VirtualStep
{
    /// <summary>
    /// 检查 是否可以 进行 会诊！
    /// </summary>
    public class CheckIsCanPsychiatry : StepNodeBase
    {
        #region External_Param

        /// <summary>
        /// Returns null when the flow holds no "DoctorInfo" entry.
        /// </summary>
        public DoctorInfo DoctorInfo
        {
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

        #endregion External_Param

        #region Inner_Param

        public PromptWindow prompt;

        #endregion Inner_Param

        public override void InitResource()
        {
            base.InitResource();

            // 精神病医生 会诊 需检查 操作药店对精神病 权限
            if (ConsultBusinessDmn.Instance.IsCurPsychiatry)
            {
                DrugStore drugStore = new DrugStore();
                // A failed store lookup (a non-zero code) is treated as permitted and advances, so
                // only a confirmed lack of permission blocks the consultation.
                if (APPMWebService.Instance.GetStoreInfoByStoreId(RequestCachData.Instance.storeID, ref drugStore) == 0)
                {
                    if (!StoreInfoDmn.Instance.IsOpenPsychiatry(drugStore.psychiatry))
                    {
                        PromptWindow2.Instance.SetPromptText("未开通此类咨询服务！");
                        OnBackRequest();
                    }
                    else
                    {
                        OnNextRequest();
                    }
                }
                else
                {
                    OnNextRequest();
                }

            }
            else
            {
                OnNextRequest();
            }
        }
        /// <summary>
        /// Closes prompt only if something has assigned it.
        /// </summary>
        public override void ClearResource()
        {
            base.ClearResource();
            prompt?.Close();
        }
    }
}
