/*
 * Wraps the remote calls behind one shared instance: each method builds a request, sends it
 * through the trade interface under the "APPMWebService" service name, and maps the reply into
 * numeric result codes and ref output lists. The status methods fetch lists of doctor status
 * records, and the detail methods take account strings from those records and fetch full doctor
 * records in batches. Later callers choose one doctor at random from a status list, preferring
 * status 0 over status 1. The configuration loader copies server key/value pairs into the system
 * parameter container and into RequestCachData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORVETRO.Trade;
using LORVETRO.Common.Log;
using LORVETRO.Domain;
using LORVETRO.Trade.Interface;
using LORVETRO.APP.IocFactory;
using LORVETRO.Trade.Imp;
using System.Threading;
using LORVETRO.Trade.APPMWebService.Entries;
using RequestEntry = LORVETRO.Trade.APPMWebService.Entries.RequestEntry;
using ResponseEntry = LORVETRO.Trade.APPMWebService.Entries.ResponseEntry;
using SysPara = LORVETRO.Domain.SysPara;

namespace LORVETRO.Trade.APPMWebServiceImp
{
    public class APPMWebService
    {
        /// <summary>
        /// The one shared instance; it is created lazily by Instance and never reset.
        /// </summary>
        private static APPMWebService instance = null;
        /// <summary>
        /// The lock object for Instance, so only one thread at a time checks and creates the shared
        /// instance.
        /// </summary>
        private static readonly object SyncRoot = new object();

        public static APPMWebService Instance
        {
            get
            {
                // Inside the lock only one thread can reach the null check. CompareExchange then
                // stores the new object only if the field is still null, so an existing instance
                // is never replaced.
                lock (SyncRoot)
                {
                    if (instance == null)
                    {
                        Interlocked.CompareExchange(ref instance, new APPMWebService(), null);
                    }
                }
                return APPMWebService.instance;
            }
        }

        /// <summary>
        /// Private, so Instance is the only way to get an object of this class.
        /// </summary>
        private APPMWebService()
        {
        }

        #region 获取医生状态扩
        /// <summary>
        /// Makes sure the caller's list is not null, then hands it to GetOnlineDoctorStatus. That
        /// call replaces the list only when the server sends a result, so otherwise the caller gets
        /// back the empty or existing list.
        /// </summary>
        public int GetOnlineDoctorInfo(int type, ref List<ResponseEntry.DoctorStatus> doctorStatuses)
        {
            if (doctorStatuses == null)
            {
                doctorStatuses = new List<ResponseEntry.DoctorStatus>();
            }
            return GetOnlineDoctorStatus(type, ref doctorStatuses);
        }
        /// <summary>
        /// 按类型获取全部医生详情
        /// </summary>
        /// <param name="type"></param>
        /// <param name="doctors"></param>
        /// <returns></returns>
        public int searchDoctorWithServiceArea(int type, ref List<DoctorInfo> doctors)
        {
            // The output list is created here only when it is null. Results are appended to it, so
            // a list passed in keeps its earlier entries.
            if (doctors == null)
            {
                doctors = new List<DoctorInfo>();
            }


            List<ResponseEntry.DoctorStatus> doctorStatuses = new List<ResponseEntry.DoctorStatus>();
            // Takes all status records for the type. A non-zero code from that call is logged and
            // returned as is, before any detail request is sent.
            int getAccountsResult = GetAllDoctorStatus(type, ref doctorStatuses);
            if (getAccountsResult != 0)
            {
                FTLog.Instance.WriteLog(string.Format("APPMWebService searchDoctorWithServiceArea getAccountsResult={0}", getAccountsResult));
                return getAccountsResult;
            }
            // Details are asked for in batches of up to 99 accounts. Example: 250 statuses give
            // 250 % 99 = 52, which is not 0, so loops = 250 / 99 + 1 = 3, and the batches hold 99,
            // 99 and 52 accounts.
            int count = 99;
            int loops = doctorStatuses.Count % count == 0 ? doctorStatuses.Count / count : doctorStatuses.Count / count + 1;
            List<string> accountIds = doctorStatuses.Select(status => status.account).ToList();
            for (int i = 0; i < loops; i++)
            {
                List<DoctorInfo> docs = new List<DoctorInfo>();
                // The batch's return code is not read. A batch that gets no result leaves docs as
                // the new empty list, so it adds nothing.
                GetDoctorsDetail(accountIds.Skip(i * count).Take(count).ToList(), ref docs);
                if (docs != null)
                {
                    foreach (DoctorInfo doc in docs)
                    {
                        doctors.Add(doc);
                    }
                }
            }
            // Returns -102 when statuses exist but no details came back from any batch. An empty
            // status list counts as success and gives an empty output.
            if (doctorStatuses.Count > 0)
            {
                if (doctors.Count > 0)
                {
                    return 0;
                }
                return -102;
            }
            return 0;
        }
        public int GetPartyDoctos(int type,int size, ref List<DoctorInfo> doctors)
        {
            if (doctors == null)
            {
                doctors = new List<DoctorInfo>();
            }


            List<ResponseEntry.DoctorStatus> doctorStatuses = new List<ResponseEntry.DoctorStatus>();
            // Same as searchDoctorWithServiceArea, except it reads online statuses and makes a
            // single detail request for at most size accounts.
            int getAccountsResult = GetOnlineDoctorStatus(type, ref doctorStatuses);
            if (getAccountsResult != 0)
            {
                FTLog.Instance.WriteLog(string.Format("APPMWebService searchDoctorWithServiceArea getAccountsResult={0}", getAccountsResult));
                return getAccountsResult;
                
            }
            if (doctorStatuses?.Count > 0)
            {
                List<DoctorInfo> docs = new List<DoctorInfo>();
                // A negative size becomes 0. Take(0) then sends an empty account list, doctors
                // stays empty and the method returns -102 while statuses exist.
                if (size<0)
                {
                    size = 0;
                }
                // Takes the first size accounts in server order. Example: 10 statuses and size 3
                // send the first 3 accounts.
                List<string> accountIds = doctorStatuses.Select(status => status.account).Take(size).ToList();
                GetDoctorsDetail(accountIds, ref docs);
                if (docs != null)
                {
                    foreach (DoctorInfo doc in docs)
                    {
                        doctors.Add(doc);
                    }
                }
                if (doctors.Count > 0)
                {
                    return 0;
                }
                return -102;
            }
            return 0;
        }
        /// <summary>
        /// Fetches all doctor status records for type under command "GetAllDoctorStatus". It
        /// returns the server's resultCode, -102 when the reply object is null, and -101 on an
        /// exception.
        /// </summary>
        public int GetAllDoctorStatus(int type, ref List<ResponseEntry.DoctorStatus> accounts)
        {

            ITradeInterface tradeInterface = TradeIocFactory.GetTradeServiceInstance(false) as ITradeInterface;
            RequestEntry.getAllDoctorStatusReq req = new RequestEntry.getAllDoctorStatusReq();
            req.type = type;
            Result<List<ResponseEntry.DoctorStatus>> rsp = new Result<List<ResponseEntry.DoctorStatus>>();
            try
            {
                // Only rsp is inspected; the value returned by ExcTrade is not used.
                int ret = tradeInterface.ExcTrade("APPMWebService", "GetAllDoctorStatus", req, ref rsp);
                if (rsp != null)
                {
                    if (rsp.result != null)
                    {
                        // The caller's list is replaced only when a result arrived, so a reply
                        // without one leaves the caller's list untouched.
                        accounts = rsp.result;
                    }
                    return rsp.resultCode;
                }
                else
                {
                    FTLog.Instance.WriteLog("APPMWebService GetDoctorsAccount 获取医生account列表失败rsp == null");
                    return -102;
                }
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog("获取医生Account列表失败", ex);
                return -101;
            }
        }
        /// <summary>
        /// Same pattern as GetAllDoctorStatus under command "GetOnlineDoctorStatus". Here a null
        /// reply returns -10002 and an exception returns -10001.
        /// </summary>
        public int GetOnlineDoctorStatus(int type, ref List<ResponseEntry.DoctorStatus> accounts)
        {
            ITradeInterface tradeInterface = TradeIocFactory.GetTradeServiceInstance(false) as ITradeInterface;
            RequestEntry.getAllDoctorStatusReq req = new RequestEntry.getAllDoctorStatusReq();
            req.type = type;
            Result<List<ResponseEntry.DoctorStatus>> rsp = new Result<List<ResponseEntry.DoctorStatus>>();
            try
            {
                int ret = tradeInterface.ExcTrade("APPMWebService", "GetOnlineDoctorStatus", req, ref rsp);
                if (rsp != null)
                {
                    if (rsp.result != null)
                    {
                        accounts = rsp.result;
                    }
                    return rsp.resultCode;
                }
                else
                {
                    FTLog.Instance.WriteLog("APPMWebService GetOnlineDoctorStatus rsp == null");
                    return -10002;
                }
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog("APPMWebService GetOnlineDoctorStatus ", ex);
                return -10001;
            }
        }

        /// <summary>
        /// 获取医生详情
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="accounts"></param>
        /// <param name="doctorInfos"></param>
        /// <returns></returns>
        public int GetDoctorsDetail<T>(List<string> accounts, ref List<T> doctorInfos)
        {
            // The caller picks the element type T, so the same "GetDoctorsDetail" command fills
            // DoctorInfo lists and FamousDoctor lists in this class. It sends the given accounts
            // in one request, with no batching.
            ITradeInterface tradeInterface = TradeIocFactory.GetTradeServiceInstance(false) as ITradeInterface;
            RequestEntry.GetDoctorsDetailReq req = new RequestEntry.GetDoctorsDetailReq();
            req.accounts = accounts;

            Result<List<T>> rsp = new Result<List<T>>();
            try
            {
                int ret = tradeInterface.ExcTrade("APPMWebService", "GetDoctorsDetail", req, ref rsp);
                if (rsp != null)
                {
                    if (rsp.result != null)
                    {
                        // Replaces the caller's list with the server's list, so earlier contents
                        // are dropped. Callers that gather several batches pass a fresh list each
                        // time and copy it out.
                        doctorInfos = rsp.result;
                    }
                    return rsp.resultCode;
                }
                else
                {
                    FTLog.Instance.WriteLog("APPMWebService GetDoctorsDetail 获取医生详情失败 rsp == null");
                    // -102 means no reply object and -101 means an exception. Otherwise the
                    // server's resultCode is returned.
                    return -102;
                }
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog("获取医生详情失败", ex);
                return -101;
            }
        }
   
        /// <summary>
        /// 获取医生详情接口，每50个account请求一次
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="accounts"></param>
        /// <param name="doctorInfos"></param>
        /// <returns></returns>
        public int GetDoctorsDetails<T>(List<string> accounts, ref List<T> doctorInfos)
        {
            // Returns 0 on success, -3 for an empty account list and -2 when every batch came back
            // empty. The list must not be null, since Count is read first.
            int rcode = 0;
            if (accounts.Count > 0)
            {
                if (doctorInfos == null)
                {
                    doctorInfos = new List<T>();
                }

                // Batches of 50. Example: 120 accounts give 120 % 50 = 20, not 0, so loops = 120 /
                // 50 + 1 = 3, with batches of 50, 50 and 20.
                int count = 50;
                int loops = accounts.Count % count == 0 ? accounts.Count / count : accounts.Count / count + 1;
                for (int i = 0; i < loops; i++)
                {
                    List<T> docs = new List<T>();
                    GetDoctorsDetail(accounts.Skip(i * count).Take(count).ToList(), ref docs);
                    // Each batch's own return code is ignored. A failing batch adds the empty list
                    // it started with.
                    doctorInfos.AddRange(docs);
                }
                // Only a total of zero records counts as failure. A partial result still returns
                // 0.
                if (doctorInfos.Count == 0)
                {
                    rcode = -2;
                }
            }
            else
            {
                rcode = -3;
            }
            return rcode;
        }

        /// <summary>
        /// Asks for the paid/famous doctor status list under command "GetPayDoctorStatus". The
        /// request object is sent with no fields set here.
        /// </summary>
        public int GetOnlineFamouseDoctors(ref List<ResponseEntry.DoctorStatus> doctorStatuses)
        {
            ITradeInterface tradeInterface = TradeIocFactory.GetTradeServiceInstance(false) as ITradeInterface;
            RequestEntry.TokenIdParam req = new RequestEntry.GetDoctorsDetailReq();

            Result<List<ResponseEntry.DoctorStatus>> rsp = new Result<List<ResponseEntry.DoctorStatus>>();
            try
            {
                int ret = tradeInterface.ExcTrade("APPMWebService", "GetPayDoctorStatus", req, ref rsp);
                if (rsp != null)
                {
                    if (rsp.result != null)
                    {
                        // The list is replaced only when a result arrived. The return codes follow
                        // the -102 / -101 pattern.
                        doctorStatuses = rsp.result;
                    }
                    return rsp.resultCode;
                }
                else
                {
                    FTLog.Instance.WriteLog("APPMWebService GetDoctorsDetail 获取名医DoctorStatus失败 rsp == null ");
                    return -102;
                }
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog("获取名医DoctorStatus失败", ex);
                return -101;
            }
        }
        /// <summary>
        /// Gets famous doctor statuses, then fetches FamousDoctor details in batches of 99 and
        /// appends them to the caller's list.
        /// </summary>
        public int GetFamousDoctors(ref List<FamousDoctor> doctors)
        {
            if (doctors == null)
            {
                doctors = new List<FamousDoctor>();
            }

            List<string> accounts = new List<string>();
            List<ResponseEntry.DoctorStatus> doctorStatuses = new List<ResponseEntry.DoctorStatus>();

            try
            {
                int rcode = GetOnlineFamouseDoctors(ref doctorStatuses);
                // A non-zero code from the status call is returned before any detail request is
                // sent.
                if (rcode != 0)
                {
                    FTLog.Instance.WriteLog("获取名医DoctorStatus失败");
                    return rcode;
                }

                if (doctorStatuses.Count > 0)
                {
                    foreach (ResponseEntry.DoctorStatus doctorStatus in doctorStatuses)
                    {
                        accounts.Add(doctorStatus.account);
                    }
                }

                // Same batching as searchDoctorWithServiceArea. With no statuses, loops is 0 and
                // the method returns 0 with no doctors added.
                int count = 99;
                int loops = accounts.Count % count == 0 ? accounts.Count / count : accounts.Count / count + 1;
                for (int i = 0; i < loops; i++)
                {
                    List<FamousDoctor> docs = new List<FamousDoctor>();
                    GetDoctorsDetail(accounts.Skip(i * count).Take(count).ToList(), ref docs);
                    if (docs != null)
                    {
                        foreach (FamousDoctor doc in docs)
                        {
                            doctors.Add(doc);
                        }
                    }
                }
                // Returns -102 only when accounts were found but no details came back.
                if (accounts != null && accounts.Count > 0 && doctors.Count==0)
                {
                    FTLog.Instance.WriteLog("获取名医详情失败accounts.count>0 但是doctors.count==0");
                    return -102;
                }
                return 0;
            }
            catch (Exception ex)
            {
                // Only the exception message is logged here, not the exception object.
                FTLog.Instance.WriteLog("获取名医失败" + ex.Message);
                return -101;

            }

        }
        /// <summary>
        /// Same batching as GetFamousDoctors, but with accounts given by the caller instead of
        /// taken from a status call.
        /// </summary>
        public int GetFamousDoctorsByAccounts(List<string> accounts, ref List<FamousDoctor> doctors)
        {
            if (doctors == null)
            {
                doctors = new List<FamousDoctor>();
            }
            try
            {
                // A null or empty account list returns -103 before any remote call is made.
                if(accounts == null || accounts.Count <= 0)
                {
                    FTLog.Instance.WriteLog("获取名医 accounts==null||accounts.Count <= 0");
                    return -103;
                }
                int count = 99;
                int loops = accounts.Count % count == 0 ? accounts.Count / count : accounts.Count / count + 1;
                for (int i = 0; i < loops; i++)
                {
                    List<FamousDoctor> docs = new List<FamousDoctor>();
                    GetDoctorsDetail(accounts.Skip(i * count).Take(count).ToList(), ref docs);
                    if (docs != null)
                    {
                        foreach (FamousDoctor doc in docs)
                        {
                            doctors.Add(doc);
                        }
                    }
                }
                // Since accounts is known to be non-empty here, an empty result always means -102.
                if (doctors.Count == 0)
                {
                    FTLog.Instance.WriteLog("获取名医详情失败accounts.count>0 但是doctors.count==0");
                    return -102;
                }
                return 0;
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog("获取名医失败" + ex.Message);
                return -101;

            }
        }
        #endregion

        #region 加载终端功能配置
        /// <summary>
        /// Asks for this terminal's function configuration, identified by the token, version,
        /// flavor, machine id and OS held in RequestCachData. It stores every returned pair as a
        /// system parameter.
        /// </summary>
        public int LoadFunctionConfigFromServer()
        {
            List<RequestEntry.KeyValue> keyValues = null;
            ITradeInterface tradeInterface = TradeIocFactory.GetTradeServiceInstance(false) as ITradeInterface;
            RequestEntry.GetConfigReq reqCgf = new RequestEntry.GetConfigReq
            {
                tokenId = RequestCachData.Instance.tokenId,
                ver__ = RequestCachData.Instance.version,
                flavor__ = RequestCachData.Instance.flavor,
                macId__ = RequestCachData.Instance.MacId,
                os__ = RequestCachData.Instance.OS
            };

            Result<List<RequestEntry.KeyValue>> rspCgf = new Result<List<RequestEntry.KeyValue>>();
            int ret = 0;
            try
            {
                ret = tradeInterface.ExcTrade("APPMWebService", "GetFunctionConfig", reqCgf, ref rspCgf);
                if (rspCgf != null)
                {
                    // A reply with no result list skips the loop. The method still returns the
                    // reply's resultCode.
                    keyValues = rspCgf.result;
                    if (keyValues != null)
                    {
                        foreach (RequestEntry.KeyValue keyValue in keyValues)
                        {
                            // Every key is stored with its numeric value, including the four keys
                            // that are also handled below.
                            SysPara.SystemParasContainer.Instance.AddSysPara(keyValue.key, keyValue.value);
                            switch (keyValue.key)
                            {
                                case "storeName":
                                    // The store name, address and phone are read from strValue,
                                    // not from the numeric value stored just above.
                                    RequestCachData.Instance.storeName = keyValue.strValue;
                                    break;
                                case "storeAddress":
                                    RequestCachData.Instance.storeAddress = keyValue.strValue;
                                    break;
                                case "storeTel":
                                    RequestCachData.Instance.storeTel = keyValue.strValue;
                                    break;
                                case "chain":
                                    // For "chain", the numeric value becomes chainId as text and
                                    // strValue becomes chainName.
                                    RequestCachData.Instance.chainId = keyValue.value.ToString();
                                    RequestCachData.Instance.chainName = keyValue.strValue;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    // A null reply returns -102 without writing a log entry. Exceptions are logged
                    // by message only and return -101.
                    return -102;
                }
                return rspCgf.resultCode;
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog(ex.Message);
                return -101;
            }

        }
        #endregion

        /// <summary>
        /// 获取医社保医生列表
        /// </summary>
        /// <param name="type"></param>
        /// <param name="accounts"></param>
        /// <returns></returns>
        public int GetSdMedicareDoctor(int type, ref List<ResponseEntry.DoctorStatus> accounts)
        {
            // Same request type as GetAllDoctorStatus, but sent under command
            // "getSdMedicareDoctor". Return codes follow the -102 / -101 pattern.
            ITradeInterface tradeInterface = TradeIocFactory.GetTradeServiceInstance(false) as ITradeInterface;
            RequestEntry.getAllDoctorStatusReq req = new RequestEntry.getAllDoctorStatusReq();
            req.type = type;
            Result<List<ResponseEntry.DoctorStatus>> rsp = new Result<List<ResponseEntry.DoctorStatus>>();
            try
            {
                int ret = tradeInterface.ExcTrade("APPMWebService", "getSdMedicareDoctor", req, ref rsp);
                if (rsp != null)
                {
                    if (rsp.result != null)
                    {
                        accounts = rsp.result;
                    }
                    return rsp.resultCode;
                }
                else
                {
                    FTLog.Instance.WriteLog("APPMWebService getSdMedicareDoctor 获取医生状态列表失败rsp == null");
                    return -102;
                }
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog("getSdMedicareDoctor 获取医生状态列表失败", ex);
                return -101;
            }
        }
        #region 获取医药店信息
        /// <summary>
        /// 获取医药店信息
        /// </summary>
        /// <param name="storeId"></param>
        /// <param name="drugStore"></param>
        /// <returns></returns>
        public int GetStoreInfoByStoreId(string storeId, ref RequestEntry.DrugStore drugStore)
        {
            ITradeInterface tradeInterface = TradeIocFactory.GetTradeServiceInstance(false) as ITradeInterface;
            RequestEntry.GetByStoreIdReq req = new RequestEntry.GetByStoreIdReq();
            long iStoreId;
            // The store id must parse as a long. Example: "abc" fails and returns -103 before any
            // remote call.
            if (!long.TryParse(storeId, out iStoreId))
            {
                FTLog.Instance.WriteLog("APPMWebService GetStoreInfoByStoreId 转换药店ID到整型失败," + storeId);
                return -103;
            }
            req.storeId = iStoreId;
            Result<RequestEntry.DrugStore> rsp = new Result<RequestEntry.DrugStore>();
            try
            {
                // On success drugStore is replaced by the server's object. If there is no result,
                // the caller's object is kept.
                int ret = tradeInterface.ExcTrade("APPMWebService", "getStoreInfoByStoreId", req, ref rsp);
                if (rsp != null)
                {
                    if (rsp.result != null)
                    {
                        drugStore = rsp.result;
                    }
                    return rsp.resultCode;
                }
                else
                {
                    FTLog.Instance.WriteLog("APPMWebService GetStoreInfoByStoreId 获取药店信息失败," + storeId);
                    return -102;
                }
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog("GetStoreInfoByStoreId 获取药店信息失败," + storeId, ex);
                return -101;
            }
        }
        #endregion
        #region 通用请求接口
        /// <summary>
        /// A general call path, used with any service and command name. Unlike the methods above,
        /// it checks ExcTrade's own return value first and passes on a non-zero value as is.
        /// </summary>
        public int CallService<T>(string serviceName, String commondName, IRequestEntry req, ref Result<T> rsp)
        {
            try
            {
                // The factory lookup is inside the try block, so a failure there is also logged
                // and returns -1001.
                ITradeInterface tradeInterface = TradeIocFactory.GetTradeServiceInstance(false) as ITradeInterface;
                int ret = tradeInterface.ExcTrade(serviceName, commondName, req, ref rsp);
                if (ret != 0)
                {
                    FTLog.Instance.WriteLog(string.Format("{0} {1} rcode={2}", serviceName, commondName, ret));
                    return ret;
                }
                // A missing reply returns -1002, and an exception returns -1001.
                if (rsp == null)
                {
                    FTLog.Instance.WriteLog(serviceName + " " + commondName + " rsp == null");
                    return -1002;
                }
                // A non-zero server resultCode is logged with the server's message before it is
                // returned. Both branches return the same value, so 0 comes back on success.
                if (rsp.resultCode != 0)
                {
                    FTLog.Instance.WriteLog(string.Format("{0} {1} rsp.resultCode={2} rsp.msg={3}", serviceName, commondName, rsp.resultCode, rsp.msg));
                    return rsp.resultCode;
                }
                return rsp.resultCode;

            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog(serviceName + " " + commondName + " 异常", ex);
                return -1001;

            }

        }
        #endregion




        /// <summary>
        /// 获取全部医生
        /// </summary>
        /// <param name="doctors"></param>
        /// <returns></returns>
        public int GetAllInsuranceDoctors(ref List<ResponseEntry.DoctorStatus> doctors)
        {
            // Type 1 with onlineType 0. GetOnlineInsuranceDoctors below differs only in passing
            // onlineType 1.
            return GetInsuranceDoctors(1, 0, ref doctors);
        }

        /// <summary>
        /// 获取在线医生
        /// </summary>
        /// <param name="doctors"></param>
        /// <returns></returns>
        public int GetOnlineInsuranceDoctors(ref List<ResponseEntry.DoctorStatus> doctors)
        {
            return GetInsuranceDoctors(1, 1, ref doctors);
        }

        /// <summary>
        /// Sends type and online under command "getInsuranceDoctors". The list is replaced only
        /// when a result arrives; a null reply returns -10002 and an exception returns -10001.
        /// </summary>
        public int GetInsuranceDoctors(int type, int onlineType, ref List<ResponseEntry.DoctorStatus> doctors)
        {
            ITradeInterface tradeInterface = TradeIocFactory.GetTradeServiceInstance(false) as ITradeInterface;
            RequestEntry.getInsuranceDoctorsReq req = new RequestEntry.getInsuranceDoctorsReq();
            req.type = type;
            req.online = onlineType;
            Result<List<ResponseEntry.DoctorStatus>> rsp = new Result<List<ResponseEntry.DoctorStatus>>();
            try
            {
                int ret = tradeInterface.ExcTrade("APPMWebService", "getInsuranceDoctors", req, ref rsp);
                if (rsp != null)
                {
                    if (rsp.result != null)
                    {
                        doctors = rsp.result;
                    }
                    return rsp.resultCode;
                }
                else
                {
                    FTLog.Instance.WriteLog("APPMWebService GetInsuranceDoctors rsp == null");
                    return -10002;
                }
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog("APPMWebService GetInsuranceDoctors ", ex);
                return -10001;
            }
        }


        /// <summary>
        /// 获取药店支持医生配置
        /// </summary>
        /// <param name="supportCfg"></param>
        /// <returns></returns>
        public int GetStoreSupportCfg(ref RequestEntry.StoreSupportCfg supportCfg)
        {
            long storeID;
            // The store id comes from RequestCachData instead of a parameter. If it does not parse
            // as a long, the method returns -103 without a remote call.
            if (!long.TryParse(RequestCachData.Instance.storeID, out storeID))
            {
                FTLog.Instance.WriteLog("APPMWebService GetStoreSupportCfg 转换药店ID到整型失败," + RequestCachData.Instance.storeID);
                return -103;
            }
            ITradeInterface tradeInterface = TradeIocFactory.GetTradeServiceInstance(false) as ITradeInterface;
            RequestEntry.GetByStoreIdReq req = new RequestEntry.GetByStoreIdReq();
            req.storeId = storeID;
            Result<RequestEntry.StoreSupportCfg> rsp = new Result<RequestEntry.StoreSupportCfg>();
            try
            {
                // supportCfg is replaced only when a result arrives. Return codes follow the
                // -10002 / -10001 pattern.
                int ret = tradeInterface.ExcTrade("APPMWebService", "getStoreSupportCfg", req, ref rsp);
                if (rsp != null)
                {
                    if (rsp.result != null)
                    {
                        supportCfg = rsp.result;
                    }
                    return rsp.resultCode;
                }
                else
                {
                    FTLog.Instance.WriteLog("APPMWebService GetStoreSupportCfg rsp == null");
                    return -10002;
                }
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog("APPMWebService GetStoreSupportCfg ", ex);
                return -10001;
            }
        }

        /// <summary>
        /// 获取通用的doctorStatus
        /// </summary>
        /// <param name="commondCode"></param>
        /// <param name="req"></param>
        /// <param name="accounts"></param>
        /// <returns></returns>
        public int GetDocrotStatus(string commondCode, RequestEntry.GetDoctorsReq req, ref List<ResponseEntry.DoctorStatus> accounts)
        {
            // Like GetOnlineDoctorStatus, but the caller supplies both the command name and a
            // ready-built request. This lets any command that returns a status list share this
            // code path.
            ITradeInterface tradeInterface = TradeIocFactory.GetTradeServiceInstance(false) as ITradeInterface;

            Result<List<ResponseEntry.DoctorStatus>> rsp = new Result<List<ResponseEntry.DoctorStatus>>();
            try
            {
                int ret = tradeInterface.ExcTrade("APPMWebService", commondCode, req, ref rsp);
                if (rsp != null)
                {
                    if (rsp.result != null)
                    {
                        accounts = rsp.result;
                    }
                    return rsp.resultCode;
                }
                else
                {
                    FTLog.Instance.WriteLog("APPMWebService GetOnlineDoctorStatus rsp == null");
                    return -10002;
                }
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog("APPMWebService GetOnlineDoctorStatus ", ex);
                return -10001;
            }
        }

        public ResponseEntry.DoctorStatus SelectOnlineDoctor(List<ResponseEntry.DoctorStatus> doctorStatuses)
        {
            // A null or empty list gives null.
            if (doctorStatuses == null || doctorStatuses.Count == 0)
            {
                return null;
            }
            // Records with status 0 are tried first, and one of them is picked at random.
            List<ResponseEntry.DoctorStatus> doctorStatusIdle = doctorStatuses.FindAll(delegate(ResponseEntry.DoctorStatus d)
            {
                return d.status == 0;
            });

            if (doctorStatusIdle != null && doctorStatusIdle.Count > 0)
            {
                return GetRandomDoctorStatus(doctorStatusIdle);
            }

            // Status 1 records are used only when no status 0 record exists. Example: statuses [2,
            // 1, 1] pick one of the two 1s at random. Records with any other status are never
            // picked, so [2, 3] gives null.
            List<ResponseEntry.DoctorStatus> doctorStatusBusy = doctorStatuses.FindAll(delegate(ResponseEntry.DoctorStatus d)
            {
                return d.status == 1;
            });

            if (doctorStatusBusy != null && doctorStatusBusy.Count > 0)
            {
                return GetRandomDoctorStatus(doctorStatusBusy);
            }
            return null;
        }

        public ResponseEntry.DoctorStatus GetRandomDoctorStatus(List<ResponseEntry.DoctorStatus> doctorStatuses)
        {
            if (doctorStatuses == null || doctorStatuses.Count == 0)
            {
                return null;
            }

            // A single record is returned directly, without creating a Random.
            if (doctorStatuses.Count == 1)
            {
                return doctorStatuses[0];
            }

            // A new Random is made on each call. Next(0, Count) excludes its upper bound, so the
            // index is always from 0 to Count - 1.
            Random ram = new Random();
            int ramIndex = ram.Next(0, doctorStatuses.Count);
            return doctorStatuses[ramIndex];
        }

        /// <summary>
        /// 根据医生状态获取医生信息
        /// </summary>
        /// <param name="doctorStatuses"></param>
        /// <returns></returns> 
        public DoctorInfo GetRandomOnlineDoctor(List<ResponseEntry.DoctorStatus> doctorStatuses)
        {
            // Returns null when the list is empty or no record has status 0 or 1. It throws when
            // the detail lookup fails, so callers must handle both outcomes.
            if (doctorStatuses == null || doctorStatuses.Count == 0)
            {
                return null;
            }

            List<String> accountIds = new List<string>();
            List<DoctorInfo> doctors = new List<DoctorInfo>();

            // SelectOnlineDoctor chooses the record, so status 0 doctors are preferred over status
            // 1 doctors.
            ResponseEntry.DoctorStatus selected = Instance.SelectOnlineDoctor(doctorStatuses);
            if (selected != null)
            {
                accountIds.Add(selected.account);
            }

            if (accountIds.Count == 0)
            {
                return null;
            }

            // GetDoctorsDetails with one account makes a single batch. It returns -2 if that batch
            // is empty, so that case ends up in the exception below.
            int rcode = Instance.GetDoctorsDetails(accountIds, ref doctors);
            if (rcode != 0)
            {
                throw new Exception(string.Format("获取医生详情失败 code={0}", rcode));
            }
            if (doctors == null || doctors.Count == 0)
            {
                throw new Exception(string.Format("获取医生失败：医生列表为空"));
            }
            // Only the first detail record is returned, and it belongs to the one account that was
            // requested.
            return doctors[0];
        }

        /// <summary>
        /// 根据医生获取account
        /// </summary>
        /// <param name="doctorStatuses"></param>
        /// <returns></returns>
        public DoctorInfo GetDoctorByDoctorStatuses(List<ResponseEntry.DoctorStatus> doctorStatuses)
        {
            // Does not call the server; it builds a DoctorInfo whose account field holds every
            // non-empty account joined with "|". The list must not be null.
            DoctorInfo doctor = new DoctorInfo();

            // Accounts that are null or empty are dropped before joining.
            List<string> accounts = doctorStatuses.FindAll(delegate(ResponseEntry.DoctorStatus d)
            {return !string.IsNullOrEmpty(d.account);}).ConvertAll<string>(delegate(ResponseEntry.DoctorStatus d) {return d.account;});
            if (accounts.Count == 0)
            {
                return null;
            }
            // Example: accounts "a", "" and "b" give "a|b". A single account is returned without
            // any separator. Aggregate is safe here because the empty case returned above.
            doctor.account = accounts.Aggregate((x, y)
            => {return x + "|" + y;});
            return doctor;
        }
    }
}
