/*
 * Finds a doctor for a medical-insurance consultation, stores it in the flow as "DoctorInfo", and
 * shows the QR-scan dialog modally, owned by the main window. Accepting the dialog advances and
 * any other result goes back. GetDoctor must succeed first, because it fills doctorAccout, which
 * the dialog receives. On failure, GetDoctor has already shown a prompt, and InitResource only
 * logs and goes back.
 */
using LORVETRO.Common.DataDefine;
using LORVETRO.Common.Log;
using LORVETRO.Domain;
using LORVETRO.Domain.Doctor;
using LORVETRO.UI.StepNode;
using LORVETRO.UI.View.Views;
using LORVETRO.UI.View.Views.Home;
using System;
using System.Collections.Generic;
using System.Windows;

namespace LORVETRO.UI.VirtualStep
{
    public class MedicalInsuranceScanQrcodeStep : StepNodeBase
    {
        #region Inner_Params
        private MedicalInsuranceScanQrcode waitWindow;
        /// <summary>
        /// Account of the first doctor returned by the lookup; the QR dialog receives it.
        /// </summary>
        private string doctorAccout="";

        public override void InitResource()
        {
            // User info is cleared on every entry, before the doctor lookup.
            Domain.User.UserInfoDmn.Instance.Clear();

            if (waitWindow?.IsActive ?? false)
            {
                waitWindow.Close();
            }

            if (!GetDoctor())
            {
                OnBackRequest();
                FTLog.Instance.WriteLog("山东医保获取医生失败");
                return;
            }
            
            waitWindow = new MedicalInsuranceScanQrcode(this.doctorAccout, "");

            waitWindow.Owner = Application.Current.MainWindow;
            if (waitWindow.ShowDialog() == true)
            {
                OnNextRequest();
            }
            else
            {
                OnBackRequest();
            }
        }

        /// <summary>
        /// Exceptions from closing the dialog are swallowed, so cleanup never throws.
        /// </summary>
        public override void ClearResource()
        {
            try
            {
                waitWindow?.Close();
            }
            catch (Exception)
            {
            }
        }

        public bool GetDoctor()
        {
            List<Trade.APPMWebService.Entries.ResponseEntry.DoctorStatus> doctorStatusList = new List<Trade.APPMWebService.Entries.ResponseEntry.DoctorStatus>();
            int result = Trade.APPMWebServiceImp.APPMWebService.Instance.GetSdMedicareDoctor(1, ref doctorStatusList);
            if (result != 0)
            {
                FTLog.Instance.WriteLog(string.Format(@"APPMWebService searchDoctorWithServiceArea resultCode={0}", result));
                PromptWindow4.Instance.SetPromptText("获取医生失败！", true);
                return false;
            }

            // A null list makes the comparison false, so it falls through to the "no doctor
            // online" prompt.
            if (doctorStatusList?.Count > 0)
            {
                var doctorInfo = new DoctorInfo();
                // The first entry's account is used for the detail lookup and the dialog, whatever
                // its status.
                doctorAccout = doctorStatusList[0].account;
                // Tries the cache first and then the web detail call; if both fail, doctorInfo
                // stays the new empty instance.
                if (!DoctorDmn.Instance.GetDoctorInfoByAccount(doctorAccout, ref doctorInfo))
                {
                    //获取医生详情
                    List<string> accoutList = new List<string>();
                    accoutList.Add(doctorAccout);
                    List<DoctorInfo> docInfos = new List<DoctorInfo>();
                    var detailResult = Trade.APPMWebServiceImp.APPMWebService.Instance.GetDoctorsDetail(accoutList, ref docInfos);

                    if (detailResult == 0 && docInfos != null && docInfos.Count > 0)
                    {
                        doctorInfo = docInfos[0];
                    }
                }

                // Accounts with status 0 or 1 are joined, each followed by "|"; for example a(0),
                // b(2), c(1) gives "a|c|", which replaces doctorInfo.account.
                string accounts = "";
                foreach (var item in doctorStatusList)
                {
                    if (item.status == 0 || item.status == 1)
                    {
                        accounts = accounts + item.account + "|";
                    }
                }
                doctorInfo.account = accounts;

                SetFlowResource("DoctorInfo", doctorInfo);

                return true;
            }
            PromptWindow4.Instance.SetPromptText("没有医生在线！", true);
            return false;
        }

        #endregion

    }
}
