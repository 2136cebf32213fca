/*
 * Request body holding only the store ID, sent when a query is keyed by store.
 */
using LORVETRO.Trade.Interface;
using System.Runtime.Serialization;

namespace LORVETRO.Trade.APPMWebService.Entries.RequestEntry
{
    /// <summary>
    /// 按药店ID查询。
    /// </summary>
    [DataContract]
    public class GetByStoreIdReq : IRequestEntry
    {
        [DataMember]
        public long storeId { get; set; }
    }
}
