/*
 * One spec choice of a DTP drug: a title plus productprice, read from JSON as a double.
 */
using System.Runtime.Serialization;

namespace LORVETRO.Trade.DTP.Entries.ResponeEntry
{
    /// <summary>
    /// DTP 规格选项。
    /// </summary>
    [DataContract]
    public class DrugDetailSpecOption
    {
        [DataMember]
        public string title { get; set; }

        [DataMember]
        public double productprice { get; set; }
    }
}
