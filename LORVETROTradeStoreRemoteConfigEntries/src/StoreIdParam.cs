/*
 * Request data contract wrapping a single integer store identifier, sent as an IRequestEntry
 * through DataContract serialization.
 */
using LORVETRO.Trade.Interface;
using System.Runtime.Serialization;

namespace LORVETRO.Trade.StoreRemoteConfig.Entries
{
    /// <summary>
    /// 门店ID参数。
    /// </summary>
    [DataContract]
    public class StoreIdParam : IRequestEntry
    {
        [DataMember]
        public int storeId 
        { 
            get;
            set; 
        }
    }
}
