/*
 * All overloads funnel into one writer. It timestamps the message, appends any exception text, and
 * appends the line to a per-day file under a process-wide lock. Only WriteAll also echoes the line
 * to Trace; the NLog default writes to the file only.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace LORVETRO.Common.Log
{
    /// <summary>
    /// 业务日志：每天一个文件，放在程序目录的 BusinessLog 下，每行带时间。
    /// </summary>
    public class FTLog
    {
        private static readonly FTLog instance = new FTLog();
        private static readonly object lockObj = new object();

        public static FTLog Instance
        {
            get { return instance; }
        }

        private FTLog()
        {
        }

        public void WriteLog(string msg)
        {
            WriteLog(msg, null, FTLogTypeEnum.NLog);
        }

        public void WriteLog(string msg, Exception ex)
        {
            WriteLog(msg, ex, FTLogTypeEnum.NLog);
        }

        public void WriteLog(string msg, FTLogTypeEnum logType)
        {
            WriteLog(msg, null, logType);
        }

        public void WriteLog(string msg, Exception ex, FTLogTypeEnum logType)
        {
            // The timestamp is taken before the lock, so lines from threads that race can land in
            // the file slightly out of time order.
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + msg + (ex == null ? "" : ":" + ex);
            // Any IO failure is swallowed, so logging never throws into the caller, and the Trace
            // echo below still runs.
            try
            {
                // The lock serialises appends within this process only. Because the file name is
                // recomputed inside the lock, a write after midnight goes to the new day's file.
                lock (lockObj)
                {
                    string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BusinessLog");
                    Directory.CreateDirectory(folder);
                    File.AppendAllText(Path.Combine(folder, DateTime.Now.ToString("yyyy-MM-dd") + ".txt"), line + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
            if (logType == FTLogTypeEnum.WriteAll)
            {
                Trace.WriteLine(line);
            }
        }
    }
}
