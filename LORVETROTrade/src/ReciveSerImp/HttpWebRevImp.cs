/*
 * Keeps at most one websocket to the push address held in RequestCachData. Each ConnectWs replaces
 * the previous connection, forwards incoming messages to the caller's handler, and reports the
 * connection result through a string code.
 */
using System;
using LORVETRO.Common.Log;
using WebSocketSharp;

namespace LORVETRO.Trade.ReciveSerImp
{
    /// <summary>
    /// 扫码推送通道：连到 RequestCachData.PushUrl 的 websocket，收到的每条消息交给调用方。
    /// </summary>
    public class HttpWebRevImp
    {
        private static readonly HttpWebRevImp instance = new HttpWebRevImp();
        private WebSocket webSocket;

        public static HttpWebRevImp Instance
        {
            get { return instance; }
        }

        private HttpWebRevImp()
        {
        }

        /// <summary>
        /// 连接推送通道，先关掉之前的连接。连接结果经 onError 报告："0" 已连接，"1" 失败。
        /// isHaveMac 为 true 时在地址中带上本机 MAC，推送按 MAC 送达。
        /// </summary>
        public void ConnectWs(EventHandler<MessageEventArgs> onMessage, Action<string> onError, bool isHaveMac)
        {
            // Closing first keeps a single live socket, so an older connection stops delivering
            // messages to a stale handler.
            Close();
            // A null MacId becomes an empty value, and EscapeDataString percent-encodes
            // separators: "AA:BB" becomes "AA%3ABB".
            string url = RequestCachData.Instance.PushUrl + (isHaveMac ? "?mac=" + Uri.EscapeDataString(RequestCachData.Instance.MacId ?? "") : "");
            WebSocket socket = new WebSocket(url);
            // The handler is attached before Connect so that no early message arrives unobserved.
            socket.OnMessage += onMessage;
            // websocket-sharp's Connect returns only after the handshake, so ReadyState afterwards
            // shows whether the socket opened.
            socket.Connect();
            FTLog.Instance.WriteLog("HttpWebRevImp ConnectWs " + url + " " + socket.ReadyState);
            // The socket is kept even when it failed to open, so the next Close still closes it.
            webSocket = socket;
            // onError is called on success too, with "0", so callers must check the code rather
            // than treat every call as an error.
            onError(socket.ReadyState == WebSocketState.Open ? "0" : "1");
        }

        public void Close()
        {
            if (webSocket != null)
            {
                webSocket.Close();
                webSocket = null;
            }
        }
    }
}
