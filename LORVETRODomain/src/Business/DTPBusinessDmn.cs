/*
 * Eagerly created singleton. It does not implement IFTClear, so ClearAll leaves its list alone.
 */
using System.Collections.Generic;
using LORVETRO.Trade.DTP.Entries.ResponeEntry;

namespace LORVETRO.Domain.Business
{
    /// <summary>
    /// 远程用药业务：购物车中的药品详情。
    /// </summary>
    public class DTPBusinessDmn
    {
        private static readonly DTPBusinessDmn instance = new DTPBusinessDmn();

        public static DTPBusinessDmn Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Starts as an empty list and becomes null only if a caller assigns null.
        /// </summary>
        public List<DrugDetail> DrugDetails { get; set; } = new List<DrugDetail>();
    }
}
