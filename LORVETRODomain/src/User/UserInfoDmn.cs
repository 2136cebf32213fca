/*
 * Holds the current customer's identity and profile in a single lazily created instance. On
 * creation the instance registers itself with GlobalCacheDataMng as an IFTClear, and Clear resets
 * every field to its empty value.
 */
using System.Windows.Media;
using LORVETRO.Common.DataDefine;
using LORVETRO.Common.Utility;
using LORVETRO.Domain.CacheManager;

namespace LORVETRO.Domain.User
{
    /// <summary>
    /// 当前顾客的资料，顾客会话结束时清空。
    /// </summary>
    public class UserInfoDmn : IFTClear
    {
        static object SyncRoot = new object();
        private static UserInfoDmn instance = null;
        public static UserInfoDmn Instance
        {
            get
            {
                // The lock makes creation and registration happen once even when several threads
                // ask at the same moment. Without it, two instances could be built and both
                // registered.
                lock (SyncRoot)
                {
                    if (instance == null)
                    {
                        instance = new UserInfoDmn();
                        // Registration happens only inside the creation branch, so the one
                        // instance is registered exactly once.
                        GlobalCacheDataMng.Instance.AddData(instance);
                    }
                }
                return instance;
            }
        }

        public string ftId { get; set; }
        public string openId { get; set; }
        public string nickName { get; set; }
        public ImageSource avatar { get; set; }
        public string custName { get; set; }

        /// <summary>
        /// 证件类型：0 身份证，1 社保卡，2 电子医保卡。
        /// </summary>
        public int cardType { get; set; }
        public string IDCardNo { get; set; }
        public string SSCardNo { get; set; }
        public string ElectronicCardNo { get; set; }
        public string cardPicUrl { get; set; }
        public int Age { get; set; }

        /// <summary>
        /// 1 男，2 女，0 未知。
        /// </summary>
        public int Sex { get; set; }
        public double Weight { get; set; }
        public string MobilePhoneNo { get; set; }

        /// <summary>
        /// 顾客已扫实名二维码。
        /// </summary>
        public bool IsScaned { get; set; }

        /// <summary>
        /// 已有有效的实名身份（身份证号格式正确）。
        /// </summary>
        public bool IsValid
        {
            // Validity depends only on the ID card number format, not on cardType or IsScaned. A
            // customer known only by a social security or electronic card number is therefore not
            // valid.
            get { return IDCardNoHelper.IsCorrectFormat(IDCardNo); }
        }

        public void Clear()
        {
            // The chained assignment nulls every string field in one statement. Resetting cardType
            // to 0 puts it back to ID card, and Sex 0 means unknown.
            ftId = openId = nickName = custName = IDCardNo = SSCardNo = ElectronicCardNo = cardPicUrl = MobilePhoneNo = null;
            avatar = null;
            cardType = Age = Sex = 0;
            Weight = 0;
            IsScaned = false;
        }

        public void AnyRedrectModeClear()
        {
        }
    }
}
