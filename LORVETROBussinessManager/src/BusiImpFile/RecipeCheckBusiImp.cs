/*
 * A doctor business that keeps the base request building unchanged and only reports its consult
 * SDK type as 7.
 */
using LORVETRO.Common.Reflex;
using JalriNix;
using LORVETRO.Domain.Business;
using LORVETRO.Domain.User;

namespace LORVETRO.Bussiness.Manager.BusiImpFile
{
    public class RecipeCheckBusiImp : DoctorBusiImp
    {
        public RecipeCheckBusiImp(EntryType busiType)
            : base(busiType) 
        {
        }

        public override int ConsultSDKType
        {
            get
            {
                return 7;
            }
        }
    }
}
