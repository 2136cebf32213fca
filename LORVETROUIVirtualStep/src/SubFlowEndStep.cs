/*
 * Marks the end of a sub-flow by setting ConditionNextSkip to "SubFlowEnd" just before asking for
 * the next step. That directs the flow to the target with that label instead of the default next
 * step.
 */
using LORVETRO.UI.StepNode;

namespace LORVETRO.UI.VirtualStep
{
    public class SubFlowEndStep: StepNodeBase
    {
        public override void InitResource()
        {
            base.InitResource();

            ConditionNextSkip = "SubFlowEnd";
            OnNextRequest();
        }
    }
}
