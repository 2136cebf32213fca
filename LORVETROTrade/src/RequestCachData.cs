/*
 * Holds process-wide request data: service addresses, the push address, the trade implementation
 * type, and the terminal and store identity. A private constructor leaves Instance as the only
 * object, and its fields are public and settable by any code.
 */
using System.Collections.Generic;
using LORVETRO.Common.Utility;

namespace LORVETRO.Trade
{
    /// <summary>
    /// 本机与门店的请求公共数据，启动时由配置填入，功能配置加载后补齐门店信息。
    /// </summary>
    public class RequestCachData
    {
        private static readonly RequestCachData instance = new RequestCachData();

        public static RequestCachData Instance
        {
            get { return instance; }
        }

        private RequestCachData()
        {
        }

        /// <summary>
        /// 服务名到服务地址（以 / 结尾），命令地址为 地址 + "phar!命令.ft"。
        /// </summary>
        public Dictionary<string, string> ServiceUrls { get; } = new Dictionary<string, string>();

        /// <summary>
        /// 扫码推送通道（websocket）地址。
        /// </summary>
        public string PushUrl { get; set; }

        /// <summary>
        /// TradeIocFactory 创建的交易实现，程序集限定类型名。
        /// </summary>
        public string TradeImpType { get; set; }

        /// <summary>
        /// HttpWebRevImp puts MacId into the push address without checking it.
        /// getCorrectMacOrDefault is the checked way to read it.
        /// </summary>
        public string MacId { get; set; }
        public string OS { get; set; }
        public string flavor { get; set; }
        public string tokenId { get; set; }
        public string version { get; set; }
        public string storeID { get; set; }
        public string storeName { get; set; }
        public string storeAddress { get; set; }
        public string storeTel { get; set; }
        public string chainId { get; set; }
        public string chainName { get; set; }

        /// <summary>
        /// 格式正确的 MAC，否则为 defaultValue。
        /// </summary>
        public string getCorrectMacOrDefault(string defaultValue)
        {
            // When MACHelper rejects MacId, including when it is null, the caller's default is
            // returned: getCorrectMacOrDefault("none") then gives "none".
            return MACHelper.IsCorrectFormat(MacId) ? MacId : defaultValue;
        }
    }
}
