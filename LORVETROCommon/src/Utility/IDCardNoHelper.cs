/*
 * Reads 18-character ID numbers by position: the birth date at offset 6, the sequence digit at 16
 * and the check character at 17. GetAge and GetSex do no checks of their own, so callers should
 * validate with IsCorrectFormat first. GetAge throws if the date text cannot be parsed.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace LORVETRO.Common.Utility
{
    /// <summary>
    /// 18 位身份证号：6 位地区码、8 位出生日期、3 位顺序码（末位奇数为男）和 1 位校验码。
    /// </summary>
    public static class IDCardNoHelper
    {
        private static readonly int[] weights = { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 };
        private const string checkCodes = "10X98765432";

        public static bool IsCorrectFormat(string cardNo)
        {
            DateTime birthday;
            // The date part must be a real calendar day, so an impossible month or day fails
            // before any checksum work is done.
            if (cardNo == null || !Regex.IsMatch(cardNo, @"^\d{17}[\dXx]$")
                || !DateTime.TryParseExact(cardNo.Substring(6, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out birthday))
            {
                return false;
            }
            int sum = 0;
            for (int i = 0; i < 17; i++)
            {
                sum += (cardNo[i] - '0') * weights[i];
            }
            // Each of the first 17 digits is multiplied by its weight, and sum % 11 indexes
            // checkCodes. For example, a remainder of 2 requires 'X'; a lowercase 'x' is also
            // accepted.
            return char.ToUpper(cardNo[17]) == checkCodes[sum % 11];
        }

        /// <summary>
        /// 到 now 时的周岁。
        /// </summary>
        public static int GetAge(string idCardNo, DateTime now)
        {
            DateTime birthday = DateTime.ParseExact(idCardNo.Substring(6, 8), "yyyyMMdd", CultureInfo.InvariantCulture);
            int age = now.Year - birthday.Year;
            // Subtracts one year when the birthday has not yet come in now's year. For example,
            // someone born in month 12 and checked in month 6 gets the year difference minus one.
            return now < birthday.AddYears(age) ? age - 1 : age;
        }

        /// <summary>
        /// 1 男，2 女。
        /// </summary>
        public static int GetSex(string idCardNo)
        {
            return (idCardNo[16] - '0') % 2 == 1 ? 1 : 2;
        }
    }
}
