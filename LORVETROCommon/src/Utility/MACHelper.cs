/*
 * Checks MAC address text with one regular expression.
 */
using System.Text.RegularExpressions;

namespace LORVETRO.Common.Utility
{
    public static class MACHelper
    {
        /// <summary>
        /// 六组两位十六进制数，以 ':' 或 '-' 分隔。
        /// </summary>
        public static bool IsCorrectFormat(string mac)
        {
            // Separators may be mixed, so 00:1A-2B:3C:4D:5E passes. A null input returns false.
            return mac != null && Regex.IsMatch(mac, "^[0-9A-Fa-f]{2}([:-][0-9A-Fa-f]{2}){5}$");
        }
    }
}
