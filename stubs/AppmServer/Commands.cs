// Stand-in for the platform server and the WeChat official-account service: their commands, each
// computing its answer from the data file and the posted body, in the platform's answer shape
// {resultCode, msg, result}.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using QRCoder;

namespace AppmServer
{
    static class Commands
    {
        static Dictionary<string, object> Ok(object result)
        {
            return new Dictionary<string, object> { { "resultCode", "0" }, { "msg", "" }, { "result", result } };
        }

        // The kiosk's answers carry resultCode as a number; any failure here is code 1 with a message.
        static Dictionary<string, object> Done(object result)
        {
            return new Dictionary<string, object> { { "resultCode", 0 }, { "msg", "" }, { "result", result } };
        }

        static Dictionary<string, object> Fail(string msg)
        {
            return new Dictionary<string, object> { { "resultCode", 1 }, { "msg", msg }, { "result", null } };
        }

        static IEnumerable<Dictionary<string, object>> Section(Dictionary<string, object> data, string name)
        {
            object items;
            return data.TryGetValue(name, out items) && items is IList
                ? ((IList)items).Cast<Dictionary<string, object>>()
                : Enumerable.Empty<Dictionary<string, object>>();
        }

        static string Text(Dictionary<string, object> item, string key)
        {
            object value;
            return item.TryGetValue(key, out value) && value != null ? Convert.ToString(value) : null;
        }

        static long Number(Dictionary<string, object> item, string key)
        {
            object value;
            return item.TryGetValue(key, out value) && value != null ? Convert.ToInt64(value) : 0;
        }

        static IEnumerable<object> List(Dictionary<string, object> item, string key)
        {
            object value;
            return item.TryGetValue(key, out value) && value is IList ? ((IList)value).Cast<object>() : Enumerable.Empty<object>();
        }

        static bool Has(Dictionary<string, object> item, string key, object value)
        {
            return List(item, key).Any(v => Convert.ToString(v) == Convert.ToString(value));
        }

        static Dictionary<string, object> Pick(Dictionary<string, object> item, params string[] keys)
        {
            return keys.Where(item.ContainsKey).ToDictionary(key => key, key => item[key]);
        }

        // {type, storeId} -> the newest version of that program type among the "clientVersions"
        // entries that name no store or name this store; no entry gives no version.
        public static object GetClientVersion(Dictionary<string, object> data, Dictionary<string, object> body)
        {
            string type = Text(body, "type"), storeId = Text(body, "storeId");
            Dictionary<string, object> newest = Section(data, "clientVersions")
                .Where(v => Text(v, "type") == type && (Text(v, "storeId") == null || Text(v, "storeId") == storeId))
                .OrderByDescending(v => new Version(Text(v, "version")))
                .FirstOrDefault();
            if (newest == null)
                return Ok(null);
            return Ok(new Dictionary<string, object>
            {
                { "version", Text(newest, "version") },
                { "compatibleVersion", Text(newest, "compatibleVersion") },
                { "fileUrl", Program.FileUrl(Text(newest, "file")) },
                { "changeLog", Text(newest, "changeLog") },
            });
        }

        // The "doctors" of a kind (any when null) that pass every filter the request carries:
        // type; online 1 (or onlineOnly) drops offline doctors (status 2); storeId keeps doctors
        // without "stores" or with that store; tcm 1 keeps the "tcm" kind, 0 the others; preWay
        // must be in the doctor's "preWays"; dpmtIds, when not empty, must hold the doctor's dpmtId.
        static IEnumerable<Dictionary<string, object>> Doctors(Dictionary<string, object> data, Dictionary<string, object> body, string kind, bool onlineOnly)
        {
            return Section(data, "doctors").Where(d => (kind == null || Has(d, "kinds", kind))
                && (!body.ContainsKey("type") || Number(d, "type") == Number(body, "type"))
                && (!(onlineOnly || Number(body, "online") == 1) || Number(d, "status") != 2)
                && (!body.ContainsKey("storeId") || !d.ContainsKey("stores") || Has(d, "stores", Number(body, "storeId")))
                && (!body.ContainsKey("tcm") || Has(d, "kinds", "tcm") == (Number(body, "tcm") == 1))
                && (!body.ContainsKey("preWay") || Has(d, "preWays", Number(body, "preWay")))
                && (!List(body, "dpmtIds").Any() || Has(body, "dpmtIds", Number(d, "dpmtId"))));
        }

        // The doctor-status commands -> [{account, status}] of the doctors above.
        public static object DoctorStatuses(Dictionary<string, object> data, Dictionary<string, object> body, string kind, bool onlineOnly)
        {
            return Done(Doctors(data, body, kind, onlineOnly).Select(d => Pick(d, "account", "status")).ToList());
        }

        // {accounts} -> the details of the asked doctors that exist, in the asked order: their
        // "doctors" entries without the stand-in's own keys (kinds, stores, preWays).
        public static object DoctorsDetail(Dictionary<string, object> data, Dictionary<string, object> body)
        {
            List<Dictionary<string, object>> doctors = Section(data, "doctors").ToList();
            return Done(List(body, "accounts").Select(a => doctors.FirstOrDefault(d => Text(d, "account") == Convert.ToString(a)))
                .Where(d => d != null)
                .Select(d => d.Where(p => p.Key != "kinds" && p.Key != "stores" && p.Key != "preWays").ToDictionary(p => p.Key, p => p.Value))
                .ToList());
        }

        // {macId__, ...} -> [{key, value, strValue}] of "functionConfig": an entry naming a "mac"
        // is for that kiosk only and wins over the entry of the same key without one.
        public static object FunctionConfig(Dictionary<string, object> data, Dictionary<string, object> body)
        {
            string mac = Text(body, "macId__");
            return Done(Section(data, "functionConfig")
                .Where(e => Text(e, "mac") == null || Text(e, "mac") == mac)
                .GroupBy(e => Text(e, "key"))
                .Select(g => g.OrderBy(e => Text(e, "mac") == null).First())
                .Select(e => new Dictionary<string, object> { { "key", Text(e, "key") }, { "value", Number(e, "value") }, { "strValue", Text(e, "strValue") } })
                .ToList());
        }

        // The store commands take {storeId}; an unknown store fails.
        static object ForStore(Dictionary<string, object> data, Dictionary<string, object> body, Func<Dictionary<string, object>, object> answer)
        {
            Dictionary<string, object> store = Section(data, "stores").FirstOrDefault(s => Number(s, "storeId") == Number(body, "storeId"));
            return store == null ? Fail("no store " + Text(body, "storeId")) : Done(answer(store));
        }

        // -> {psychiatry} of the store.
        public static object StoreInfo(Dictionary<string, object> data, Dictionary<string, object> body)
        {
            return ForStore(data, body, s => Pick(s, "psychiatry"));
        }

        // -> the store's "supportCfg" object.
        public static object StoreSupportCfg(Dictionary<string, object> data, Dictionary<string, object> body)
        {
            return ForStore(data, body, s => s.ContainsKey("supportCfg") ? s["supportCfg"] : new Dictionary<string, object>());
        }

        // -> the store's plan {IsNeedCallErp, payMode, totalCount, threshold, isContinue}.
        public static object MonthlyBill(Dictionary<string, object> data, Dictionary<string, object> body)
        {
            return ForStore(data, body, s => Pick(s, "IsNeedCallErp", "payMode", "totalCount", "threshold", "isContinue"));
        }

        // -> the number of consultations the store has used.
        public static object StoreCost(Dictionary<string, object> data, Dictionary<string, object> body)
        {
            return ForStore(data, body, s => Number(s, "usedCount"));
        }

        // -> the store's "scanTimes" ("HH:mm" pairs) as [{StartTime, EndTime}] in the form
        // ("08:30:00") that Newtonsoft.Json reads into TimeSpan.
        public static object ScanQrcodeTime(Dictionary<string, object> data, Dictionary<string, object> body)
        {
            return ForStore(data, body, s => List(s, "scanTimes").Cast<Dictionary<string, object>>().Select(t => new Dictionary<string, object>
            {
                { "StartTime", TimeSpan.Parse(Text(t, "start")).ToString() },
                { "EndTime", TimeSpan.Parse(Text(t, "end")).ToString() },
            }).ToList());
        }

        // -> the stand-in's clock, "yyyy-MM-dd HH:mm:ss".
        public static object ServerTime(Dictionary<string, object> data, Dictionary<string, object> body)
        {
            return Done(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        // {macId} -> {isScan, isVip, isException, useChainDoctor} of that kiosk in "kiosks".
        public static object LimitStoreConfig(Dictionary<string, object> data, Dictionary<string, object> body)
        {
            Dictionary<string, object> kiosk = Section(data, "kiosks").FirstOrDefault(k => Text(k, "mac") == Text(body, "macId"));
            return kiosk == null ? Fail("no kiosk " + Text(body, "macId")) : Done(Pick(kiosk, "isScan", "isVip", "isException", "useChainDoctor"));
        }

        // {presId} -> that "yibaoPrescriptions" entry without its drugs ({presId, errorResult, ...}),
        // or with drugs true its "drugs" list.
        public static object YibaoPrescription(Dictionary<string, object> data, Dictionary<string, object> body, bool drugs)
        {
            Dictionary<string, object> pres = Section(data, "yibaoPrescriptions").FirstOrDefault(p => Number(p, "presId") == Number(body, "presId"));
            if (pres == null)
                return Fail("no prescription " + Text(body, "presId"));
            return Done(drugs ? (object)List(pres, "drugs").ToList() : pres.Where(p => p.Key != "drugs").ToDictionary(p => p.Key, p => p.Value));
        }

        // The address a WeChat QR code of this command and the request's type leads to: the
        // "page" of that "weChatQrcodes" entry with the request's fields as its query ("" when the
        // page is empty); null when no entry has that command and type.
        static string QrcodePage(Dictionary<string, object> data, Dictionary<string, object> body, string command, out Dictionary<string, object> entry)
        {
            entry = Section(data, "weChatQrcodes").FirstOrDefault(q => Text(q, "code") == command && Text(q, "type") == Text(body, "type"));
            if (entry == null || string.IsNullOrEmpty(Text(entry, "page")))
                return entry == null ? null : "";
            return Text(entry, "page") + "?" + string.Join("&", body.OrderBy(p => p.Key).Select(p => p.Key + "=" + Uri.EscapeDataString(Convert.ToString(p.Value))));
        }

        // {type, ...} -> {Url, ExpireSeconds (the entry's expireSeconds), PicType "0"}.
        public static object QrcodeUrl(Dictionary<string, object> data, Dictionary<string, object> body, string command)
        {
            Dictionary<string, object> entry;
            string url = QrcodePage(data, body, command, out entry);
            return url == null ? Fail("no QR code " + command + " of type " + Text(body, "type"))
                : Done(new Dictionary<string, object> { { "Url", url }, { "ExpireSeconds", Number(entry, "expireSeconds") }, { "PicType", "0" } });
        }

        // createCode {mac, source, storeId, type, update, version} -> the QR code of the page as a
        // base64 PNG, PicType "1" ("" when the page is empty).
        public static object CreateCode(Dictionary<string, object> data, Dictionary<string, object> body)
        {
            Dictionary<string, object> entry;
            string url = QrcodePage(data, body, "createCode", out entry);
            if (string.IsNullOrEmpty(url))
                return url == null ? Fail("no QR code createCode of type " + Text(body, "type")) : Done("");
            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData code = generator.CreateQrCode(url, QRCodeGenerator.ECCLevel.M))
            {
                Dictionary<string, object> answer = Done(Convert.ToBase64String(new PngByteQRCode(code).GetGraphic(10)));
                answer["PicType"] = "1";
                return answer;
            }
        }
    }
}
