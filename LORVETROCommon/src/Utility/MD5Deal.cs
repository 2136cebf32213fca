/*
 * Hashes text as UTF-8 bytes and writes the 16-byte digest as hex.
 */
using System.Security.Cryptography;
using System.Text;

namespace LORVETRO.Common.Utility
{
    public static class MD5Deal
    {
        /// <summary>
        /// 字符串（UTF-8）的 MD5，32 位小写十六进制。
        /// </summary>
        public static string GetStringSourceMD5(string s)
        {
            StringBuilder hex = new StringBuilder();
            using (MD5 md5 = MD5.Create())
            {
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(s)))
                {
                    // The "x2" format pads each byte to two lowercase digits, so 10 becomes "0a"
                    // and the result is always 32 characters.
                    hex.Append(b.ToString("x2"));
                }
            }
            return hex.ToString();
        }
    }
}
