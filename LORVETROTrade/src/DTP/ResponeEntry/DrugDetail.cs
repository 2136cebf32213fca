using System.Runtime.Serialization;

namespace LORVETRO.Trade.DTP.Entries.ResponeEntry
{
    /// <summary>
    /// DTP 药品详情；图片地址为 imgPrefix 加 goods.thumb。
    /// </summary>
    [DataContract]
    public class DrugDetail
    {
        [DataMember]
        public DrugDetailSpec spec { get; set; }

        [DataMember]
        public string imgPrefix { get; set; }
    }
}
