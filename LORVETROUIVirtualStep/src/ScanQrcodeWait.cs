/*
 * Waits for a phone to scan a QR code, then moves the kiosk flow forward with the prescription
 * data the scan delivers. InitResource first checks that a doctor is available, using the
 * medical-insurance check or the ordinary one depending on the flow flag "IsChengDuYiBao". Only
 * then does it show the QR control and a cancellable countdown window. The scan callback parses
 * the pushed JSON, checks it, and copies it into the shared singleton domain objects (user, store,
 * selected drug, consult, doctor). It then either skips straight to the doctor-selection step or
 * looks up online doctors first. Every failure that shows a prompt also sends the flow home
 * through ShowGetDoctorPrompt.
 */
using LORVETRO.Common.Log;
using LORVETRO.Domain;
using LORVETRO.Domain.Business;
using LORVETRO.Domain.Doctor;
using LORVETRO.Domain.Store;
using LORVETRO.Domain.User;
using LORVETRO.Trade.APPMWebService.Entries.RequestEntry;
using LORVETRO.Trade.APPMWebService.Entries.ResponseEntry;
using LORVETRO.Trade.APPMWebServiceImp;
using LORVETRO.Trade.ReciveSerImp;
using LORVETRO.Trade.WeChatSer.Entries.ResponeEntry;
using LORVETRO.UI.StepNode;
using LORVETRO.UI.View.Views.Home;
using LORVETRO.UI.View.Views.Home.Control;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using LORVETRO.Common.Utility;
using GalaSoft.MvvmLight.Messaging;
using LORVETRO.APP.IocFactory;
using LORVETRO.Trade.Interface;

namespace LORVETRO.UI.VirtualStep
{
    public class ScanQrcodeWait : StepNodeBase
    {
        PhoneRegistrationWaitWindow waitWindow;
        QrCodeControl qrCodeControl;

        /// <summary>
        /// True only when the resource's string form is exactly "1". A missing resource gives null
        /// and so false.
        /// </summary>
        public bool IsChengDuYiBao
        {
            get
            {
                return (GetFlowResource("IsChengDuYiBao")?.ToString()) == "1";
            }
        }

        public override void InitResource()
        {
            base.InitResource();
            // Each check shows its own prompt and requests the home page when it fails. Returning
            // here leaves no QR code or wait window on screen.
            if (IsChengDuYiBao)
            {
                //成都医保询问医生在线状态
                if (!IsHaveYiBaoDoctorOnLine())
                {
                    return;
                }
            }
            else
            {
                if (!IsHaveDoctorOnLine())
                {
                    return;
                }
            }

            if (qrCodeControl == null)
            {
                qrCodeControl = new QrCodeControl();
            }
            qrCodeControl.IsShowIcon = false;
            qrCodeControl.Width = 200;
            qrCodeControl.Height = 200;
            qrCodeControl.Type = 10;
            qrCodeControl.Source = 11;
            // The control is only recreated after ClearResource has set it to null. The handler is
            // added on every InitResource call.
            qrCodeControl.ScanQrcodeCallBack += qrCodeControl_ScanQrcodeCallBack;

            qrCodeControl.IsShow = true;
            if (waitWindow != null && waitWindow.IsActive)
            {
                waitWindow.Close();
            }
            waitWindow = new PhoneRegistrationWaitWindow();

            // Cancelling leaves the whole flow and goes home instead of going back one step.
            waitWindow.CancleBtnClickCallBack += () =>
            {
                OnGoHomeRequest();
            };
            waitWindow.Show();
        }

        public override void ClearResource()
        {
            waitWindow?.Close();
            if (qrCodeControl != null)
            {
                qrCodeControl.IsShow = false;
            }
            qrCodeControl = null;
            // Closes the HttpWebRevImp singleton as part of leaving this step.
            HttpWebRevImp.Instance.Close();
        }

        /// <summary>
        /// The countdown text is only updated while the wait window is the active window.
        /// </summary>
        public override void TimeNotifyEvent(int iTime)
        {
            if (waitWindow != null && waitWindow.IsActive)
            {
                waitWindow.ShowCountDown(iTime.ToString());
            }
        }

        #region 事件处理
        /// <summary>
        /// Any exception from parsing or handling the push is logged and swallowed, so a bad scan
        /// leaves the step waiting.
        /// </summary>
        private void qrCodeControl_ScanQrcodeCallBack(object sender, RoutedEventArgs e)
        {
            try
            {
                WeChatCallBackData<QuickPrescriptionData<PcDrug>> data = GetWechatCallBackData(e);
                OnWechatAppletPushData(data);
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog("LORVETRO.UI.View.Views.QuickPrescriptionHomeControl  ScanQrcodeCallBack", ex, FTLogTypeEnum.WriteAll);
            }
        }
        #endregion

        #region 快速处方流转
        /// <summary>
        /// PrepareBusinessData must run before the insurance-type checks, because it stores the
        /// callback data those checks read. Types 1 and 3 skip the doctor lookup and go to the step
        /// named by ConditionNextSkip. Any other type needs an online doctor first.
        /// </summary>
        private void OnWechatAppletPushData(WeChatCallBackData<QuickPrescriptionData<PcDrug>> data)
        {
            FTLog.Instance.WriteLog("OnWechatAppletPushData 进入", FTLogTypeEnum.WriteAll);
            QuickPrescriptionData<PcDrug> quickPrescriptionData = data.data;

            //检验收到的数据是否符合预期要求，不符合的话直接返回
            if (!IsDataRight(data, quickPrescriptionData))
            {
                FTLog.Instance.WriteLog("OnWechatAppletPushData IsDataRight 校验未通过", FTLogTypeEnum.WriteAll);
                return;
            }

            //收到的数据准备业务领域数据
            PrepareBusinessData(data, quickPrescriptionData);

            //医保处方不需要查询医生的状态，直接跳转到“选择医生”
            if (QuickPrescriptionBusinessDmn.Instance.WechatCallBackData.mInsuranceType == 1)
            {
                FTLog.Instance.WriteLog("OnWechatAppletPushData mInsuranceType == 1", FTLogTypeEnum.WriteAll);
                ConditionNextSkip = "选择医生";
                OnNextRequest();
                return;
            }

            //慢特病处方不需要查询医生的状态，直接跳转到“选择医生”
            if (QuickPrescriptionBusinessDmn.Instance.WechatCallBackData.mInsuranceType == 3)
            {
                FTLog.Instance.WriteLog("OnWechatAppletPushData mInsuranceType == 3", FTLogTypeEnum.WriteAll);
                ConditionNextSkip = "选择医生";
                OnNextRequest();
                return;
            }

            //非医保处方需要查询医生的在线状态，获取到医生后再进入下一步

            FTLog.Instance.WriteLog("OnWechatAppletPushData mInsuranceType != 1", FTLogTypeEnum.WriteAll);

            //根据数据中传过来的用户类型查询医生
            DoctorInfo doctorInfo = GetDoctor(quickPrescriptionData.consultType);
            // GetDoctor has already shown a prompt and requested the home page, so this only stops
            // the step.
            if (doctorInfo == null)
            {
                FTLog.Instance.WriteLog("快速处方业务，没有找到医生，界面不跳转~！", FTLogTypeEnum.WriteAll);
                return;
            }
            ConsultBusinessDmn.Instance.subBusiType = quickPrescriptionData.consultType;
            SetFlowResource("DoctorInfo", doctorInfo);

            // Cleared so the flow takes its default next step instead of a skip target set
            // earlier.
            ConditionNextSkip = null;
            OnNextRequest();
        }

        /// <summary>
        /// 从扫描获取的微信数据中获取对应的类对象
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private WeChatCallBackData<QuickPrescriptionData<PcDrug>> GetWechatCallBackData(RoutedEventArgs e)
        {
            try
            {
                // A wrong event-args type throws InvalidCastException, which is logged, and null
                // is returned. An empty rawData also gives null without parsing.
                ScanQrcodeCallBackRoutedEventArgs eArg = (ScanQrcodeCallBackRoutedEventArgs)e;

                WeChatCallBackData<QuickPrescriptionData<PcDrug>> data = null;
                if (!string.IsNullOrEmpty(eArg?.data?.rawData))
                {
                    data = eArg?.data?.rawData.JsonToObject<WeChatCallBackData<QuickPrescriptionData<PcDrug>>>();
                }
                return data;
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog("LORVETRO.UI.View.Views.QuickPrescriptionHomeControl  GetWechatCallBackData", ex, FTLogTypeEnum.WriteAll);
            }
            return null;
        }

        /// <summary>
        /// 校验微信发过来的快速处方数据是否符合预期
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private bool IsDataRight(WeChatCallBackData<QuickPrescriptionData<PcDrug>> data, QuickPrescriptionData<PcDrug> quickPrescriptionData)
        {
            if (data == null)
            {
                ShowGetDoctorPrompt("获取微信用户信息失败！");
                return false;
            }

            // A type other than 2 is only logged. Unlike the other failures, it shows no prompt
            // and does not leave the page, so the step keeps waiting for another scan.
            if (2 != data.type)
            {
                FTLog.Instance.WriteLog("LORVETRO.UI.View.Views.QuickPrescriptionHomeControl  ScanQrcodeCallBack data.type=" + data?.type, FTLogTypeEnum.WriteAll);
                return false;
            }

            if (data.code != 0)
            {
                ShowGetDoctorPrompt("获取微信用户信息失败！");
                return false;
            }

            if (data.data == null)
            {
                ShowGetDoctorPrompt("获取患者信息失败！");
                return false;
            }

            if (quickPrescriptionData == null)
            {
                ShowGetDoctorPrompt("获取患者信息失败！");
                return false;
            }

            return true;
        }

        /// <summary>
        /// 收到的数据准备业务领域数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="quickPrescriptionData"></param>
        private void PrepareBusinessData(WeChatCallBackData<QuickPrescriptionData<PcDrug>> data, QuickPrescriptionData<PcDrug> quickPrescriptionData)
        {
            //更新业务单据
            long storeId = 0;
            // Each TryParse only writes its value when parsing succeeds. Unparsable or null text
            // leaves the earlier singleton value in place.
            if (long.TryParse(data?.storeId, out storeId)) { SelectedDrugDmn.Instance.StoreId = storeId; }
            long chainId = 0;
            if (long.TryParse(data?.chainId, out chainId)) { SelectedDrugDmn.Instance.ChainId = chainId; }
            int saleFlag = 0;
            if (int.TryParse(data?.saleFlag, out saleFlag)) { SelectedDrugDmn.Instance.DrugType = saleFlag; }
            //更新患者资料
            UserInfoDmn.Instance.custName = quickPrescriptionData.custName;
            // The ID number is copied only when IDCardNoHelper accepts its format. Otherwise the
            // previous IDCardNo stays.
            if (IDCardNoHelper.IsCorrectFormat(quickPrescriptionData.custID))
            {
                UserInfoDmn.Instance.IDCardNo = quickPrescriptionData.custID;
            }
            UserInfoDmn.Instance.Age = (int)quickPrescriptionData.custAge;
            // The two known codes map to 1 and 2. Any other non-empty code leaves Sex unchanged,
            // and only an empty or null code resets it to 0.
            if (!string.IsNullOrEmpty(quickPrescriptionData.custSex))
            {
                if (quickPrescriptionData.custSex.Equals("S00030001"))
                {
                    UserInfoDmn.Instance.Sex = 1;
                }
                else if (quickPrescriptionData.custSex.Equals("S00030002"))
                {
                    UserInfoDmn.Instance.Sex = 2;
                }
            }
            else
            {
                UserInfoDmn.Instance.Sex = 0;
            }
            UserInfoDmn.Instance.Weight = quickPrescriptionData.custWeight;
            //更新患者手机号
            UserInfoDmn.Instance.MobilePhoneNo = quickPrescriptionData.phone;

            //更新快速处方业务
            QuickPrescriptionBusinessDmn.Instance.QuickPrescriptionData = quickPrescriptionData;
            QuickPrescriptionBusinessDmn.Instance.WechatCallBackData = data;
            // Copies the insurance type so the consult business sees the value the scan reported.
            ConsultBusinessDmn.Instance.mInsuranceType = QuickPrescriptionBusinessDmn.Instance.WechatCallBackData.mInsuranceType;

            //给选中药品赋值
            Messenger.Default.Send<List<PcDrug>>(quickPrescriptionData?.drugList, "SelectedDrugSubmit");
            //更新个人保健资料
            ConsultBusinessDmn.Instance.isPersonalHealthCare = data.isPersonalHealthCare;
            //应该是StoreInfo中的RegionId
            StoreInfoDmn.Instance.RegionId = data.region;

            // Sends the drug list to Messenger listeners registered for the token
            // "SelectedDrugSubmit".
            DoctorDmn.Instance.CopyFromWechatData(data);
        }

        /// <summary>
        /// 获取医生信息
        /// </summary>
        /// <param name="doctorType"></param>
        /// <returns></returns>
        private DoctorInfo GetDoctor(int doctorType)
        {
            List<DoctorStatus> onlineDoctorStatuses = null;

            //获取医生状态操作
            if (!GetOnlineDoctorStatus(doctorType, ref onlineDoctorStatuses))
            {
                ShowGetDoctorPrompt("获取医生失败！");
                return null;
            }
            // Status 2 (offline) doctors are already filtered out; any other status counts as
            // available.
            if (onlineDoctorStatuses == null || onlineDoctorStatuses.Count == 0)
            {
                ShowGetDoctorPrompt("医生不在线！");
                return null;
            }

            return GetDoctorByDoctorstatus(onlineDoctorStatuses);
        }


        /// <summary>
        /// 根据 doctorstatus 获取医生账户
        /// </summary>
        /// <param name="doctorStatuses"></param>
        /// <returns></returns>
        private DoctorInfo GetDoctorByDoctorstatus(List<DoctorStatus> doctorStatuses)
        {
            DoctorInfo doctorInfo = null;
            StringBuilder account = new StringBuilder();
            foreach (DoctorStatus item in doctorStatuses)
            {
                account.Append(item.account);
                account.Append("|");
            }
            account.Remove(account.Length - 1, 1);
            doctorInfo = new DoctorInfo() { account = account.ToString() };
            return doctorInfo;
        }


        /// <summary>
        /// 获取医生详情
        /// </summary>
        /// <param name="doctorType"></param>
        /// <param name="accounts"></param>
        /// <param name="doctorInfo"></param>
        /// <returns></returns>
        private bool GetDoctorInfo(int doctorType, List<string> accounts, ref DoctorInfo doctorInfo)
        {
            if (doctorType == (int)Trade.ConsultScene.PsychiatryConsult)
            {
                return GetPsychiatryDoctor(accounts, ref doctorInfo);
            }
            return GetQuickPrescriptionDoctor(accounts, ref doctorInfo);
        }

        /// <summary>
        /// Returns true when the call succeeds even if it returns no doctors. In that case
        /// doctorInfo is left as it was. A non-zero result code returns false.
        /// </summary>
        private bool GetQuickPrescriptionDoctor(List<string> accounts, ref DoctorInfo doctorInfo)
        {
            List<DoctorInfo> doctors = null;
            int nResult = APPMWebService.Instance.GetDoctorsDetail<DoctorInfo>(accounts, ref doctors);
            if (0 != nResult)
            {
                return false;
            }
            if (doctors != null && doctors.Count > 0)
            {
                doctorInfo = doctors[0];
            }
            return true;
        }

        /// <summary>
        /// Creates doctorInfo if it is null and fills its account with the "|"-joined list. If the
        /// joined text is empty it returns false, but the created object stays in doctorInfo.
        /// </summary>
        private bool GetPsychiatryDoctor(List<string> accounts, ref DoctorInfo doctorInfo)
        {
            if (doctorInfo == null)
            {
                doctorInfo = new DoctorInfo();
            }

            StringBuilder sbAccounts = new StringBuilder();
            for (int i = 0; i < accounts.Count; i++)
            {
                sbAccounts.Append(accounts[i]);
                if (i != accounts.Count - 1)
                {
                    sbAccounts.Append("|");
                }
            }
            string account = sbAccounts.ToString();
            if (!string.IsNullOrEmpty(account))
            {
                doctorInfo.account = account;
                return true;
            }
            return false;
        }


        /// <summary>
        /// 获取在线的医生状态
        /// </summary>
        /// <param name="doctorType"></param>
        /// <param name="onlineDoctorStatuses"></param>
        /// <returns></returns>
        private bool GetOnlineDoctorStatus(int doctorType, ref List<DoctorStatus> onlineDoctorStatuses)
        {
            List<DoctorStatus> doctorStatuses = null;
            int nResult = GetDoctorStatus(doctorType, out doctorStatuses);
            if (0 != nResult)
            {
                return false;
            }
            onlineDoctorStatuses = FilterOnlineDoctorStatus(doctorStatuses);
            return true;
        }

        /// <summary>
        /// 过滤出在线的医生状态
        /// </summary>
        /// <param name="doctorStatuses"></param>
        /// <returns></returns>
        private List<DoctorStatus> FilterOnlineDoctorStatus(List<DoctorStatus> doctorStatuses)
        {
            List<DoctorStatus> onlineDoctorStatuses = new List<DoctorStatus>();
            if (doctorStatuses?.Count > 0)
            {
                onlineDoctorStatuses = doctorStatuses.FindAll(d => d.status != 2);
            }
            return onlineDoctorStatuses;
        }

        /// <summary>
        /// 过滤出在线的医生账户
        /// </summary>
        /// <param name="doctorStatuses"></param>
        /// <returns></returns>
        private List<string> GetOnlineDoctorAccounts(List<DoctorStatus> doctorStatuses)
        {
            List<string> accounts = new List<string>();
            foreach (DoctorStatus doctor in doctorStatuses)
            {
                if (doctor.status != 2)
                {
                    accounts.Add(doctor.account);
                }
            }
            return accounts;
        }

        /// <summary>
        ///  获取医生的状态
        /// </summary>
        /// <param name="doctorType"></param>
        /// <param name="doctorStatuses"></param>
        /// <returns></returns>
        private int GetDoctorStatus(int doctorType, out List<DoctorStatus> doctorStatuses)
        {
            doctorStatuses = new List<DoctorStatus>();
            List<long> dpmtIds = DoctorDmn.Instance.dpmtIds;
            if (doctorType == (int)Trade.ConsultScene.PsychiatryConsult)
            {
                return GetPsychiatryDoctorStatuses((int)Trade.ConsultNumber.GraphicConsult, ref doctorStatuses);
            }
            //针对慢病处方获取医生状态
            else if (doctorType == (int)Trade.ConsultScene.MedicareChatInquiry)
            {
                return GetQuickPrescriptionDoctorStatuses(1, 2, 1, 0, dpmtIds, ref doctorStatuses);
            }
            else
            {
                return GetQuickPrescriptionDoctorStatuses(1, 2, 0, 0, dpmtIds, ref doctorStatuses);
            }
        }


        /// <summary>
        /// 根据paramType 获取医生类型
        /// 1、快速处方
        /// 2、电子处方
        /// 3、线上问诊
        /// </summary>
        /// <param name="type"></param> 
        /// <param name="doctorStatuses"></param>
        /// <returns></returns>
        public int GetQuickPrescriptionDoctorStatuses(int type, int preWay, int tcm, int online, List<long> dpmtIds, ref List<DoctorStatus> doctorStatuses)
        {
            ITradeInterface tradeService = TradeIocFactory.GetTradeServiceInstance() as ITradeInterface;
            GetConsultDoctorParam consultDoctorParam = new GetConsultDoctorParam();
            consultDoctorParam.type = type;
            consultDoctorParam.preWay = preWay;
            consultDoctorParam.tcm = tcm;
            consultDoctorParam.online = online;
            consultDoctorParam.dpmtIds = dpmtIds;
            Result<List<DoctorStatus>> returnData = new Result<List<DoctorStatus>>();
            try
            {
                tradeService.ExcTrade<GetConsultDoctorParam, Result<List<DoctorStatus>>>(WebServiceNameDef.APPMWebService.ToString(), APPMRequestPathDef.getConsultDoctorList.ToString(),
                      consultDoctorParam, ref returnData);
                doctorStatuses = returnData.result;
                return returnData.resultCode;
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog("QuickPrescriptionHomeControl, GetOrdinaryDoctorStatus 获取医生失败", ex, FTLogTypeEnum.WriteAll);
            }
            return (int)ResultCodeEnum.XmlParseError;
        }

        /// <summary>
        /// 获取精神科医生
        /// </summary>
        /// <param name="doctorStatus"></param>
        /// <returns></returns>
        public int GetPsychiatryDoctorStatus(int preWay, ref DoctorStatus doctorStatus)
        {
            int nResult = (int)ResultCodeEnum.XmlParseError;
            List<DoctorStatus> doctorStatuses = new List<DoctorStatus>();

            nResult = GetPsychiatryDoctorStatuses(preWay, ref doctorStatuses);
            if (doctorStatuses != null && doctorStatuses.Count > 0)
            {
                foreach (DoctorStatus item in doctorStatuses)
                {
                    //取第一个状态为0或1的医生
                    if (item.status == 0 || item.status == 1)
                    {
                        doctorStatus = item;
                        break;
                    }
                }
            }
            return nResult;
        }


        /// <summary>
        /// 获取精神科医生
        /// </summary>
        /// <param name="doctorStatuses"></param>
        /// <returns></returns>
        public int GetPsychiatryDoctorStatuses(int preWay, ref List<DoctorStatus> doctorStatuses)
        {
            try
            {
                ITradeInterface tradeService = TradeIocFactory.GetTradeServiceInstance() as ITradeInterface;
                getPsychiatryDoctorsParam consultDoctorParam = new getPsychiatryDoctorsParam();
                consultDoctorParam.preWay = preWay;
                Result<List<DoctorStatus>> returnData = new Result<List<DoctorStatus>>();
                tradeService.ExcTrade<getPsychiatryDoctorsParam, Result<List<DoctorStatus>>>(WebServiceNameDef.APPMWebService.ToString(), "getPsychiatryDoctors",
                      consultDoctorParam, ref returnData);
                doctorStatuses = returnData.result;
                return returnData.resultCode;
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog("QuickPrescriptionHomeControl,获取医生失败", ex, FTLogTypeEnum.WriteAll);
            }
            return (int)ResultCodeEnum.XmlParseError;
        }

        /// <summary>
        /// Every failure prompt in this step is followed by a request to go to the home page.
        /// </summary>
        private void ShowGetDoctorPrompt(string promptStr)
        {
            try
            {
                PromptWindow2.Instance.SetPromptText(promptStr, true, "确定");
                //返回首页
                OnGoHomeRequest();
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog("QuickPrescriptionHomeControl,ShowGetDoctorPrompt", ex, FTLogTypeEnum.WriteAll);
            }
        }
        #endregion

        #region 其它需要的功能
        /// <summary>
        /// Any non-empty list counts as a doctor online. Unlike GetDoctor, it does not filter out
        /// status 2 here. A non-zero code and a thrown exception both give the retry prompt.
        /// </summary>
        private bool IsHaveDoctorOnLine()
        {
            List<DoctorStatus> doctorStatuses = null;
            try
            {
                // Department ids narrow the query only when iscover is 1. Otherwise null is sent.
                List<long> dpmtIds = DoctorDmn.Instance.iscover==1? DoctorDmn.Instance.dpmtIds : null;

                if (0 == GetQuickPrescriptionDoctorStatuses(1, 2, 0, 0, dpmtIds, ref doctorStatuses))
                {
                    if (doctorStatuses != null && doctorStatuses.Count != 0)
                    {
                        return true;
                    }
                    else
                    {
                        ShowGetDoctorPrompt("医生不在线！");
                    }
                }
                else
                {
                    ShowGetDoctorPrompt("获取医生失败,请重试！");
                }
            }
            catch (Exception)
            {
                ShowGetDoctorPrompt("获取医生失败,请重试！");
            }
            return false;
        }
        /// <summary>
        /// Uses the same outcome rules as IsHaveDoctorOnLine, but takes its list from the web
        /// service's insurance-doctor query.
        /// </summary>
        private bool IsHaveYiBaoDoctorOnLine()
        {
            List<DoctorStatus> doctorStatuses = null;
            try
            {
                if (0 == APPMWebService.Instance.GetOnlineInsuranceDoctors(ref doctorStatuses))
                {
                    if (doctorStatuses != null && doctorStatuses.Count != 0)
                    {
                        return true;
                    }
                    else
                    {
                        ShowGetDoctorPrompt("医生不在线！");
                    }
                }
                else
                {
                    ShowGetDoctorPrompt("获取医生失败,请重试！");
                }
            }
            catch (Exception ex)
            {
                ShowGetDoctorPrompt("获取医生失败,请重试！");
            }
            return false;
        }

        #endregion
    }
}
