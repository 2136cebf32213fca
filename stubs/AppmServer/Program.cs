// Stand-in for the platform server ("APPMWebService") and the WeChat official-account service
// ("WeChatOfficialService") that the Updater and the kiosk's trade layer post to as
// `{url}phar!{command}.ft`, and for the scan push channel. Run under Mono:
// `AppmServer.exe <port> <data file>`; it binds to 127.0.0.1 only. Each command computes its answer
// from the data file (JSON, one section per kind of data) and the posted JSON body; package files
// are served from the data file's folder. The push channel is the websocket
// ws://127.0.0.1:<port + 1>/push; a POST to /push (optionally ?mac=...) sends its body to the
// clients connected there (with that ?mac=).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web.Script.Serialization;
using WebSocketSharp.Server;

namespace AppmServer
{
    class Program
    {
        static readonly JavaScriptSerializer json = new JavaScriptSerializer();
        static string dataFile;
        static string baseUrl;
        static WebSocketServer pushServer;

        // Platform commands by the name in `phar!{command}.ft`: (data file, request body) -> answer.
        static readonly Dictionary<string, Func<Dictionary<string, object>, Dictionary<string, object>, object>> commands =
            new Dictionary<string, Func<Dictionary<string, object>, Dictionary<string, object>, object>>
            {
                { "getClientVersion", Commands.GetClientVersion },
                { "GetAllDoctorStatus", (d, b) => Commands.DoctorStatuses(d, b, null, false) },
                { "GetOnlineDoctorStatus", (d, b) => Commands.DoctorStatuses(d, b, null, true) },
                { "GetPayDoctorStatus", (d, b) => Commands.DoctorStatuses(d, b, "famous", true) },
                { "getSdMedicareDoctor", (d, b) => Commands.DoctorStatuses(d, b, "sdMedicare", false) },
                { "getInsuranceDoctors", (d, b) => Commands.DoctorStatuses(d, b, "insurance", false) },
                { "getYibaoDoctors", (d, b) => Commands.DoctorStatuses(d, b, "yibao", false) },
                { "getConsultDoctorList", (d, b) => Commands.DoctorStatuses(d, b, null, false) },
                { "getPsychiatryDoctors", (d, b) => Commands.DoctorStatuses(d, b, "psychiatry", false) },
                { "GetDoctorsDetail", Commands.DoctorsDetail },
                { "GetFunctionConfig", Commands.FunctionConfig },
                { "getStoreInfoByStoreId", Commands.StoreInfo },
                { "getStoreSupportCfg", Commands.StoreSupportCfg },
                { "getMonthlyBill", Commands.MonthlyBill },
                { "getStoreCost", Commands.StoreCost },
                { "getScanQrcodeTime", Commands.ScanQrcodeTime },
                { "getServerTime", Commands.ServerTime },
                { "getLimitStoreConfig", Commands.LimitStoreConfig },
                { "getYibaoPresDetail", (d, b) => Commands.YibaoPrescription(d, b, false) },
                { "getYibaoPresDrugs", (d, b) => Commands.YibaoPrescription(d, b, true) },
                { "createCode", Commands.CreateCode },
                { "ctrateQRCode2", (d, b) => Commands.QrcodeUrl(d, b, "ctrateQRCode2") },
            };

        static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            dataFile = Path.GetFullPath(args[1]);
            baseUrl = "http://127.0.0.1:" + port + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            pushServer = new WebSocketServer(IPAddress.Loopback, port + 1);
            pushServer.AddWebSocketService<PushClient>("/push");
            pushServer.Start();
            Console.WriteLine("listening on " + baseUrl + ", push channel ws://127.0.0.1:" + (port + 1) + "/push");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        static void Handle(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
                Match command = Regex.Match(path, @"^/phar!(\w+)\.ft$");
                if (command.Success && commands.ContainsKey(command.Groups[1].Value))
                    Answer(response, 200, commands[command.Groups[1].Value](LoadData(), ReadBody(context.Request)));
                else if (path == "/push" && context.Request.HttpMethod == "POST")
                    Answer(response, 200, new Dictionary<string, object> { { "sent", Push(ReadText(context.Request), context.Request.QueryString["mac"]) } });
                else if (path.StartsWith("/files/"))
                    ServeFile(context.Request, response, Path.Combine(Path.GetDirectoryName(dataFile), Path.GetFileName(path)));
                else
                    response.StatusCode = 404;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("AppmServer: " + context.Request.Url.AbsolutePath + " failed: " + e.Message);
                try
                {
                    Answer(response, 500, new Dictionary<string, object> { { "resultCode", "-1" }, { "msg", e.Message } });
                }
                catch (InvalidOperationException)
                {
                    // The headers have gone out (a client dropped a download part way): end it there.
                    response.Abort();
                    return;
                }
            }
            response.Close();
        }

        static Dictionary<string, object> LoadData()
        {
            return json.Deserialize<Dictionary<string, object>>(File.ReadAllText(dataFile));
        }

        static string ReadText(HttpListenerRequest request)
        {
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                return reader.ReadToEnd();
        }

        static Dictionary<string, object> ReadBody(HttpListenerRequest request)
        {
            return json.Deserialize<Dictionary<string, object>>(ReadText(request)) ?? new Dictionary<string, object>();
        }

        // Sends the text to the push channel's clients, or to those that connected with ?mac=mac;
        // gives how many it reached.
        static int Push(string text, string mac)
        {
            WebSocketSessionManager clients = pushServer.WebSocketServices["/push"].Sessions;
            List<IWebSocketSession> to = clients.Sessions.Where(c => mac == null || c.Context.QueryString["mac"] == mac).ToList();
            foreach (IWebSocketSession client in to)
                clients.SendTo(text, client.ID);
            return to.Count;
        }

        static void Answer(HttpListenerResponse response, int status, object answer)
        {
            byte[] body = Encoding.UTF8.GetBytes(json.Serialize(answer));
            response.StatusCode = status;
            response.ContentType = "application/json;charset=UTF-8";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }

        // A whole file, its length alone (HEAD), or from a "bytes=N-" / "bytes=N-M" range (206).
        static void ServeFile(HttpListenerRequest request, HttpListenerResponse response, string file)
        {
            if (!File.Exists(file))
            {
                response.StatusCode = 404;
                return;
            }
            byte[] content = File.ReadAllBytes(file);
            long from = 0, to = content.Length - 1;
            Match range = Regex.Match(request.Headers["Range"] ?? "", @"^bytes=(\d+)-(\d*)$");
            if (range.Success)
            {
                from = long.Parse(range.Groups[1].Value);
                if (range.Groups[2].Value.Length > 0) to = Math.Min(to, long.Parse(range.Groups[2].Value));
                if (from > to)
                {
                    response.StatusCode = 416;
                    return;
                }
                response.StatusCode = 206;
                response.AddHeader("Content-Range", "bytes " + from + "-" + to + "/" + content.Length);
            }
            response.ContentType = "application/octet-stream";
            response.ContentLength64 = to - from + 1;
            if (request.HttpMethod != "HEAD")
                response.OutputStream.Write(content, (int)from, (int)(to - from + 1));
        }

        public static string FileUrl(string fileName)
        {
            return baseUrl + "files/" + Uri.EscapeDataString(fileName);
        }
    }

    // A client of the push channel: it only receives.
    class PushClient : WebSocketBehavior
    {
    }
}
