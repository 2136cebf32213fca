/*
 * One DTP product as read from JSON: id, title, firm, thumb, unit, approval and usage_dosage, plus
 * the chufang flag. The underscored name is sent as written, and any missing member keeps its
 * default (null or 0).
 */
using System.Runtime.Serialization;

namespace LORVETRO.Trade.DTP.Entries.ResponeEntry
{
    /// <summary>
    /// DTP 商品；chufang 为 1 时是处方药。
    /// </summary>
    [DataContract]
    public class DrugDetailGoods
    {
        [DataMember]
        public int chufang { get; set; }

        [DataMember]
        public long id { get; set; }

        [DataMember]
        public string title { get; set; }

        [DataMember]
        public string firm { get; set; }

        [DataMember]
        public string thumb { get; set; }

        [DataMember]
        public string unit { get; set; }

        [DataMember]
        public string approval { get; set; }

        [DataMember]
        public string usage_dosage { get; set; }
    }
}
