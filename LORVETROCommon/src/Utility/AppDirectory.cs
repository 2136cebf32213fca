/*
 * Normalises the program directory so that callers decide whether it has a trailing separator.
 */
using System;
using System.IO;

namespace LORVETRO.Common.Utility
{
    public static class AppDirectory
    {
        /// <summary>
        /// 程序目录；withSeparator 为 true 时以目录分隔符结尾。
        /// </summary>
        public static string GetBaseDir(bool withSeparator)
        {
            // Trimming first makes both results consistent whether or not BaseDirectory already
            // ends with a separator.
            string baseDir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
            return withSeparator ? baseDir + Path.DirectorySeparatorChar : baseDir;
        }
    }
}
