/*
 * Stores the terminal function configuration sent by the platform in one process-wide, thread-safe
 * map from parameter name to value, and reads values back as integers.
 */
using System;
using System.Collections.Concurrent;

namespace LORVETRO.Domain.SysPara
{
    /// <summary>
    /// 平台下发的终端功能配置，按参数名取整数值。
    /// </summary>
    public class SystemParasContainer
    {
        private static readonly SystemParasContainer instance = new SystemParasContainer();
        private readonly ConcurrentDictionary<string, object> paras = new ConcurrentDictionary<string, object>();

        public static SystemParasContainer Instance
        {
            get { return instance; }
        }

        public void AddSysPara(string key, object value)
        {
            // The indexer assignment adds or replaces, so when a key is sent twice the last value
            // wins.
            paras[key] = value;
        }

        /// <summary>
        /// 参数的整数值；没有该参数时为 0。
        /// </summary>
        public int this[string key]
        {
            get
            {
                object value;
                // Convert.ToInt32 rounds a double to the nearest even integer (2.5 reads as 2),
                // parses numeric strings, and throws for values outside the int range.
                return paras.TryGetValue(key, out value) ? Convert.ToInt32(value) : 0;
            }
        }

        /// <summary>
        /// 主窗口高度，由主窗口设置。
        /// </summary>
        public double MainWindowHeight { get; set; }
    }
}
