/*
 * Holds one doctor's profile as a serializable data contract that also notifies WPF bindings when
 * the avatar changes. Only members marked DataMember are serialized; the avatar image, the two
 * department display strings and InsuranceCompany stay local. The display strings are computed on
 * every read, from the department names and, for ViewDpmtName, from the consult business state.
 * Clone gives the copy its own classify ID list, and FamousDoctor adds a fee to the contract.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Media;
using LORVETRO.Common.Log;

namespace LORVETRO.Domain
{
    /// <summary>
    /// 是否可咨询
    /// </summary>
    [DataContract]
    public class DoctorInfo:GalaSoft.MvvmLight.ObservableObject
    {
        [DataMember]
        public string account { get; set; } = "";
        /// <summary>
        /// Backing field for avatarImage; it has no DataMember, so a deserialized instance starts
        /// with no image.
        /// </summary>
        private ImageSource AvatarImage;
        /// <summary>
        /// 头像(绑定的头像只能通过这个属性去获取)
        /// </summary>
        public System.Windows.Media.ImageSource avatarImage
        {
            get { return AvatarImage; }
            set
            {
                AvatarImage = value;
                // Raising the change event lets bound views refresh when the image arrives; the
                // auto-properties in this class raise no such notice.
                RaisePropertyChanged(() => this.avatarImage);
            }
        }
        /// <summary>
        /// 咨询量
        /// </summary>
        [DataMember]
        public long busiCount { get; set; }
        [DataMember]
        public string avatar { get; set; } = "";
        /// <summary>
        /// 全名
        /// </summary>
        [DataMember]
        public string fullName { get; set; } = "";
        /// <summary>
        /// 科室ID
        /// </summary>
        [DataMember]
        public long dpmtId { get; set; }
        /// <summary>
        /// 父节点的科室id
        /// </summary>
        [DataMember]
        public long supDpmtId { get; set; }
        ///// <summary>
        ///// 科室名
        ///// </summary>
        [DataMember]
        public string dpmtName { get; set; } = "";
        [DataMember]
        public string supDpmtName { get; set; } = "";
        ///// <summary>
        ///// 医生等级，[数据HIS]
        ///// </summary>
        [DataMember]
        public string grade { get; set; } = "";
        /// <summary>
        /// 专业
        /// </summary>
        [DataMember]
        public string profession { get; set; } = "";
        /// <summary>
        /// 简介
        /// </summary>
        [DataMember]
        public string profile { get; set; } = "";
        /// <summary>
        /// 状态
        /// </summary>
        [DataMember]
        public long status { get; set; }
        /// <summary>
        /// 职称ID
        /// </summary>
        [DataMember]
        public int titleId { get; set; }
        /// <summary>
        /// 职称，显示界面使用[数据HIS]
        /// </summary>
        [DataMember]
        public string title { get; set; } = "";
        /// <summary>
        /// 医师类型 0 普通 1 专家 2 名医
        /// </summary>
        [DataMember]
        public int type { get; set; } = 0;
        /// <summary>
        /// 医师执业证照片
        /// </summary>
        [DataMember]
        public string regPic { get; set; } = "";
        /// <summary>
        /// 医院ID
        /// </summary>
        [DataMember]
        public long hospitalId { get; set; }
        /// <summary>
        /// 显示中文名
        /// </summary>
        [DataMember]
        public string cnName { get; set; } = "";
        [DataMember]
        public int queueCount { get; set; }
        /// <summary>
        /// 0 无资质 ,1双免， 2简医 ,  3简易
        /// </summary>
        [DataMember]
        public int showType { get; set; } = 0;
        [DataMember]
        public string dispatchAddr { get; set; } = "";
        //已选择的闪诊多科室ID列表
        [DataMember]
        public List<int> classifyIds { get; set; }
        //是否经过淘汰的太极医生链接过，当医生编辑器里面，关掉之后改为款友网的时候再进入医生编辑器后，改为false
        [DataMember]
        public bool TaijiConsult { get; set; }


        /// <summary>
        /// Shows the doctor's own department while the current consult is psychiatry and the parent
        /// department otherwise. Only the own name is turned from null into an empty string, so the
        /// parent branch can return null. The setter discards its value, so the result always
        /// follows the underlying names.
        /// </summary>
        public string ViewDpmtName
        {
            get
            {
              
                // This shared state is read on every get, so the same object can show different
                // names as the state changes, and nothing raises a change event when it does.
                if (Business.ConsultBusinessDmn.Instance.IsCurPsychiatry)
                {
                    return dpmtName ?? "";
                }
                else
                {
                    return supDpmtName;
                }
            }
            set
            {

            }
        }

        /// <summary>
        /// Joins parent and own department as "parent-own" and drops the dash when either is empty.
        /// For example, Surgery and Orthopedics give "Surgery-Orthopedics", an empty parent with
        /// Orthopedics gives "Orthopedics", and two empty names give "".
        /// </summary>
        public string FullViewDpmtName
        {
            get
            {
                
                if (string.IsNullOrEmpty(supDpmtName))
                {
                    if(!string.IsNullOrEmpty(dpmtName))
                        return dpmtName ;
                }
                else
                {
                    if (!string.IsNullOrEmpty(dpmtName))
                        return supDpmtName + "-" + dpmtName;
                    else
                        return supDpmtName;
                }
                return "";
            }
            set
            {

            }
        }
        /// <summary>
        /// Not serialized, unlike its neighbours, but MemberwiseClone in Clone still copies it.
        /// </summary>
        public string InsuranceCompany { get; set; } = "";

        [DataMember]
        public string presTitle { get; set; } = "";
        //医师级别 1=普通医师 2=名医 3=专家 4=科室名医
        [DataMember]
        public int jobType { get; set; }


        /// <summary>
        /// 克隆特殊要求 带有list 需要手动挨个复制
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone makes a shallow copy, and classifyIds is then replaced with a new
            // list holding the same IDs, so changes to the copy's list leave the original alone.
            // Every other reference, such as avatarImage, stays shared between the two objects.
            DoctorInfo doctor = null;
            try
            {
                doctor = this.MemberwiseClone() as DoctorInfo;
                if (doctor != null && this.classifyIds != null)
                {
                    doctor.classifyIds = new List<int>();
                    foreach (var o in classifyIds)
                    {
                        doctor.classifyIds.Add(o);
                    }
                }

            }
            catch (Exception ex)
            {
                // A failure is logged and whatever doctor holds is returned, which is null if the
                // shallow copy itself failed.
                FTLog.Instance.WriteLog("DoctorInfo.Clone()",ex);
            }
            

            return doctor;
        }
    }


    /// <summary>
    /// Adds a schedule fee to the doctor contract; as a DataContract itself, it serializes the
    /// inherited DataMember properties together with scheduFee.
    /// </summary>
    [DataContract]
    public class FamousDoctor : DoctorInfo
    {
        [DataMember]
        public float scheduFee
        {
            get;
            set;
        }
    }




}
