/*
 * Builds a remote consultation request from patient data held in the DravoVelRemoteBusinessDmn
 * singleton. The constructor copies the card number, name and weight into the shared UserInfoDmn
 * singleton, so DravoVelRemoteBusinessDmn must be filled before construction. BuildReq then runs
 * the base request building and adds sex, age and icpcode to a ConsultJsonReq<DravoVelData>.
 * Values that cannot be mapped are left unset.
 */
using System;
using LORVETRO.Domain.Business;
using LORVETRO.Domain.User;
using JalriNix;
using LORVETRO.Common.Log;
using LORVETRO.Common.Reflex;
using LORVETRO.Common.Utility;

namespace LORVETRO.Bussiness.Manager.BusiImpFile
{
    public class DravoVelRemoteBusiImp : DoctorBusiImp
    {
        public DravoVelRemoteBusiImp(EntryType busiType)
            : base(busiType)
        {

            // reqData is replaced only when it is null. BuildReq later casts it to
            // ConsultJsonReq<DravoVelData>, so any other type left here makes that cast throw.
            if (reqData == null)
            {
                this.reqData = new ConsultJsonReq<DravoVelData>();
            }

            if (!string.IsNullOrEmpty(DravoVelRemoteBusinessDmn.Instance.CardNo))
            {
                // A value that passes the ID card format check sets cardType 0 and IDCardNo.
                // Otherwise an 11-character value is taken as a mobile number. Any other value
                // leaves UserInfoDmn's card fields unchanged.
                if (IDCardNoHelper.IsCorrectFormat(DravoVelRemoteBusinessDmn.Instance.CardNo))
                {
                    UserInfoDmn.Instance.cardType = 0;
                    UserInfoDmn.Instance.IDCardNo = DravoVelRemoteBusinessDmn.Instance.CardNo;
                }
                else if (DravoVelRemoteBusinessDmn.Instance.CardNo.Length == 11)
                {
                    UserInfoDmn.Instance.MobilePhoneNo = DravoVelRemoteBusinessDmn.Instance.CardNo;
                }
            }
            // Name and weight are copied even when the card number is empty.
            UserInfoDmn.Instance.custName = DravoVelRemoteBusinessDmn.Instance.Name;
            UserInfoDmn.Instance.Weight = DravoVelRemoteBusinessDmn.Instance.Weight;
        }

        override protected void BuildReq()
        {
            base.BuildReq();
            ConsultJsonReq<DravoVelData> constreq = (ConsultJsonReq<DravoVelData>)reqData;
            constreq.busiData = new DravoVelData();
            // "男" maps to "1" and "女" to "2", set by field name on reqData. Any other text leaves
            // sex unset.
            if (DravoVelRemoteBusinessDmn.Instance.Sex == "男")
            {
                InstanceAnalyze.Instance.SetInstance(reqData, "sex", "1");
            }
            else if (DravoVelRemoteBusinessDmn.Instance.Sex == "女")
            {
                InstanceAnalyze.Instance.SetInstance(reqData, "sex", "2");
            }
            if (!string.IsNullOrEmpty(DravoVelRemoteBusinessDmn.Instance.BirthDay))
            {
                // A birthday that fails to parse lands in the empty catch, so age is not set and
                // request building goes on.
                try
                {
                    System.Globalization.DateTimeFormatInfo fmtInfo = new System.Globalization.DateTimeFormatInfo();
                    fmtInfo.ShortDatePattern = "yyyy-MM-dd";
                    DateTime dateTime = Convert.ToDateTime(DravoVelRemoteBusinessDmn.Instance.BirthDay, fmtInfo);
                    // Whole days are divided by 365 and floored: 10,000 days gives 27.39, so age
                    // is 27.
                    int age = (int)Math.Floor(DateTime.Now.Subtract(dateTime).TotalDays / 365);
                    InstanceAnalyze.Instance.SetInstance(reqData, "age", age);
                }
                catch { }

            }

            // icpcode is only filled when non-empty, because busiData was newly created above.
            if (!string.IsNullOrEmpty(DravoVelRemoteBusinessDmn.Instance.IcpCode))
            {
                constreq.busiData.icpcode = DravoVelRemoteBusinessDmn.Instance.IcpCode;
            }
        }

    }
}
