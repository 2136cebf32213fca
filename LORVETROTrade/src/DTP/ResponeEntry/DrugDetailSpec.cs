/*
 * Pairs a DTP product with its list of spec options. Either member is null when the response omits
 * it, so readers check before use.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LORVETRO.Trade.DTP.Entries.ResponeEntry
{
    /// <summary>
    /// DTP 药品规格。
    /// </summary>
    [DataContract]
    public class DrugDetailSpec
    {
        [DataMember]
        public DrugDetailGoods goods { get; set; }

        [DataMember]
        public List<DrugDetailSpecOption> specOption { get; set; }
    }
}
