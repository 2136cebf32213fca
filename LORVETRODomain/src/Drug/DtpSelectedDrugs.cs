/*
 * Holds the shared, bindable collection of selected DrugItem entries. The object is created lazily
 * through Instance and passed to GlobalCacheDataMng on creation.
 */
using System.Collections.ObjectModel;
using LORVETRO.Common.DataDefine;
using LORVETRO.Domain.CacheManager;
using LORVETRO.Trade.DTP.Entries.ResponeEntry;
using LORVETRO.Common.Log;
using GalaSoft.MvvmLight;

namespace LORVETRO.Domain.Drug
{
    /// <summary>
    /// 选中的药品集合
    /// </summary>
    public class DtpSelectedDrugs : ObservableObject, IFTClear
    {
        #region 单例模式
        static object SyncRoot = new object();
        private static DtpSelectedDrugs instance = null;
        public static DtpSelectedDrugs Instance
        {
            get
            {
                lock (SyncRoot)
                {
                    if (instance == null)
                    {
                        System.Threading.Interlocked.CompareExchange(ref instance, new DtpSelectedDrugs(), null);
                        GlobalCacheDataMng.Instance.AddData(instance);
                    }
                }
                return instance;
            }
        }
        #endregion
        private ObservableCollection<DrugItem> selectedDrugs;
        public ObservableCollection<DrugItem> SelectedDrugs
        {
            get { return selectedDrugs; }
            // Replacing the collection raises PropertyChanged for SelectedDrugs, while adding or
            // removing items is reported by the ObservableCollection's own change events.
            set { selectedDrugs = value; RaisePropertyChanged(() => SelectedDrugs); }
        }


        public DtpSelectedDrugs()
        {
            // The constructor fills the collection, so Clear and callers can use it without a null
            // check.
            SelectedDrugs = new ObservableCollection<DrugItem>();
        }
        
        #region 接口实现IFTClear
        public void Clear()
        {
            // Empties the existing collection in place, so views bound to it see the items removed
            // while the reference stays the same.
            SelectedDrugs.Clear();
        }
        /// <summary>
        /// 包含处方缓存数据和业务流数据
        /// </summary>
        public void AnyRedrectModeClear()
        {
            
        }
        #endregion
    }
}
