/*
 * Shows the UserNotes3 agreement dialog, set up from two flags in the flow data, and turns its
 * result into flow navigation. A result of true moves to the next step. False or null (the dialog
 * closed without confirming) goes back. PoputRealNameUserNote writes both flags before this step
 * runs.
 */
using LORVETRO.Common.Log;
using LORVETRO.Domain.User;
using LORVETRO.UI.StepNode;
using LORVETRO.UI.View;
using LORVETRO.UI.View.Views.Home;
using System;
using System.Windows;
using System.Windows.Controls;

namespace LORVETRO.UI.VirtualStep
{
    public class PoputUserNote3: StepNodeBase
    {
        UserNotes3 un3;

        /// <summary>
        /// Defaults to true when "IsShowQrcode" is absent. If the stored value is not a bool, the
        /// unboxing cast throws and the default of true is kept.
        /// </summary>
        public bool IsShowQrcode
        {
            get
            {
                bool isShowQrcode = true;
                try
                {
                    var value = GetFlowResource("IsShowQrcode");
                    if (value != null)
                    {
                        isShowQrcode = (bool)value;
                    }
                }
                catch (Exception ex)
                {                   
                }
                return isShowQrcode;
            }
        }
        /// <summary>
        /// Defaults to false when "IsRealNameRegister" is absent or is not a bool, using the same
        /// swallowed-cast fallback as IsShowQrcode.
        /// </summary>
        public bool IsRealNameRegister
        {
            get
            {
                bool isRealNameRegister = false;
                try
                {
                    var value = GetFlowResource("IsRealNameRegister");
                    if (value != null)
                    {
                        isRealNameRegister = (bool)value;
                    }
                }
                catch (Exception ex)
                {
                }
                return isRealNameRegister;
            }
        }

        public override void InitResource()
        {
            base.InitResource();

            // The scanned flag is reset before the dialog opens, so a scan from an earlier visit
            // does not count for this one.
            UserInfoDmn.Instance.IsScaned = false;
            un3 = new UserNotes3();
            un3.isShowQrcode = IsShowQrcode;
            un3.isRealNameRegister = IsRealNameRegister;

            bool? result = un3.ShowDialog();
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
            un3?.Close();
        }
    }
}
