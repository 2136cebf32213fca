/*
 * One terminal configuration entry. key names the entry, value holds the 64-bit number and
 * strValue the text, and each member is left at its default when absent.
 */
using System.Runtime.Serialization;

namespace LORVETRO.Trade.APPMWebService.Entries.RequestEntry
{
    /// <summary>
    /// 终端功能配置项：数值 value 与文本 strValue。
    /// </summary>
    [DataContract]
    public class KeyValue
    {
        [DataMember]
        public string key { get; set; }

        [DataMember]
        public long value { get; set; }

        [DataMember]
        public string strValue { get; set; }
    }
}
