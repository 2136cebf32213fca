/*
 * DataContract class: only DataMember properties are filled from the bill response. The two status
 * flags and usedCount are set in code by StoreInfoDmn.
 */
using System.Runtime.Serialization;

namespace LORVETRO.Domain.Store
{
    /// <summary>
    /// 药店套餐账单（getMonthlyBill）：结算方式（包月/连锁/单店）、计划次数、提醒阈值、用完后是否可延续使用，
    /// 以及是否还要查套餐使用量；usedCount 由 GetStoreCostInfo 更新。
    /// </summary>
    [DataContract]
    public class StoreERPInfo
    {
        /// <summary>
        /// 已取得账单数据。
        /// </summary>
        public bool IsGetMonthlyBillDataSuccess { get; set; }

        /// <summary>
        /// 平台已应答账单请求（应答可能是失败原因）。
        /// </summary>
        public bool IsGetMonthlyBillSuccess { get; set; }

        /// <summary>
        /// Without a Name argument, the JSON key is the property name itself, so renaming a
        /// property stops it from being filled.
        /// </summary>
        [DataMember]
        public bool IsNeedCallErp { get; set; }

        [DataMember]
        public string payMode { get; set; }

        [DataMember]
        public int totalCount { get; set; }

        [DataMember]
        public int threshold { get; set; }

        [DataMember]
        public bool isContinue { get; set; }

        public int usedCount { get; set; }
    }
}
