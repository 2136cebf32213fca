/*
 * Clears the flow's start and end dates, sets the current page to "1", then advances at once.
 */
using LORVETRO.UI.StepNode;

namespace LORVETRO.UI.VirtualStep
{
    public class JiangSuMedicalInsuranceDrugStoreStart : StepNodeBase
    {
        public override void InitResource()
        {
            base.InitResource();
            SetFlowResource("startDate", "");
            SetFlowResource("endDate", "");
            SetFlowResource("CurrentPage", "1");
            OnNextRequest();
        }
    }
}
