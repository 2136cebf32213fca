/*
 * Downloads a URL into a local file, resuming from the bytes already on disk when the server
 * answers a Range request with partial content. While DownloadFile runs, a System.Timers.Timer
 * fires every second and reports percent complete and speed through the registered callback.
 * nCurrent, nTotal and nLast are the state shared between the download loop and that timer.
 */
using System;
using System.Net;
using System.IO;
using System.Timers;

namespace Updater
{
    public class HttpDownload
    {
        public delegate void filePercentCall(double nPer, double dSpeed);
        public filePercentCall mPerCall;
        private Timer tmProgress = new System.Timers.Timer();
        private long nCurrent;
        private long nTotal;
        private long nLast;
        private double dSpeed;

        public HttpDownload()
        {
            tmProgress.Elapsed += TimerCall;
            tmProgress.Interval = 1000;
        }

        //设置回调函数
        public void SetPercentCall(filePercentCall callback)
        {
            mPerCall = callback;
        }

        /// <summary>
        /// Runs on a thread-pool thread once a second, and speed is the number of bytes since the
        /// previous tick in KB. For example, nCurrent 307200 and nLast 102400 give 200 KB per
        /// second, and with nTotal 1024000 the progress is 30 percent.
        /// </summary>
        public void TimerCall(object sender, ElapsedEventArgs e)
        {
            if (mPerCall != null)
            {
                double nPer = (double)nCurrent / nTotal * 100;
                dSpeed = (nCurrent - nLast) / 1024.0;
                mPerCall(nPer, dSpeed);
                nLast = nCurrent;
            }
        }

        /// <summary>
        /// Returns the Content-Length from a HEAD request, which is -1 when the header is absent.
        /// It returns 0 on a non-200 status or a WebException.
        /// </summary>
        public long GetHttpFileLength(string url)
        {
            long fileLength = 0;
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.CreateDefault(new Uri(url));
                req.Method = "HEAD";
                req.Timeout = 30000;
                HttpWebResponse res = (HttpWebResponse)req.GetResponse();
                if (res.StatusCode == HttpStatusCode.OK)
                {
                    fileLength = res.ContentLength;
                }
                res.Close();
                return fileLength;
            }
            catch (WebException ex)
            {
                return 0;
            }
        }

        public bool DownloadFile(string sDownUrl, string strFileName)
        {
            bool bDownloaded = false;
            long nDown = 0;
            FileStream fs = null;
            nCurrent = 0;
            nLast = 0;

            // An existing file is treated as a partial download: writing continues at its end, and
            // its length becomes the resume offset.
            if (File.Exists(strFileName))
            {
                fs = File.OpenWrite(strFileName);
                nDown = fs.Length;
                fs.Seek(nDown, SeekOrigin.Current);
            }
            else
            {
                fs = new FileStream(strFileName, FileMode.Create);
                nDown = 0;
            }

            tmProgress.Start();
            try
            {
                nTotal = GetHttpFileLength(sDownUrl);
                // Zero or a negative length means the size is unknown, so the download is not
                // attempted.
                if (nTotal <= 0) // 请求不到文件大小
                {
                    fs.Close();
                    tmProgress.Stop();
                    return false;
                }
                HttpWebRequest httpReq = (HttpWebRequest)WebRequest.Create(sDownUrl);
                httpReq.Timeout = 15000;


                // A local file as long as the remote one is taken as complete without downloading
                // anything.
                if (nDown == nTotal) //文件已经下载完成
                {
                    fs.Close();
                    tmProgress.Stop();
                    return true;
                }

                if (nDown > 0)
                {
                    httpReq.AddRange((int)nDown);
                }

                using (HttpWebResponse res = (HttpWebResponse)httpReq.GetResponse())
                using (Stream ns = res.GetResponseStream())
                {
                    // A 200 reply instead of 206 means the whole file is being sent, so the
                    // partial file is truncated and counting restarts from zero.
                    if (res.StatusCode != HttpStatusCode.PartialContent)
                    {
                        // 服务器没有按断点续传，整个文件重新写入
                        fs.SetLength(0);
                        nDown = 0;
                    }
                    byte[] nbytes = new byte[512];
                    int nReadSize = 0;

                    nReadSize = ns.Read(nbytes, 0, 512);
                    nCurrent = nDown + nReadSize;
                    nLast = nDown + nReadSize;
                    while (nReadSize > 0)
                    {
                        fs.Write(nbytes, 0, nReadSize);
                        nReadSize = ns.Read(nbytes, 0, 512);
                        nCurrent = nCurrent + nReadSize;
                    }
                }

                fs.Close();
                // Success requires the byte count to equal the HEAD size. A short transfer leaves
                // the partial file on disk for a later resume.
                bDownloaded = (nCurrent == nTotal);
            }
            catch (Exception e)
            {
                fs.Close();
                bDownloaded = false;
            }
            tmProgress.Stop();
            return bDownloaded;
        }
    }
}
