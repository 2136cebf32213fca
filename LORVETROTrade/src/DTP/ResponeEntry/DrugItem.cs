using System.Runtime.Serialization;

namespace LORVETRO.Trade.DTP.Entries.ResponeEntry
{
    /// <summary>
    /// DTP 药品。
    /// </summary>
    [DataContract]
    public class DrugItem
    {
    }
}
