/*
 * Builds a third-party prescription request. The constructor sets reqData to
 * ConsultJsonReq<ThirdPartyData>. After the base building, BuildReq casts to that type and fills a
 * new ThirdPartyData with the prescription URL and busiId from ThirdPartyPrescriptionBusinessDmn.
 */
using LORVETRO.Domain.Business;
using LORVETRO.Domain.User;
using JalriNix;
using LORVETRO.Common.Log;
using LORVETRO.Common.Reflex;
using LORVETRO.Common.Utility;

namespace LORVETRO.Bussiness.Manager.BusiImpFile
{
    public class ThirdPartyBusiImp : DoctorBusiImp
    {
        public ThirdPartyBusiImp(EntryType busiType)
            : base(busiType)
        {
            this.reqData = new ConsultJsonReq<ThirdPartyData>();
        }

        override protected void BuildReq()
        {
            base.BuildReq();
            ConsultJsonReq<ThirdPartyData> constreq = (ConsultJsonReq<ThirdPartyData>)reqData;
            // Each call replaces busiData with a fresh object.
            constreq.busiData = new ThirdPartyData();
            constreq.busiData.url = ThirdPartyPrescriptionBusinessDmn.Instance.PrescriptionUrl;
            constreq.busiData.busiId = ThirdPartyPrescriptionBusinessDmn.Instance.BusiId;
        }
    }
}
