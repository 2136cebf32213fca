/*
 * Appends timestamped lines to a log file in a per-day subfolder of UpdateLog under the
 * application base directory. One lazily created instance is shared through GetLog. The same lock
 * object guards both its creation and every write, so concurrent writers append one entry at a
 * time. Failures while logging are swallowed and never reach the caller.
 */
using System;
using System.IO;

namespace Updater
{
    public class UpdateLog
    {
        private static UpdateLog _log = null;
        private static object lockObj = new object();

        /// <summary>
        /// Double-checked creation: the outer test skips the lock once the instance exists, and the
        /// inner test stops two threads that both saw null from each creating an instance.
        /// </summary>
        public static UpdateLog GetLog()
        {
            if (_log == null)
            {
                lock (lockObj)
                {
                    if (_log == null)
                    {
                        _log = new UpdateLog();
                    }
                }
            }
            return _log;
        }

        private UpdateLog()
        {
            LoadFileFolder();
        }

        /// <summary>
        /// The constructor replaces this value with the UpdateLog folder under the base directory
        /// before any write reads it.
        /// </summary>
        private static string _logFolder = @"D:\BusinessLog\";

        private void LoadFileFolder()
        {
            _logFolder = GetMapPath("/UpdateLog/");
        }

        /// <summary>
        /// Begins with a backslash because the day-folder path has no trailing separator.
        /// </summary>
        private string FileName
        {
            get
            {
                return @"\Update_Log.txt";
            }
        }

        /// <summary>
        /// The folder name is the current date in the machine's short date format, appended
        /// directly to the log folder path. The folder is created on the first write of each day.
        /// </summary>
        private void SaveExceptionFolder(out string Folder)
        {
            string date = System.DateTime.Now.ToShortDateString();
            if (!Directory.Exists(GetSaveFolder + "" + date))
            {
                try
                {
                    Directory.CreateDirectory(GetSaveFolder + "" + date);
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            Folder = GetSaveFolder + "" + date;
        }

        private string GetSaveFolder
        {
            get
            {
                return _logFolder;
            }
        }

        public void WriteLog(string title)
        {
            WriteLog(title, "");
        }

        public void WriteLog(string title, Exception E)
        {
            WriteLog(title, E.ToString());
        }

        /// <summary>
        /// Writes the timestamp, a space, the title, a colon and the message, then a line break.
        /// The day's first entry creates the file and later entries append to it; the first line
        /// read only chooses a branch, and both branches write the same text.
        /// </summary>
        public void WriteLog(string title, string Message)
        {
            try
            {
                lock (lockObj)
                {
                    StreamReader myStreamReader = null;
                    string folder = null;
                    SaveExceptionFolder(out folder);
                    //打开文件
                    string strFile = folder + FileName;
                    if (!File.Exists(strFile))
                    {
                        //创建文件
                        StreamWriter myWriter = File.CreateText(strFile);
                        myWriter.Write(System.DateTime.Now.ToString() + " " + title + ":");
                        myWriter.Write(Message);
                        myWriter.WriteLine();
                        myWriter.Close();
                        myWriter.Dispose();
                    }
                    else
                    {
                        myStreamReader = new FileInfo(strFile).OpenText();
                        string strLine = myStreamReader.ReadLine();
                        if (strLine != null)
                        {
                            myStreamReader.Dispose();
                            StreamWriter myWriter = File.AppendText(strFile);
                            myWriter.Write(System.DateTime.Now.ToString() + " " + title + ":");
                            myWriter.Write(Message);
                            myWriter.WriteLine();
                            myWriter.Close();
                            myWriter.Dispose();
                        }
                        else
                        {
                            myStreamReader.Dispose();
                            StreamWriter myWriter = File.AppendText(strFile);
                            myWriter.Write(System.DateTime.Now.ToString() + " " + title + ":");
                            myWriter.Write(Message);
                            myWriter.WriteLine();
                            myWriter.Close();
                            myWriter.Dispose();
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Turns a slash-separated path into one under the base directory. Slashes become
        /// backslashes and leading backslashes are stripped so that Path.Combine does not treat the
        /// path as rooted; for example, "/UpdateLog/" becomes BaseDirectory plus "UpdateLog\".
        /// </summary>
        private string GetMapPath(string strPath)
        {
            strPath = strPath.Replace("/", "\\");
            if (strPath.StartsWith("\\"))
            {
                strPath = strPath.Substring(strPath.IndexOf('\\', 0)).TrimStart(new char[] { '\\' });
            }
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strPath);
        }
    }
}
