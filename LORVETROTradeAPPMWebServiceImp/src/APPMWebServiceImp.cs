/*
 * Defines an internal TradeImpBase subclass that adds only an empty public constructor.
 */
using LORVETRO.Domain;
using LORVETRO.Trade.Imp;

namespace LORVETRO.Trade.APPMWebServiceImp
{
    internal class APPMWebServiceImp:TradeImpBase
    {
        #region 构造
        /// <summary>
        /// Runs only the implicit parameterless base constructor.
        /// </summary>
        public APPMWebServiceImp()
        {
            
        }
        #endregion
    }
}
