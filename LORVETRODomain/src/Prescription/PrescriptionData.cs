/*
 * Holds the single prescription shown in the WPF client: patient, doctor and hospital details, the
 * audit status, a QR code image and the list of prescribed drugs. Every property except DrugType
 * and Drugs raises PropertyChanged on each assignment, even when the value is unchanged, so bound
 * views refresh. The constructor picks a limit for the hospital name length from the primary
 * screen width before anything can set Hospital. The Hospital and Weight setters clean their
 * input. Clear resets all fields to placeholders or empty values, so the same instance can show
 * the next prescription.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Windows.Media;
using LORVETRO.Common.DataDefine;
using LORVETRO.Common.Log;
using LORVETRO.Common.Utility;
using LORVETRO.Domain.CacheManager;
using GalaSoft.MvvmLight;

namespace LORVETRO.Domain.Prescription
{
    /// <summary>
    /// 处方模型
    /// </summary>
    public class PrescriptionData : ObservableObject, IFTClear
    {
        #region 单例模式   
        static object SyncRoot = new object();
        
        private static PrescriptionData instance = null;

        public static PrescriptionData Instance
        {
            get
            {
                lock (SyncRoot)
                {
                    if (instance == null)
                    {
                        // The lock lets only one thread create the object, and the exchange stores
                        // it only while the field is null, so AddData receives the same instance
                        // that later reads return.
                        System.Threading.Interlocked.CompareExchange(ref instance, new PrescriptionData(), null);
                        GlobalCacheDataMng.Instance.AddData(instance);
                    }
                }
                return instance;
            }
        }
        #endregion

        /// <summary>
        /// 药理分类
        /// </summary>
        public int DrugType { get; set; } = -1;

        /// <summary>
        /// Sets HospitalLength before any Hospital assignment can run the truncating setter. The
        /// initial "XXXXXXXXXX" comes from a field initializer, so it never passes through that
        /// setter.
        /// </summary>
        public PrescriptionData()
        {
            this.drugs = new ObservableCollection<Drug>();

            // A primary screen width of at least 1366 allows 46 characters for the hospital name,
            // and a narrower width allows 32; for example, a width of 1280 gives 32. The width is
            // read once, at construction.
            if (System.Windows.SystemParameters.PrimaryScreenWidth >= 1366)
            {
                HospitalLength = 46;
            }
            else
            {
                HospitalLength = 32;
            }
        }

        /// <summary>
        /// 患者手机
        /// </summary>
        private string phone;
        public string Phone
        {
            get { return this.phone; }
            set
            {
                this.phone = value;
                RaisePropertyChanged(() => this.Phone);
            }
        }

        /// <summary>
        /// 处方标题（方剂名，普通二维码为空）
        /// </summary>
        private string presTitle;
        public string PresTitle
        {
            get { return this.presTitle; }
            set
            {
                presTitle = value;
                RaisePropertyChanged(() => this.PresTitle);
            }
        }

        /// <summary>
        /// 审方状态（0未审方/1审方通过/2审方不通过）
        /// </summary>
        private int auditStatus;
        public int AuditStatus
        {
            get { return this.auditStatus; }
            set
            {
                auditStatus = value;
                RaisePropertyChanged(() => this.AuditStatus);
            }
        }

        /// <summary>
        /// 二维码图片数据流
        /// </summary>
        private ImageSource qrCode;  //该类型的对象就没有base64
        /// <summary>
        /// Clear sets this to null, so views bound to QrCode receive a null image after a reset.
        /// </summary>
        public ImageSource QrCode
        {
            get { return this.qrCode; }
            set
            {
                qrCode = value;
                RaisePropertyChanged(() => this.QrCode);
            }
        }

        /// <summary>
        /// 医院名称
        /// </summary>
        private string hospital = "XXXXXXXXXX";
        public string Hospital
        {
            get { return this.hospital; }
            // This setter relies on HospitalLength being set by the constructor. A null name is
            // stored as null, and a name of exactly HospitalLength characters is kept whole.
            set
            {
                hospital = value;
                // Long names are cut to HospitalLength - 3 characters and "..." is added, so the
                // result is HospitalLength characters. For example, a 50-character name with
                // limit 46 becomes 43 + 3 = 46 characters.
                if (hospital != null && hospital.Length > HospitalLength)
                {
                    hospital = hospital.Substring(0, HospitalLength - 3) + "...";
                }
                RaisePropertyChanged(() => this.Hospital);
            }
        }

        /// <summary>
        /// 处方编号
        /// </summary>
        private string taskId = "XXXXX";
        public string TaskId
        {
            get { return this.taskId; }
            // "XXXXX" is the placeholder shown before a real number is assigned, and Clear writes
            // it back.
            set
            {
                taskId = value;
                RaisePropertyChanged(() => this.TaskId);
            }
        }

        /// <summary>
        /// 开具日期
        /// </summary>
        private DateTime time;
        /// <summary>
        /// Time holds DateTime's default minimum value until it is assigned; Clear sets it to the
        /// current local time rather than back to that default.
        /// </summary>
        public DateTime Time
        {
            get { return this.time; }
            set
            {
                time = value;
                RaisePropertyChanged(() => this.Time);
            }
        }

        /// <summary>
        /// 科室
        /// </summary>
        private string department;
        public string Department
        {
            get { return this.department; }
            set
            {
                department = value;
                RaisePropertyChanged(() => this.Department);
            }
        }

        /// <summary>
        /// 患者姓名
        /// </summary>
        private string patientName = "";
        /// <summary>
        /// PatientName starts as an empty string, while Sex, Age and Department start as null;
        /// Clear sets all of them to empty strings.
        /// </summary>
        public string PatientName
        {
            get { return this.patientName; }
            set
            {
                patientName = value;
                RaisePropertyChanged(() => this.PatientName);
            }
        }

        /// <summary>
        /// 性别
        /// </summary>
        private string sex;
        public string Sex
        {
            get { return this.sex; }
            set
            {
                sex = value;
                RaisePropertyChanged(() => this.Sex);
            }
        }

        /// <summary>
        /// 年龄
        /// </summary>
        private string age;
        public string Age
        {
            get { return this.age; }
            set
            {
                age = value;
                RaisePropertyChanged(() => this.Age);
            }
        }

        /// <summary>
        /// 体重
        /// </summary>
        private string weight;
        public string Weight
        {
            get { return this.weight; }
            set
            {
                // Accepts only text that parses, under the current culture, as a number greater
                // than zero. For example, "65.5" is stored as typed, "abc" or null empties the
                // field, and "0" or "-3" leaves the previous weight in place. PropertyChanged is
                // raised in all three cases.
                double doubleWeight;
                if (double.TryParse(value, out doubleWeight))
                {
                    if (doubleWeight > 0)
                    {
                        weight = value;
                    }
                }
                else
                {
                    weight = "";
                }                
                RaisePropertyChanged(() => this.Weight);
            }
        }

        /// <summary>
        /// 药物过敏史
        /// </summary>
        private string allergyHistory;
        public string AllergyHistory
        {
            get { return this.allergyHistory; }
            set
            {
                allergyHistory = value;
                RaisePropertyChanged(() => this.AllergyHistory);
            }
        }

        /// <summary>
        /// 诊断
        /// </summary>
        private string diagnose;
        public string Diagnose
        {
            get { return this.diagnose; }
            set
            {
                diagnose = value;
                RaisePropertyChanged(() => this.Diagnose);
            }
        }

        /// <summary>
        /// 用药建议
        /// </summary>
        private string suggest;
        public string Suggest
        {
            get { return this.suggest; }
            set
            {
                suggest = value;
                RaisePropertyChanged(() => this.Suggest);
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        private string remark;
        public string Remark
        {
            get { return this.remark; }
            set
            {
                remark = value;
                RaisePropertyChanged(() => this.Remark);
            }
        }

        /// <summary>
        /// 医生姓名
        /// </summary>
        private string doctorName;
        public string DoctorName
        {
            get { return this.doctorName; }
            set
            {
                doctorName = value;
                RaisePropertyChanged(() => this.DoctorName);
            }
        }

        /// <summary>
        /// 药师姓名
        /// </summary>
        private string pharmacist;
        public string Pharmacist
        {
            get { return this.pharmacist; }
            set
            {
                pharmacist = value;
                RaisePropertyChanged(() => this.Pharmacist);
            }
        }

        /// <summary>
        /// 药品信息
        /// </summary>
        private ObservableCollection<Drug> drugs;
        public ObservableCollection<Drug> Drugs
        {
            get
            {
                return this.drugs;
            }
            // Unlike the other properties, assigning Drugs raises no PropertyChanged, so views
            // bound to Drugs are not told of a replacement. Item changes within the collection are
            // still reported by the collection itself.
            set
            {
                this.drugs = value;
            }
        }

        #region 接口实现IFTClear
        /// <summary>
        /// This is the maximum length of the hospital name, set only in the constructor to 46 or 32
        /// and read by the Hospital setter.
        /// </summary>
        private int HospitalLength;
        public void Clear()
        {
            // Each reset goes through the property setters, so every bound field gets a
            // PropertyChanged notification.
            this.AuditStatus = 0;
            this.QrCode = null;
            // Empties the drug collection in place; Drugs must not be null here, which holds as
            // long as nothing has assigned null to it after the constructor.
            this.Drugs.Clear();
            // The placeholder is 10 characters, below both length limits, so the setter stores it
            // unchanged.
            this.Hospital = "XXXXXXXXXX";
            this.TaskId = "XXXXX";
            this.Time = DateTime.Now;
            this.Department = "";
            this.PatientName = "";
            this.Phone = "";
            this.Sex = "";
            this.Age = "";
            // An empty string fails to parse, so the Weight setter takes the branch that sets the
            // field to empty.
            this.Weight = "";
            this.AllergyHistory = "";
            this.Diagnose = "";
            this.Suggest = "";
            this.Remark = "";
            this.DoctorName = "";
            this.Pharmacist = "";
            this.PresTitle = "";
            // -1 is also the initial value, so a cleared object matches a new one here; DrugType
            // has no notification, so no view is told of this change.
            this.DrugType = -1;
        }
        /// <summary>
        /// 包含处方缓存数据和业务流数据
        /// </summary>
        public void AnyRedrectModeClear()
        {
        }
        #endregion
    }

    /// <summary>
    /// 处方中的药品
    /// </summary>
    [DataContract]
    public class Drug
    {
        /// <summary>
        /// 药品Id
        /// </summary>
        [DataMember(Name = "drugId")]
        public long DrugId
        {
            // DrugId is a long here, while PcDrug.DrugId is a string, so moving ids between the
            // two needs a conversion.
            get;
            set;
        }

        /// <summary>
        /// 药品名称
        /// </summary>
        [DataMember(Name = "drugName")]
        public string DrugName
        {
            get;
            set;
        }

        /// <summary>
        /// 药品数量
        /// </summary>
        [DataMember(Name = "num")]
        public double DrugNum
        {
            // This value is serialized under the key num, not drugNum.
            get;
            set;
        }

        /// <summary>
        /// 是否非处方药
        /// </summary>
        public bool IsOtc
        {
            // IsOtc has no DataMember attribute, so DataContract serialization skips it; Dosage
            // and DrugUnit below are left out in the same way.
            get;
            set;
        }

        /// <summary>
        /// 批准文号
        /// </summary>
        [DataMember(Name = "apprNumber")]
        public string ApprNumber
        {
            get;
            set;
        }

        /// <summary>
        /// 生产企业
        /// </summary>
        [DataMember(Name = "companyName")]
        public string CompanyName
        {
            get;
            set;
        }

        /// <summary>
        /// 规格
        /// </summary>
        [DataMember(Name = "spec")]
        public string Spec
        {
            get;
            set;
        }

        /// <summary>
        /// 用法用量
        /// </summary>
        public string Dosage
        {
            get;
            set;
        }

        /// <summary>
        /// 药品单位
        /// </summary>
        public string DrugUnit
        {
            get;
            set;
        }
    }
}
