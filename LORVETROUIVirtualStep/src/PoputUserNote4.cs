/*
 * Shows the UserNotes4 dialog modally. Only a result of true moves the flow forward. False or null
 * goes back, and ClearResource closes the dialog.
 */
using LORVETRO.Common.Log;
using LORVETRO.UI.StepNode;
using LORVETRO.UI.View;
using LORVETRO.UI.View.Views.Home;
using System.Windows;
using System.Windows.Controls;

namespace LORVETRO.UI.VirtualStep
{
    public class PoputUserNote4: StepNodeBase
    {
        UserNotes4 un4;

        public override void InitResource()
        {
            base.InitResource();

            un4 = new UserNotes4();


            bool? result = un4.ShowDialog();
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
            un4?.Close();
        }
    }
}
