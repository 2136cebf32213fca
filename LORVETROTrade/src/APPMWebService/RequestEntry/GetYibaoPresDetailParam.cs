/*
 * Request body for one insurance prescription's detail, identified only by its presId.
 */
using LORVETRO.Trade.Interface;
using System.Runtime.Serialization;

namespace LORVETRO.Trade.APPMWebService.Entries.RequestEntry
{
    /// <summary>
    /// 医保处方详情查询。
    /// </summary>
    [DataContract]
    public class GetYibaoPresDetailParam : IRequestEntry
    {
        [DataMember]
        public long presId { get; set; }
    }
}
