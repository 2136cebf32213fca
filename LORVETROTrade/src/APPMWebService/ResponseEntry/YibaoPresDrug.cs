using System.Runtime.Serialization;

namespace LORVETRO.Trade.APPMWebService.Entries.ResponseEntry
{
    /// <summary>
    /// 医保处方药品。
    /// </summary>
    [DataContract]
    public class YibaoPresDrug
    {
    }
}
