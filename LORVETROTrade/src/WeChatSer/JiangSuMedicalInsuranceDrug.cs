/*
 * One insurance drug: id, common name, a count that may be fractional, its unit, and a nested
 * westernDosage that is null when the response omits it.
 */
using System.Runtime.Serialization;

namespace LORVETRO.Trade.WeChatSer.Entries
{
    /// <summary>
    /// 江苏医保药品。
    /// </summary>
    [DataContract]
    public class JiangSuMedicalInsuranceDrug
    {
        [DataMember]
        public long id { get; set; }

        [DataMember]
        public string commonName { get; set; }

        [DataMember]
        public double count { get; set; }

        [DataMember]
        public string drugUnit { get; set; }

        [DataMember]
        public WxWesternDosage westernDosage { get; set; }
    }
}
