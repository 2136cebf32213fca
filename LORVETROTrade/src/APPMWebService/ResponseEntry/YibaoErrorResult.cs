using System.Runtime.Serialization;

namespace LORVETRO.Trade.APPMWebService.Entries.ResponseEntry
{
    /// <summary>
    /// 医保错误信息。
    /// </summary>
    [DataContract]
    public class YibaoErrorResult
    {
    }
}
