/*
 * Keeps the shared doctor state: the full doctor list, the currently shown list, and the
 * parameters for requesting that list. Both lists raise change notifications through the MvvmLight
 * Set helper, so bound views update when a list is replaced. The query methods read these lists to
 * look up a doctor by account or to collect shown accounts. CopyFromWechatData fills the request
 * parameters from a callback, and Clear resets only those parameters. Instance can also be
 * replaced through its setter.
 */
using System;
using System.Collections.Generic;
using LORVETRO.Trade.WeChatSer.Entries;
using LORVETRO.Common.DataDefine;
using LORVETRO.Common.Utility;
using LORVETRO.Common.Log;
using LORVETRO.Trade.WeChatSer.Entries.ResponeEntry;
using LORVETRO.Common.Reflex;
using LORVETRO.Trade.APPMWebService.Entries;
using LORVETRO.Domain.CacheManager;
using LORVETRO.Domain.Business;
using GalaSoft.MvvmLight;

namespace LORVETRO.Domain.Doctor
{
    /// <summary>
    /// 医生领域模型
    /// </summary>
    public class DoctorDmn : ObservableObject, IFTClear
    {
        #region 单例模式

        static object SyncRoot = new object();
        private static DoctorDmn instance = null;

        /// <summary>
        /// 单例模式
        /// </summary>
        public static DoctorDmn Instance
        {
            get
            {
                lock (SyncRoot)
                {
                    if (instance == null)
                    {
                        System.Threading.Interlocked.CompareExchange(ref instance, new DoctorDmn(), null);
                        GlobalCacheDataMng.Instance.AddData(instance);
                    }
                }
                return instance;
            }
            // Assigning replaces the shared object under the same lock; assigning null makes the
            // next read build a new DoctorDmn and pass it to AddData again.
            set
            {
                lock (SyncRoot)
                {
                    instance = value;
                }
            }
        }

        #endregion

        /// <summary>
        /// 在线医生列表
        /// </summary>
        private List<DoctorInfo> currentDocList;
        public List<DoctorInfo> CurrentDocList
        {
            get { return currentDocList; }
            set
            {
                // Set compares the old and new list and notifies only when they differ, so adding
                // or removing items in the same list raises nothing; assign a new list to refresh
                // bindings.
                Set(() => CurrentDocList, ref currentDocList, value);
            }
        }

        /// <summary>
        /// 所有医生
        /// </summary>
        private List<DoctorInfo> doctorList;
        public List<DoctorInfo> DoctorList
        {
            get { return doctorList; }
            set
            {
                Set(() => DoctorList, ref doctorList, value);
            }
        }

        /// <summary>
        /// 请求在线医生列表是否覆盖当前列表（1：是/0：否）
        /// </summary>
        public int iscover { get; set; }

        /// <summary>
        /// 科室编号集合（获取医生列表时应携带该参数）
        /// </summary>
        public List<long> dpmtIds { get; set; }

        /// <summary>
        /// 根据医生账号获取医生信息
        /// </summary>
        /// <param name="account"></param>
        /// <param name="doctor"></param>
        /// <returns></returns>
        public bool GetDoctorInfoByAccount(string account, ref DoctorInfo doctor)
        {
            // Returns false without touching doctor when the list is null or empty, or when
            // account is null or empty. Otherwise the first item whose account equals the argument
            // exactly, case-sensitively, is returned. Null items never match, because
            // item?.account yields null.
            if (DoctorList?.Count > 0 && !string.IsNullOrEmpty(account))
            {
                foreach (var item in DoctorList)
                {
                    if (account.Equals(item?.account))
                    {
                        doctor = item;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 判断在线医生列表是否为空数据
        /// </summary>
        /// <returns></returns>
        public bool IsCurrentDocListEmpty()
        {
            // A null list and a list with zero items both count as empty.
            if (CurrentDocList != null)
            {
                if (CurrentDocList?.Count > 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 获取可视医生账号
        /// </summary>
        /// <returns></returns>
        public List<string> GetCurrentDoctorOnlineAccounts()
        {
            List<string> onlineDocNames = new List<string>();
            if (!IsCurrentDocListEmpty())
            {
                foreach (DoctorInfo item in CurrentDocList)
                {
                    if (item != null)
                    {
                        // Only non-null entries whose status is not 2 and whose account is
                        // non-empty are kept, in list order and with duplicates kept. For example,
                        // accounts a (status 1), b (status 2) and an empty one (status 0) give
                        // just [a].
                        if (item.status != 2)
                        {
                            if (!string.IsNullOrEmpty(item?.account))
                            {
                                onlineDocNames.Add(item.account);
                            }
                        }
                    }

                }
            }
            return onlineDocNames;
        }

        /// <summary>
        /// 重置请求医生列表参数
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        public void CopyFromWechatData<T>(WeChatCallBackData<T> data)
        {
            // A null callback leaves both parameters unchanged. The list reference is stored as it
            // is, so later changes to data.dpmtIds show up here.
            if (data != null)
            {
                iscover = data.isCover;
                dpmtIds = data.dpmtIds;
            }
        }

        #region 接口实现IFTClear

        public void Clear()
        {            
            // Only the request parameters are reset; DoctorList and CurrentDocList keep their
            // contents.
            iscover = 0;
            dpmtIds = null;
        }
        /// <summary>
        /// 业务数据和缓存数据都包含清空数
        /// </summary>
        public void AnyRedrectModeClear()
        {
        }
        #endregion

        /// <summary>
        /// 是否可见精神病分类
        /// </summary>
        /// <returns></returns>
        public bool IsVisibleMentalDiseaseClassify()
        {
            //以下业务类型没有配置
            JalriNix.EntryType[] entryTypes = new JalriNix.EntryType[]
            {
                JalriNix.EntryType.CalreTorXiaoWu,
                JalriNix.EntryType.DravoVelRemote
            };

            // Returns false as soon as the current BusinessType of ConsultBusinessDmn matches one
            // of the two listed entry types, and true for any other type.
            foreach (var item in entryTypes)
            {
                if (ConsultBusinessDmn.Instance.BusinessType == item)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
