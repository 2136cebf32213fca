/*
 * Requests doctor details for a list of accounts. It inherits TokenIdParam, so it is sent as a
 * token-carrying request.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LORVETRO.Trade.APPMWebService.Entries.RequestEntry
{
    /// <summary>
    /// 按账号查询医生详情。
    /// </summary>
    [DataContract]
    public class GetDoctorsDetailReq : TokenIdParam
    {
        [DataMember]
        public List<string> accounts { get; set; }
    }
}
