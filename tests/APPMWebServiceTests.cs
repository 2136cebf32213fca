/*
 * Exercises the APPMWebService singleton against the shared PlatformServer fixture, checking both
 * the lists each doctor query fills and the integer code every call returns. Each query hands its
 * list by ref, and the tests read that list only after asserting a code of 0. The last test points
 * the service at other addresses with PlatformServer.Use and restores the fixture's URL in a
 * finally block, because the service and the server address are shared with every other test in
 * the "platform" collection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LORVETRO.Trade.APPMWebService.Entries.RequestEntry;
using LORVETRO.Trade.APPMWebService.Entries.ResponseEntry;
using LORVETRO.Trade.APPMWebServiceImp;
using LORVETRO.Trade.Interface;
using Xunit;

namespace LORVETRO.Tests
{
    /// <summary>
    /// Tests in one xunit collection share its fixture and never run at the same time, so the
    /// server state and the endpoint switched below are seen by one test at a time.
    /// </summary>
    [Collection("platform")]
    public class APPMWebServiceTests
    {
        private readonly PlatformServer platform;
        private readonly APPMWebService service = APPMWebService.Instance;

        public APPMWebServiceTests(PlatformServer platform)
        {
            this.platform = platform;
        }

        // Shaped as DoctorInfo is: a data contract deriving from MvvmLight's ObservableObject.
        [DataContract]
        public class ObservableDoctor : GalaSoft.MvvmLight.ObservableObject
        {
            [DataMember]
            public string account { get; set; }

            [DataMember]
            public string fullName { get; set; }
        }

        /// <summary>
        /// Joins each entry as account:status, so one string comparison checks membership, order
        /// and status together, e.g. "a1:0,a2:1".
        /// </summary>
        private static string Accounts(List<DoctorStatus> doctors)
        {
            return string.Join(",", doctors.Select(d => d.account + ":" + d.status));
        }

        [Fact]
        public void DoctorStatusCallsAskTheirCommand()
        {
            List<DoctorStatus> all = null, online = null, insurance = null, onlineInsurance = null, sd = null, yibao = null;
            Assert.Equal(0, service.GetAllDoctorStatus(1, ref all));
            Assert.Equal(0, service.GetOnlineDoctorStatus(1, ref online));
            Assert.Equal(0, service.GetAllInsuranceDoctors(ref insurance));
            Assert.Equal(0, service.GetOnlineInsuranceDoctors(ref onlineInsurance));
            Assert.Equal(0, service.GetSdMedicareDoctor(1, ref sd));
            Assert.Equal(0, service.GetDocrotStatus("getYibaoDoctors", new GetDoctorsReq { type = 1, online = 1, storeId = 1001 }, ref yibao));
            Assert.Equal("a1:0,a2:1,a3:2", Accounts(all));
            Assert.Equal("a1:0,a2:1", Accounts(online));
            Assert.Equal("a1:0,a3:2", Accounts(insurance));
            Assert.Equal("a1:0", Accounts(onlineInsurance));
            Assert.Equal("a2:1,a3:2", Accounts(sd));
            Assert.Equal("a1:0", Accounts(yibao));
        }

        [Fact]
        public void DetailsAreAskedFiftyAccountsAtATime()
        {
            // With fifty per request, the known accounts at 0, 60 and 119 fall in the batches
            // 0–49, 50–99 and 100–119. All three appear in order only if every batch is sent and
            // the answers are merged in sequence.
            List<string> accounts = Enumerable.Range(0, 120).Select(i => "x" + i).ToList();
            accounts[0] = "a1";
            accounts[60] = "a2";
            accounts[119] = "b1";
            List<DoctorStatus> details = null;
            Assert.Equal(0, service.GetDoctorsDetails(accounts, ref details));
            Assert.Equal("a1:0,a2:1,b1:0", Accounts(details));
            List<DoctorStatus> none = null;
            // An account the server doesn't know gives -2 and an empty list gives -3; neither is
            // 0.
            Assert.Equal(-2, service.GetDoctorsDetails(new List<string> { "x" }, ref none));
            Assert.Equal(-3, service.GetDoctorsDetails(new List<string>(), ref none));
        }

        [Fact]
        public void DetailsParseIntoObservableDoctors()
        {
            List<ObservableDoctor> doctors = null;
            // The generic overload fills any data contract type, and the entries come back in the
            // order asked (b1 before a1), not sorted.
            Assert.Equal(0, service.GetDoctorsDetail(new List<string> { "b1", "a1" }, ref doctors));
            Assert.Equal("b1 B One,a1 A One", string.Join(",", doctors.Select(d => d.account + " " + d.fullName)));
        }

        [Fact]
        public void SelectOnlineDoctorPrefersIdleThenBusyAndNothingElse()
        {
            DoctorStatus idle = new DoctorStatus { status = 0 }, busy = new DoctorStatus { status = 1 };
            DoctorStatus offline = new DoctorStatus { status = 2 }, other = new DoctorStatus { status = 3 };
            // Idle is last in this list yet still chosen, so the pick goes by status rank, not
            // position; statuses 2 and 3 never qualify.
            Assert.Same(idle, service.SelectOnlineDoctor(new List<DoctorStatus> { busy, offline, idle }));
            Assert.Same(busy, service.SelectOnlineDoctor(new List<DoctorStatus> { offline, busy, other }));
            Assert.Null(service.SelectOnlineDoctor(new List<DoctorStatus> { offline, other }));
        }

        [Fact]
        public void FunctionConfigFillsParametersAndStoreData()
        {
            // Loading the configuration writes into the process-wide SystemParasContainer and
            // RequestCachData singletons, and later tests see them as left here.
            Assert.Equal(0, service.LoadFunctionConfigFromServer());
            Assert.Equal(1, Domain.SysPara.SystemParasContainer.Instance["CreateCode"]);
            Assert.Equal("Store One", Trade.RequestCachData.Instance.storeName);
            Assert.Equal("30", Trade.RequestCachData.Instance.chainId);
            Assert.Equal("Chain", Trade.RequestCachData.Instance.chainName);
        }

        [Fact]
        public void StoreInfoAndCallServiceCodes()
        {
            DrugStore store = null;
            Assert.Equal(0, service.GetStoreInfoByStoreId("1001", ref store));
            Assert.Equal(1, store.psychiatry);
            // A store the server answers with code 1 gives 1, and a store id that isn't numeric
            // gives -103.
            Assert.Equal(1, service.GetStoreInfoByStoreId("1002", ref store));
            Assert.Equal(-103, service.GetStoreInfoByStoreId("abc", ref store));

            Result<DrugStore> rsp = null;
            Assert.Equal(0, service.CallService("APPMWebService", "getStoreInfoByStoreId", new GetByStoreIdReq { storeId = 1001 }, ref rsp));
            Assert.Equal(1, service.CallService("APPMWebService", "getStoreInfoByStoreId", new GetByStoreIdReq { storeId = 1002 }, ref rsp));
            // CallService passes the server's code through for a known command and gives 404 for
            // an unknown one.
            Assert.Equal(404, service.CallService("APPMWebService", "noSuchCommand", new GetByStoreIdReq(), ref rsp));

            // Same host under a path with nothing behind it: the request reaches a server but
            // fails there, giving -102.
            PlatformServer.Use(platform.Server.Url + "gone/");
            try
            {
                Assert.Equal(-102, service.GetStoreInfoByStoreId("1001", ref store));
            }
            finally
            {
                PlatformServer.Use(platform.Server.Url);
            }

            // Nothing answers on port 1 of the loopback address here, so the call fails before any
            // response: -101 from GetStoreInfoByStoreId and -1001 from CallService.
            PlatformServer.Use("http://127.0.0.1:1/");
            try
            {
                Assert.Equal(-101, service.GetStoreInfoByStoreId("1001", ref store));
                Assert.Equal(-1001, service.CallService("APPMWebService", "getStoreInfoByStoreId", new GetByStoreIdReq(), ref rsp));
            }
            finally
            {
                PlatformServer.Use(platform.Server.Url);
            }
        }
    }
}
