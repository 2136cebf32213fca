/*
 * Insurance prescription detail response. yibaoError has no DataMember, so JSON never fills it;
 * only code sets it.
 */
using System.Runtime.Serialization;

namespace LORVETRO.Trade.APPMWebService.Entries.ResponseEntry
{
    /// <summary>
    /// 医保处方详情；errorResult 为医保返回的错误 JSON。
    /// </summary>
    [DataContract]
    public class YibaoPresDetailData
    {
        [DataMember]
        public string errorResult { get; set; }

        public YibaoErrorResult yibaoError { get; set; }
    }
}
