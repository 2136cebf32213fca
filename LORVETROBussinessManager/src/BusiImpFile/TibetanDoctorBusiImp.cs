/*
 * A doctor business whose request is a ConsultJsonReq<string>. It keeps the base request building
 * unchanged, and its obsolete GetJsonStrOld returns the fixed name "BramedexConsult".
 */
using System;
using LORVETRO.Common.Log;
using JalriNix;
using LORVETRO.Domain.Business;
using LORVETRO.Domain.User;
using System.Web.Script.Serialization;

namespace LORVETRO.Bussiness.Manager.BusiImpFile
{
    /// <summary>
    /// 藏医会诊Bussiness接口Imp
    /// </summary>
    public class TibetanDoctorBusiImp : DoctorBusiImp
    {
        public TibetanDoctorBusiImp(EntryType busiType)
            : base(busiType) 
        {
            reqData = new ConsultJsonReq<string>();
        }

        #region 重写业务接口
        override protected void BuildReq()
        {
            base.BuildReq();
        }

        [Obsolete]
        public override string GetJsonStrOld()
        {
            return "BramedexConsult";
        }
        #endregion

    }
}
