/*
 * Shows the doctor detail dialog modally for the disease chosen earlier in the flow, then advances
 * or goes back based on the dialog's result. While the dialog is open, its consult button calls
 * OnConsult, which sets ConditionNextSkip from the entry type, so the branch taken by
 * OnNextRequest depends on that click. Entry is static and lives on the ConsultBusinessDmn
 * singleton, so every instance shares it. ClearResource and ClearExtraWindow both close the
 * dialog.
 */
using System;
using System.Linq;
using LORVETRO.Common.DataDefine;
using LORVETRO.Common.Log;
using LORVETRO.Common.Utility;
using LORVETRO.Domain;
using LORVETRO.Domain.Business;
using LORVETRO.UI.StepNode;
using LORVETRO.UI.View;
using JalriNix;

namespace LORVETRO.UI.VirtualStep
{
    /// <summary>
    /// 医生详情显示
    /// </summary>
    public class DoctorDetailDisplay : StepNodeBase, IClearExtra
    {
        #region Inner_Param

        private DocDetailWindow ddw;
        /// <summary>
        /// Disease ids 3, 6 and 7 open the dialog with true and the disease name; all other ids get
        /// false and an empty name.
        /// </summary>
        private long[] specialDiseaseIDs = {
                                               3, 6, 7
                                               };

        #endregion Inner_Param

        #region External_Params

        /// <summary>
        /// 入口
        /// </summary>
        public static EntryType Entry
        {
            get => ConsultBusinessDmn.Instance.BusinessType;
            set { ConsultBusinessDmn.Instance.BusinessType = value; }
        }

        public DoctorInfo DoctorInfo
        {
            get
            {
                DoctorInfo info = null;
                try
                {
                    var tmp = GetFlowResource("DoctorInfo");
                    if (tmp != null)
                    {
                        info = (DoctorInfo)tmp;
                    }
                }
                catch (Exception)
                {
                }
                return info;
            }
        }

        public long DiseasesId
        {
            get
            {
                // -9999999 is the sentinel for a missing entry. A value that is present but not
                // numeric gives 0 instead, because TryParse writes 0 on failure.
                long t_id = -9999999;
                try
                {
                    var tmp = GetFlowResource("DiseasesId");
                    if (tmp != null)
                    {
                        _ = long.TryParse(tmp.ToString(), out t_id);
                    }
                }
                catch (Exception)
                {
                }
                return t_id;
            }
        }

        public string DiseasesName
        {
            get
            {
                // Null when the entry is missing; a value that is not a string has its cast
                // exception swallowed and also gives null.
                string t_name = null;
                try
                {
                    var tmp = GetFlowResource("DiseasesName");
                    if (tmp != null)
                    {
                        t_name = (string)tmp;
                    }
                }
                catch (Exception)
                {
                }
                return t_name;
            }
        }
        #endregion External_Params

        public override void InitResource()
        {
            base.InitResource();
            // The return after OnBackRequest keeps the detail window from being built and shown
            // once the step has asked to go back.
            if (-9999999 == DiseasesId || String.IsNullOrEmpty(DiseasesName))
            {
                FTLog.Instance.WriteLog("DoctorDetailDisplay ，DiseasesId == -1 || String.IsNullOrEmpty(DiseasesName)");
                OnBackRequest();
                return;
            }

            // Example: DiseasesId 6 matches and the dialog gets the name; DiseasesId 4 does not.
            if (specialDiseaseIDs.Contains(DiseasesId) )
            {
                ddw = new DocDetailWindow(DoctorInfo, true, DiseasesName);
            }
            else
            {
                ddw = new DocDetailWindow(DoctorInfo, false, "");
            }

            // Subscribed before the modal ShowDialog, so a click can set ConditionNextSkip before
            // OnNextRequest runs.
            ddw.ConsultButtonClickCallBack += OnConsult;

            if (ddw.ShowDialog() == true)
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
            ddw?.Close();
        }

        public void OnConsult()
        {
            if (Entry == EntryType.Dtp)       //处方筛查
            {
                ConditionNextSkip = "用户协议4";
            }
            else if(Entry == EntryType.HospitalPrescriptionScreening)   //医院处方筛查
            {
                return;
            }
            else
            {
                ConditionNextSkip = "检查费用和使用情况";
            }
        }


        /// <summary>
        /// The IClearExtra member; it closes the dialog without running the base cleanup.
        /// </summary>
        public void ClearExtraWindow()
        {
            ddw?.Close();
        }
    }
}
