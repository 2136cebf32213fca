/*
 * Chooses the next branch: "用户已有效" when the user is already valid, which overrides the login-mode
 * choice, and otherwise the compliant or non-compliant flow.
 */
using LORVETRO.Domain.User;
using LORVETRO.Domain.SysPara;
using LORVETRO.UI.StepNode;

namespace LORVETRO.UI.VirtualStep
{
    public class ComplianceVerifyStart : StepNodeBase
    {
        public override void InitResource()
        {
            base.InitResource();
            ConditionNextSkip = ParasConditionContainer.Instance.IsNewUserLoginMode ? "合规流程" : "非合规流程";
            if (UserInfoDmn.Instance.IsValid)
            {
                ConditionNextSkip = "用户已有效";
            }
            OnNextRequest();
        }
    }
}
