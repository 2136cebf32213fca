/*
 * Shows the prescription-submit confirmation dialog modally, advancing when it is accepted and
 * returning otherwise. If ClearResource closed the dialog first, neither request is sent.
 */
using LORVETRO.UI.StepNode;
using LORVETRO.UI.View.Views.DTP;
using System.Windows;

namespace LORVETRO.UI.VirtualStep
{
    class DtpConsultEnd : StepNodeBase
    {
        private ConfirmSubmitPrescription confrimWindow;
        private bool isTimeOout;
        public override void InitResource()
        {
            base.InitResource();
            if (confrimWindow!= null && confrimWindow.IsActive)
            {
                confrimWindow.Close();
            }
            confrimWindow = new ConfirmSubmitPrescription();
            // Reset before each display, so only a close made by ClearResource during this display
            // suppresses the request.
            isTimeOout = false;
            if (confrimWindow.ShowDialog() == true)                               //【咨询结束notice-界面1】下一步
            {
                if (!isTimeOout)
                {
                    OnNextRequest();
                }
            }
            else
            {
                if (!isTimeOout)
                {
                    OnReturnRequest();
                }
            }
        }

        public override void ClearResource()
        {
            base.ClearResource();
            if (confrimWindow != null && confrimWindow.IsVisible)
            {
                // Set before Close, so that when ShowDialog returns in InitResource, neither
                // OnNextRequest nor OnReturnRequest fires.
                isTimeOout = true;
                confrimWindow.Close();
            }
        }
    }
}
