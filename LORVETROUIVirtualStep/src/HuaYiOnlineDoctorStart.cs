/*
 * Ends as soon as it starts: runs the base setup, then at once asks the flow to move to the next
 * step, with no window and no flow data of its own.
 */
using LORVETRO.UI.StepNode;

namespace LORVETRO.UI.VirtualStep
{
    internal class HuaYiOnlineDoctorStart: StepNodeBase
    {
        public override void InitResource()
        {
            base.InitResource();
            OnNextRequest();
        }
    }
}
