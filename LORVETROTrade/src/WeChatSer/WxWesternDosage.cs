using System.Runtime.Serialization;

namespace LORVETRO.Trade.WeChatSer.Entries
{
    /// <summary>
    /// 西药用法用量。
    /// </summary>
    [DataContract]
    public class WxWesternDosage
    {
    }
}
