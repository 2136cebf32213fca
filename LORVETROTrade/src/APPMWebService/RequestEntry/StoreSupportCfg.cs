using System.Runtime.Serialization;

namespace LORVETRO.Trade.APPMWebService.Entries.RequestEntry
{
    /// <summary>
    /// 药店支持医生配置。
    /// </summary>
    [DataContract]
    public class StoreSupportCfg
    {
    }
}
