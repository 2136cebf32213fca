// Stand-in for the platform server ("APPMWebService") that the Updater and the kiosk's trade layer
// post to as `{url}phar!{command}.ft`. Run under Mono: `AppmServer.exe <port> <data file>`; it binds
// to 127.0.0.1 only. Each command computes its answer from the data file (JSON, one section per
// kind of data) and the posted JSON body; package files are served from the data file's folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web.Script.Serialization;

namespace AppmServer
{
    class Program
    {
        static readonly JavaScriptSerializer json = new JavaScriptSerializer();
        static string dataFile;
        static string baseUrl;

        // Platform commands by the name in `phar!{command}.ft`: (data file, request body) -> answer.
        static readonly Dictionary<string, Func<Dictionary<string, object>, Dictionary<string, object>, object>> commands =
            new Dictionary<string, Func<Dictionary<string, object>, Dictionary<string, object>, object>>
            {
                { "getClientVersion", Commands.GetClientVersion },
            };

        static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            dataFile = Path.GetFullPath(args[1]);
            baseUrl = "http://127.0.0.1:" + port + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            Console.WriteLine("listening on " + baseUrl);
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
                else if (path.StartsWith("/files/"))
                    ServeFile(context.Request, response, Path.Combine(Path.GetDirectoryName(dataFile), Path.GetFileName(path)));
                else
                    response.StatusCode = 404;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("AppmServer: " + context.Request.Url.AbsolutePath + " failed: " + e.Message);
                Answer(response, 500, new Dictionary<string, object> { { "resultCode", "-1" }, { "msg", e.Message } });
            }
            response.Close();
        }

        static Dictionary<string, object> LoadData()
        {
            return json.Deserialize<Dictionary<string, object>>(File.ReadAllText(dataFile));
        }

        static Dictionary<string, object> ReadBody(HttpListenerRequest request)
        {
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                return json.Deserialize<Dictionary<string, object>>(reader.ReadToEnd()) ?? new Dictionary<string, object>();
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
}
