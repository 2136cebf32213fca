/*
 * Shows no window. It presets the flow data that PoputUserNote3 reads, turning the QR code off and
 * real-name registration on. It then jumps to the step labelled by ConditionNextSkip.
 */
using LORVETRO.Common.Log;
using LORVETRO.UI.StepNode;
using LORVETRO.UI.View;
using LORVETRO.UI.View.Views.Home;

namespace LORVETRO.UI.VirtualStep
{
    public class PoputRealNameUserNote : StepNodeBase
    {

        public override void InitResource()
        {
            // ConditionNextSkip must be set before OnNextRequest so the flow goes to this named
            // step instead of the default next one.
            ConditionNextSkip = "用户协议3";
            SetFlowResource("IsShowQrcode", false);
            SetFlowResource("IsRealNameRegister", true);
            OnNextRequest();
        }
    }
}
