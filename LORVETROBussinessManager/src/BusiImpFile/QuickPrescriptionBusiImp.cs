/*
 * Builds a quick prescription request. The constructor sets reqData to
 * ConsultJsonReq<QuickPrescriptionCustomInfo>, the type BuildReq casts to. After the base
 * building, BuildReq attaches CustomInfo from QuickPrescriptionBusinessDmn and subBusiType from
 * ConsultBusinessDmn. It then sets age, sex, weight and insurance type from UserInfoDmn and the
 * WeChat callback data.
 */
using System;
using LORVETRO.Common.Reflex;
using JalriNix;
using LORVETRO.Domain.Business;
using LORVETRO.Domain.User;
using LORVETRO.Common.Log;

namespace LORVETRO.Bussiness.Manager.BusiImpFile
{
    /// <summary>
    /// 快捷开方
    /// </summary>
    public class QuickPrescriptionBusiImp : DoctorBusiImp
    {
        public QuickPrescriptionBusiImp(EntryType busiType)
            : base(busiType)
        {
            reqData = new ConsultJsonReq<QuickPrescriptionCustomInfo>();
        }

        override protected void BuildReq()
        {
            base.BuildReq();
            QuickPrescriptionCustomInfo busiData = QuickPrescriptionBusinessDmn.Instance.CustomInfo;
            ConsultJsonReq<QuickPrescriptionCustomInfo> constreq = (ConsultJsonReq<QuickPrescriptionCustomInfo>)reqData;
            constreq.busiData = busiData;
            constreq.subBusiType = ConsultBusinessDmn.Instance.subBusiType;

            //添加年龄
            try
            {
                // Age is sent as a float and only when positive. One try covers all four setters,
                // so an exception in one skips the ones after it and is only logged.
                if (UserInfoDmn.Instance.Age > 0)
                {
                    InstanceAnalyze.Instance.SetInstance(reqData, "age", (float)UserInfoDmn.Instance.Age);
                }
                //性别
                if (UserInfoDmn.Instance.Sex == 1 || UserInfoDmn.Instance.Sex == 2)
                {
                    // Sex is copied only for codes 1 or 2; any other value leaves it unset.
                    InstanceAnalyze.Instance.SetInstance(reqData, "sex", UserInfoDmn.Instance.Sex);
                }
                //添加体重
                if (UserInfoDmn.Instance.Weight > 0)
                {
                    InstanceAnalyze.Instance.SetInstance(reqData, "weight", UserInfoDmn.Instance.Weight);
                }
                //医保支付
                if (QuickPrescriptionBusinessDmn.Instance.WechatCallBackData != null)
                {
                    // The insurance type is sent only when WeChat callback data is present.
                    InstanceAnalyze.Instance.SetInstance(reqData, "mInsuranceType", QuickPrescriptionBusinessDmn.Instance.WechatCallBackData.mInsuranceType);
                }
            }
            catch (Exception e)
            {
                FTLog.Instance.WriteLog("QuickPrescriptionBusiImp BuildReq ", e);
            }
        }

        /// <summary>
        /// The consult SDK type reported for quick prescriptions is 9.
        /// </summary>
        public override int ConsultSDKType
        {
            get { return 9; }
        }
    }
}
