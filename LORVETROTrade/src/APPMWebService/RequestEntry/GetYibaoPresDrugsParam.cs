/*
 * Request body for the drugs of one insurance prescription, identified only by presId.
 */
using LORVETRO.Trade.Interface;
using System.Runtime.Serialization;

namespace LORVETRO.Trade.APPMWebService.Entries.RequestEntry
{
    /// <summary>
    /// 医保处方药品查询。
    /// </summary>
    [DataContract]
    public class GetYibaoPresDrugsParam : IRequestEntry
    {
        [DataMember]
        public long presId { get; set; }
    }
}
