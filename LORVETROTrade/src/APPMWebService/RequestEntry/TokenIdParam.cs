using LORVETRO.Trade.Interface;
using System.Runtime.Serialization;

namespace LORVETRO.Trade.APPMWebService.Entries.RequestEntry
{
    /// <summary>
    /// 带令牌的请求参数。
    /// </summary>
    [DataContract]
    public class TokenIdParam : IRequestEntry
    {
    }
}
