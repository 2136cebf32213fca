/*
 * Starts a local platform server from a seeded JSON data file and points the kiosk's trade layer
 * at it, so tests run against fixed doctors, function settings, store billing, kiosk flags and
 * QR-code commands. The constructor writes the data file, starts the server, sends both service
 * URLs to it, and sets the trade implementation type, MAC and store id on the shared
 * RequestCachData singleton. xUnit builds one instance for the whole "platform" collection.
 * Dispose stops the server and then deletes the file.
 */
using System;
using System.IO;
using LORVETRO.Trade;
using Xunit;

namespace LORVETRO.Tests
{
    /// <summary>
    /// The platform-server stand-in with the kiosk's trade layer pointed at it: both services, the
    /// trade implementation, this kiosk's MAC and store.
    /// </summary>
    public sealed class PlatformServer : IDisposable
    {
        /// <summary>
        /// The seed data has two CreateCode entries, an unscoped one with value 0 and one scoped to
        /// this MAC with value 1, and the kiosk entry also uses this MAC.
        /// </summary>
        public const string Mac = "00:1A:2B:3C:4D:5E";
        /// <summary>
        /// A fresh GUID name keeps each fixture's data file apart from any other run in the same
        /// temp folder.
        /// </summary>
        private readonly string dataFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".json");
        public readonly AppmServerProcess Server;

        public PlatformServer()
        {
            File.WriteAllText(dataFile, @"{
  doctors: [
    { account: 'a1', fullName: 'A One', status: 0, type: 1, kinds: ['insurance', 'yibao'] },
    { account: 'a2', fullName: 'A Two', status: 1, type: 1, kinds: ['sdMedicare'] },
    { account: 'a3', fullName: 'A Three', status: 2, type: 1, kinds: ['insurance', 'sdMedicare', 'yibao'] },
    { account: 'b1', fullName: 'B One', status: 0, type: 2 } ],
  functionConfig: [
    { key: 'CreateCode', value: 0 }, { key: 'CreateCode', value: 1, mac: '" + Mac + @"' },
    { key: 'storeName', strValue: 'Store One' }, { key: 'chain', value: 30, strValue: 'Chain' } ],
  stores: [ { storeId: 1001, psychiatry: 1, payMode: '连锁', totalCount: 500, threshold: 50, isContinue: true, usedCount: 470,
    scanTimes: [ { start: '00:00', end: '23:59:59' } ] } ],
  kiosks: [ { mac: '" + Mac + @"', isScan: 1, isException: 0 } ],
  weChatQrcodes: [
    { code: 'ctrateQRCode2', type: '1', page: 'http://127.0.0.1/scan', expireSeconds: 7200 },
    { code: 'ctrateQRCode2', type: '2', page: '' },
    { code: 'createCode', type: '1', page: 'http://127.0.0.1/bind' },
    { code: 'createCode', type: '2', page: '' } ]
}");
            Server = new AppmServerProcess(dataFile);
            Use(Server.Url);
            RequestCachData.Instance.TradeImpType = "LORVETRO.Trade.APPMWebServiceImp.APPMWebServiceImp, LORVETRO.Trade.APPMWebServiceImp";
            RequestCachData.Instance.MacId = Mac;
            // Store 1001 is the only seeded store, so a test that changes this id must set it
            // back.
            RequestCachData.Instance.storeID = "1001";
        }

        /// <summary>
        /// Both services share one server URL, and the method is static so a caller can redirect
        /// them without the fixture.
        /// </summary>
        public static void Use(string url)
        {
            RequestCachData.Instance.ServiceUrls["APPMWebService"] = url;
            RequestCachData.Instance.ServiceUrls["WeChatOfficialService"] = url;
        }

        public void Dispose()
        {
            Server.Dispose();
            File.Delete(dataFile);
        }
    }

    /// <summary>
    /// Test classes tagged with this collection share one PlatformServer and do not run in parallel
    /// with each other, which matters because they change singletons.
    /// </summary>
    [CollectionDefinition("platform")]
    public class PlatformCollection : ICollectionFixture<PlatformServer>
    {
    }
}
