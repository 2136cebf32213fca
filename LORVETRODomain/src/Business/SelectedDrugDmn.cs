/*
 * Holds one shared, serializable selection of pharmacy drugs together with the store and customer
 * details that go with it. The object is created lazily through Instance and passed to
 * GlobalCacheDataMng on creation. PcDrug describes one chosen drug, and its DataMember names fix
 * the keys used when it is serialized. Clear resets every field in place rather than replacing the
 * object, so references to the instance or to its Drugs list stay valid.
 */
using LORVETRO.Common.DataDefine;
using LORVETRO.Common.Utility;
using LORVETRO.Trade.WeChatSer.Entries;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LORVETRO.Domain.Business
{
    /// <summary>
    /// 一级包含多个二级，不适合做单例模式数据，
    /// </summary>
    [DataContract]
    public class SelectedDrugDmn : IFTClear
    {
        #region 单例模式
        static object SyncRoot = new object();
        private static SelectedDrugDmn instance = null;
        public static SelectedDrugDmn Instance
        {
            get
            {
                lock (SyncRoot)
                {
                    if (instance == null)
                    {
                        System.Threading.Interlocked.CompareExchange(ref instance, new SelectedDrugDmn(), null);
                        LORVETRO.Domain.CacheManager.GlobalCacheDataMng.Instance.AddData(instance);
                    }
                }
                return instance;
            }
        }
        #endregion

        /// <summary>
        /// 药房的连锁门店Id
        /// </summary>
        [DataMember]
        public long ChainId
        {
            get;
            set;
        }

        /// <summary>
        /// 药房的门店Id
        /// </summary>
        [DataMember]
        public long StoreId
        {
            get;
            set;
        }

        /// <summary>
        /// 客户姓名
        /// </summary>
        [DataMember]
        public string CustName
        {
            get;
            set;
        }

        /// <summary>
        /// 客户性别
        /// </summary>
        [DataMember]
        public string Sex
        {
            get;
            set;
        }

        /// <summary>
        /// 客户年龄
        /// </summary>
        [DataMember]
        public string Age
        {
            get;
            set;
        }

        /// <summary>
        /// 客户体重
        /// </summary>
        [DataMember]
        public double Weight
        {
            get;
            set;
        }

        /// <summary>
        /// 药品属性
        /// </summary>
        private List<PcDrug> drugs = new List<PcDrug>();

        /// <summary>
        /// 药品属性
        /// </summary>
        [DataMember]
        public List<PcDrug> Drugs
        {
            get
            {
                // The field initializer does not cover a setter that assigns null, or
                // deserialization that leaves the field unset, so the getter rebuilds an empty
                // list here; callers never get null from Drugs.
                if (drugs == null)
                {
                    drugs = new List<PcDrug>();
                }
                return drugs;
            }
            set { drugs = value; }
        }

        /// <summary>
        /// 药品单剂
        /// </summary>
        [DataMember]
        public double jiNumber
        {
            get;
            set;
        }

        /// <summary>
        /// This integer drug category starts at 0, and Clear restores 0.
        /// </summary>
        [DataMember]
        public int DrugType { get; set; }

        #region 接口实现IFTClear

        public void Clear()
        {
            // Empties the current list object through the getter, so a null field is replaced
            // first, and any code holding the list sees it become empty.
            Drugs.Clear();
            // Strings are reset to empty text rather than null, so readers of Sex, CustName and
            // Age get "" after a clear.
            Sex = "";
            jiNumber = 0;
            DrugType = 0;
            StoreId = 0;
            CustName = "";
            ChainId = 0;
            Age = "";
            Weight = 0;
        }
        /// <summary>
        /// 业务数据和缓存数据都包含清空数
        /// </summary>
        public void AnyRedrectModeClear()
        {
        }
        #endregion
    }

    /// <summary>
    /// 药品属性类
    /// </summary>
    [DataContract]
    public class PcDrug
    {
        /// <summary>
        /// 药品在药房存放的唯一标识，非药品Id
        /// </summary>
        [DataMember(Name = "onsellId")]
        public long OnSellId
        {
            get;
            set;
        }

        /// <summary>
        /// 药品数量
        /// </summary>
        [DataMember(Name = "count")]
        public double Count
        {
            // Quantity is a double, so a fractional count such as 0.5 is kept and serialized as
            // written.
            get;
            set;
        }

        /// <summary>
        /// 批次（必填）（ERP使用）
        /// </summary>
        [DataMember(Name = "batchNumbe")]
        public string BatchNumbe
        {
            // The serialized key is "batchNumbe", exactly as written in the DataMember attribute,
            // so renaming the property does not change the key.
            get;
            set;
        }

        /// <summary>
        /// 用药剂量描述
        /// </summary>
        [DataMember]
        public string dosage
        {
            // No Name is given here, so the key is the member name dosage itself, unlike the
            // neighbouring members, which set their key names explicitly.
            get;
            set;
        }

        /// <summary>
        /// 药品名称（必填）
        /// </summary>
        [DataMember(Name = "drugName")]
        public string DrugName
        {
            get;
            set;
        }

        /// <summary>
        /// 药品Id（标识药品唯一编码）（必填DTP和ERP使用）
        /// </summary>
        [DataMember(Name = "drugId")]
        public string DrugId
        {
            get;
            set;
        }

        /// <summary>
        /// 药品单位（必填）
        /// </summary>
        [DataMember(Name = "drugUnit")]
        public string DrugUnit
        {
            get;
            set;
        }

        /// <summary>
        /// This member also takes its own name as its key, and it carries a WxWesternDosage object
        /// that is serialized along with the drug.
        /// </summary>
        [DataMember]
        public WxWesternDosage westernDosage
        {
            get;
            set;
        }

    }
}
