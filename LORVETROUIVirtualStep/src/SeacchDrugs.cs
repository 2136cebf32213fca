/*
 * Shows the drug-choosing window modally. Whether it may be skipped comes from the flow resource
 * "IsCanSkip". A dialog result of true advances the flow, and false or null goes back.
 */
using LORVETRO.UI.StepNode;
using System;
using LORVETRO.UI.View;
using LORVETRO.UI.View.Views.Home;

namespace LORVETRO.UI.VirtualStep
{
    public class SeacchDrugs : StepNodeBase
    {
        ChooseDrugWindow chooseDrugWindow;

        /// <summary>
        /// Defaults to false when the resource is missing, or when it is not a bool and the cast
        /// throws and is swallowed.
        /// </summary>
        public bool IsCanSkip
        {
            get
            {
                bool isCanSkip = false;
                try
                {
                    var value = GetFlowResource("IsCanSkip");
                    if (value != null)
                    {
                        isCanSkip = (bool)value;
                    }
                }
                catch(Exception ex)
                {
                    ;
                }
                return isCanSkip;
            }
        }

        public override void InitResource()
        {
            base.InitResource();
            chooseDrugWindow = new ChooseDrugWindow();
            chooseDrugWindow.isCanSkip = IsCanSkip;

           bool? result = chooseDrugWindow.ShowDialog();
            if (result is true)
            {
                OnNextRequest();
            }
            else
            {
                OnBackRequest();
            }
        }

        public override void ClearResource()
        {
            base.ClearResource();
            chooseDrugWindow?.Close();
        }
    }
}
