/*
 * Shows a modal patient-info editing window and passes it any identity error left in the flow
 * resource "identiryError". Once the window closes, the step always asks the flow to go back.
 * ClearResource closes the window and clears that resource.
 */
using LORVETRO.UI.StepNode;
using LORVETRO.UI.View.Views.MedicarePrescription;
using System;

namespace LORVETRO.UI.VirtualStep
{
    public class ModifyPatientInfo: StepNodeBase
    {
        MIModifyPatientInfoWindow modifyWindow;

        /// <summary>
        /// Any exception while reading the resource is swallowed, so a missing or failing value
        /// reaches the window as null.
        /// </summary>
        public string IdentityError
        {
            get
            {
                try
                {
                    return GetFlowResource("identiryError")?.ToString();
                }
                catch (Exception)
                {
                }
                return null;
            }
        }
        public override void InitResource()
        {
            base.InitResource();

            modifyWindow = new MIModifyPatientInfoWindow();
            modifyWindow.IdentityError = IdentityError;
            // ShowDialog blocks until the window closes. Because of this, OnBackRequest runs only
            // afterwards, whatever the user did in the window.
            modifyWindow.ShowDialog();
            OnBackRequest();
        }

        public override void ClearResource()
        {
            base.ClearResource();
            modifyWindow?.Close();
            // Clearing the key means a later visit sees null unless another step sets the error
            // again.
            SetFlowResource("identiryError", null);
        }
    }
}
