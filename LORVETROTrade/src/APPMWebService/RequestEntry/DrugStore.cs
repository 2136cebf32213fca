/*
 * Carries a drug store's psychiatry setting as an integer data member read from JSON.
 */
using System.Runtime.Serialization;

namespace LORVETRO.Trade.APPMWebService.Entries.RequestEntry
{
    /// <summary>
    /// 药店信息。
    /// </summary>
    [DataContract]
    public class DrugStore
    {
        [DataMember]
        public int psychiatry { get; set; }
    }
}
