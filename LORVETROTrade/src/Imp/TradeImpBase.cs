/*
 * Performs one JSON-over-HTTP call per ExcTrade. It builds the command address from
 * RequestCachData, posts the serialized request, and deserializes the reply into rsp, reporting
 * failure through the return value or an exception.
 */
using System.IO;
using System.Net;
using System.Text;
using LORVETRO.Common.Log;
using LORVETRO.Trade.Interface;
using Newtonsoft.Json;

namespace LORVETRO.Trade.Imp
{
    /// <summary>
    /// HTTP 交易：请求以 JSON（Newtonsoft.Json，遵从 DataContract/DataMember）POST 到 服务地址 + "phar!命令.ft"，应答 JSON 解析进 rsp。
    /// </summary>
    public class TradeImpBase : ITradeInterface
    {
        /// <summary>
        /// 返回 0 表示调用走通；服务端返回错误状态时返回该 HTTP 状态码，rsp 置为默认值（null）。连不上服务或应答无法解析时抛出异常。
        /// </summary>
        public int ExcTrade<TReq, TRsp>(string serviceName, string commandName, TReq req, ref TRsp rsp)
        {
            // An unknown service name makes the dictionary lookup throw KeyNotFoundException
            // before any network access. For example, address "base/" with command "getConfig"
            // gives "base/phar!getConfig.ft".
            string url = RequestCachData.Instance.ServiceUrls[serviceName] + "phar!" + commandName + ".ft";
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/json;charset=UTF-8";
            // The 15000 ms timeout covers both GetRequestStream and GetResponse. A timeout raises
            // WebException with no Response, which the catch filter lets through to the caller.
            request.Timeout = 15000;
            try
            {
                // UTF8Encoding(false) writes no byte order mark, so the body starts directly with
                // the JSON. Disposing the writer closes the request stream, which has to happen
                // before GetResponse.
                using (StreamWriter body = new StreamWriter(request.GetRequestStream(), new UTF8Encoding(false)))
                {
                    body.Write(JsonConvert.SerializeObject(req));
                }
                using (WebResponse response = request.GetResponse())
                using (StreamReader body = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    rsp = JsonConvert.DeserializeObject<TRsp>(body.ReadToEnd());
                }
                return 0;
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse)
            {
                FTLog.Instance.WriteLog(url + " 调用失败", ex);
                // Resetting rsp means a caller's earlier value never survives a failed call.
                rsp = default(TRsp);
                // A 500 reply returns 500, which differs from TradeResult.Success, so callers see
                // a failure.
                return (int)((HttpWebResponse)ex.Response).StatusCode;
            }
        }
    }
}
