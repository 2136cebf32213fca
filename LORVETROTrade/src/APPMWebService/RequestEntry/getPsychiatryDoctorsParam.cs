/*
 * Request body for psychiatry doctors, carrying only preWay as an integer.
 */
using LORVETRO.Trade.Interface;
using System.Runtime.Serialization;

namespace LORVETRO.Trade.APPMWebService.Entries.RequestEntry
{
    /// <summary>
    /// 精神科医生查询。
    /// </summary>
    [DataContract]
    public class getPsychiatryDoctorsParam : IRequestEntry
    {
        [DataMember]
        public int preWay { get; set; }
    }
}
