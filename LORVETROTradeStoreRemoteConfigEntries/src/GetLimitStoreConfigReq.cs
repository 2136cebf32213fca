/*
 * Serializable request holding a single identifier string, marked with DataContract and DataMember
 * so it can travel as an IRequestEntry.
 */
using LORVETRO.Trade.Interface;
using System.Runtime.Serialization;

namespace LORVETRO.Trade.StoreRemoteConfig.Entries
{
    /// <summary>
    /// 阈值参数。
    /// </summary>
    [DataContract]
    public class GetLimitStoreConfigReq : IRequestEntry
    {
        [DataMember]
        public string macId 
        { 
            get;
            set; 
        }
    }
}
