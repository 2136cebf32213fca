/*
 * Copies the flow's insurance type into the consultation singleton, then advances at once.
 */
using LORVETRO.Domain.Business;
using LORVETRO.Trade;
using LORVETRO.UI.StepNode;


namespace LORVETRO.UI.VirtualStep
{
    public class ChengDuMIStart : StepNodeBase
    {
        public override void InitResource()
        {
            base.InitResource();
            ConsultBusinessDmn.Instance.mInsuranceType = this.InsuranceType;
            OnNextRequest();
        }

        public int InsuranceType
        {
            // Yields 0 when the resource is missing or is not an integer, because TryParse writes
            // 0 on failure; for example "2" gives 2 and "abc" gives 0.
            get
            {
                var insuranceType = 0;
                var tmp = GetFlowResource("mInsuranceType");
                if (tmp != null)
                {
                    int.TryParse(tmp.ToString(), out insuranceType);
                }
                return insuranceType;
            }
        }
    }
}
