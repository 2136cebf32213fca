/*
 * A pass-through step that only runs the base initialisation and advances the flow at once.
 */
using LORVETRO.UI.StepNode;

namespace LORVETRO.UI.VirtualStep
{
    public class ConsultDoctorStart : StepNodeBase
    {
        public override void InitResource()
        {
            base.InitResource();
            OnNextRequest();
        }
    }
}
