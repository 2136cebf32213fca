/*
 * Keeps the main program up to date. The constructor exits early when the program name is empty or
 * another Updater is running, starting the main program in the second case. Otherwise it reads the
 * check URL and local version from XML config. On load, the window hides, starts a timer at the
 * configured interval and checks once. CheckUpdate asks the version service; when the server is
 * newer, it kills the main program, shows progress and runs DoUpdate on a worker thread. DoUpdate
 * downloads, backs up, unzips, records the new version and starts the main program again.
 * bChecking keeps checks from overlapping.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.IO;
using System.Diagnostics;
using System.Windows.Media.Animation;
using System.Threading;

using System.Windows.Threading;

namespace Updater
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Ends with a separator, which the "Update" folder paths built by plain concatenation rely
        /// on.
        /// </summary>
        string baseDirectory = System.AppDomain.CurrentDomain.BaseDirectory;
        string updateUrl = String.Empty;
        string programeName = String.Empty;
        string programType = String.Empty; 
        string currentVersion = String.Empty;
        /// <summary>
        /// Set by CheckUpdate from the server reply and read by DoUpdate on the download thread.
        /// </summary>
        string fileUrl = "";
        string fileVersion = "";
        string nowVersion = "";
        long storeId;
        HttpDownload download = new HttpDownload();
        FileOperator fileHandler = new FileOperator();
        DispatcherTimer checkTimer = new DispatcherTimer();
        Thread downloadThread = null;
        private APPMWebService appmService;
        // (百分比,速度）
        private delegate  void EventShowPercent(double nPer, double dSpeed);
        private delegate void EventShowTip(string tip);
        // 回调事件方法
        private delegate void EventVoid();
        /// <summary>
        /// True from the start of a check until that check ends, or until DoUpdate's finally when a
        /// download was started. Any check requested meanwhile returns at once.
        /// </summary>
        bool bChecking = false;
        public MainWindow(string programeName, string programType,long storeId)
        {
            UpdateLog.GetLog().WriteLog("1");
            // Without a program name there is nothing to update or start, so the process ends
            // before the window is built.
            if (programeName == "")
            {
                System.Environment.Exit(0);
            }
            UpdateLog.GetLog().WriteLog("2");
            // The count includes this process, so true means at least one other Updater is
            // running. That instance is left in charge, and this one only makes sure the main
            // program is started.
            if (IsThisRun())
            {
                StartMain(programeName);
                System.Environment.Exit(0);
            }
            UpdateLog.GetLog().WriteLog("3");
            try
            {
                updateUrl = ConfigHelper.GetXmlConfig("UpdateConfig.xml", "UpdateUrl");
            }
            catch (Exception err1)
            {
                UpdateLog.GetLog().WriteLog(err1.ToString());
            }
            UpdateLog.GetLog().WriteLog("4");
            if (updateUrl.Length == 0)
            {
                // Fallback URL built from the server address in NetConfig.xml, used when
                // UpdateConfig.xml gives none.
                updateUrl = ConfigHelper.GetXmlConfig("NetConfig.xml", "AppmUrl") + "phar!getClientVersion.ft";
            }
            this.programeName = programeName;
            this.programType = programType;

            currentVersion = ConfigHelper.GetXmlConfig("UpdateConfig.xml", "CurrentVersion");
            this.storeId = storeId;
            UpdateLog.GetLog().WriteLog("5");
            InitializeComponent();
            try
            {
                UpdateLog.GetLog().WriteLog(string.Format("更新程序初始化完成，主程序名称：{0}，升级地址：{1}，程序类型：{2}，当前版本：{3}，药店id：{4}。", programeName, updateUrl, programType, currentVersion,storeId));
            }
            catch (Exception err2)
            {
                UpdateLog.GetLog().WriteLog(err2.ToString());
            }
        }
        /// <summary>
        /// 判断自己是否在运行
        /// </summary>
        /// <returns></returns>
        public static bool IsThisRun()
        {
            try
            {
                Process[] proc = Process.GetProcesses();

                String procName = "Updater";
                int count = 0;
                for (int i = 0; i < proc.Length; i++)
                {

                    // Matches by process name alone, whatever the executable's path. The second
                    // match proves another instance exists.
                    if (proc[i].ProcessName == procName)
                    {
                        count++;
                        if (count > 1)
                        {
                            return true;
                        }

                    }

                }
                return false;

            }
            catch (Exception)
            {
                // If the process list cannot be read, this is treated as no other instance
                // running.
                return false;
            }


        }
        /// <summary>
        /// 启动主程序
        /// </summary>
        public static void StartMain(string sProgramName)
        {
            try
            {
                Process[] proc = Process.GetProcesses();
                // Drops the last four characters, an extension such as ".exe", because process
                // names carry no extension.
                String procName = sProgramName.Substring(0, sProgramName.Length - 4);
                bool bFind = false;
                for (int i = 0; i < proc.Length; i++)
                {

                    if (proc[i].ProcessName == procName)
                    {
                        bFind = true;
                        break;

                    }

                }
                // The program is started only when no process with that name exists, so repeated
                // calls do not launch a second copy.
                if (!bFind)
                {
                    // The path is taken relative to the updater's own folder.
                    Process.Start(AppDomain.CurrentDomain.BaseDirectory + @sProgramName);
                }
            }
            catch (Exception e)
            {
                UpdateLog.GetLog().WriteLog("启动主程序失败:" + e.ToString());
                return;
            }
        }
        /// <summary>
        /// 查找进程
        /// </summary>
        /// <param name="processName"></param>
        /// <returns></returns>
        private static Process FindProcessByName(String processName)
        {
            // Returns the first match only; KillMain loops to reach any others.
            Process[] processes = Process.GetProcesses();
            foreach (Process process in processes)
            {
                if (process.ProcessName == processName)
                {
                    return process;
                }
            }
            return null;
        }
        /// <summary>
        /// 结束主程序
        /// </summary>
        public static void KillMain(string sProgramName)
        {
            //把主程序结束掉
            try
            {
                String sProcessName = sProgramName.Substring(0, sProgramName.Length - 4);
                Process p = FindProcessByName(sProcessName);
                // Kills one match per pass, waits a second, then searches again until none is
                // found, so several running instances all end.
                do
                {
                    if (p != null)
                    {
                        p.Kill();
                    }
                    Thread.Sleep(1000);
                    p = FindProcessByName(sProcessName);
                } while (p != null);

            }
            catch (Exception err)
            {
                // Rethrown wrapped, so CheckUpdate's catch logs the error and, when asked, starts
                // the main program.
                throw new Exception("结束进程失败", err);
            }
        }
        /// <summary>
        /// 对比版本号
        /// </summary>
        /// <param name="s1"></param>
        /// <param name="s2"></param>
        /// <returns></returns>
        public static int VersionCompare(String s1, String s2)
        {

            // A null, or anything other than four dot-separated parts, compares as equal, which
            // CheckUpdate treats as already up to date.
            if (s1 == null || s2 == null) return 0;

            String[] arr1 = s1.Split(new Char[] { '.' });
            String[] arr2 = s2.Split(new Char[] { '.' });

            if (arr1.Length != 4 || arr2.Length != 4)
            {

                return 0;
            }

            if (Convert.ToInt32(arr1[0]) > Convert.ToInt32(arr2[0]))
            {
                return 1;
            }
            if (Convert.ToInt32(arr1[0]) < Convert.ToInt32(arr2[0]))
            {
                return -1;
            }

            if (Convert.ToInt32(arr1[1]) > Convert.ToInt32(arr2[1]))
            {
                return 1;
            }
            if (Convert.ToInt32(arr1[1]) < Convert.ToInt32(arr2[1]))
            {
                return -1;
            }

            if (Convert.ToInt32(arr1[2]) > Convert.ToInt32(arr2[2]))
            {
                return 1;
            }
            if (Convert.ToInt32(arr1[2]) < Convert.ToInt32(arr2[2]))
            {
                return -1;
            }
            if (Convert.ToInt32(arr1[3]) > Convert.ToInt32(arr2[3]))
            {
                return 1;
            }
            if (Convert.ToInt32(arr1[3]) < Convert.ToInt32(arr2[3]))
            {
                return -1;
            }

            //相同
            return 0;
        }
        /// <summary>
        /// 检测更新
        /// </summary>
        /// <param name="bStartProgram">没有更新是否启动主程序</param>
        /// <returns></returns>
        public bool CheckUpdate(bool bStartProgram=false)
        {
            // Returns straight away while another check or a download is running, giving the same
            // false as "no update".
            if (bChecking)
            {
                return false;
            }
            bChecking = true;
            int ret = -1;
            try
            {
                // Created on first use and reused by later timer checks.
                if (appmService == null)
                {
                    appmService = new APPMWebService();
                }
                //调用类库方法获取版本信息
                Version v = null;
                // A return of 0 means the request worked; 0 with a null version means nothing is
                // published.
                ret = appmService.GetLatestVersion(updateUrl, programType,storeId, ref v);
                if (ret == 0 && v != null)
                {
                    //比较当前版本
                    if (VersionCompare(currentVersion, v.version.Trim()) >= 0)
                    {
                        // Also reached when either version is malformed, since VersionCompare then
                        // returns 0.
                        UpdateLog.GetLog().WriteLog("检测更新完成，本地已经是最新，本地版本:"+currentVersion+"，服务器版本:"+v.version);
                        if (bStartProgram)
                        {
                            StartMain(programeName);
                        }
                        bChecking = false;
                        return false;
                    }
                    // The main program is ended before the download because the unzip later
                    // overwrites its folder.
                    KillMain(this.programeName);
                    // The window becomes visible only once an update is actually going to run.
                    this.Show();
                    ShowProgress();
                    fileUrl = v.fileUrl;
                    fileVersion = v.version;

                    // A null file URL means there is no package to fetch, so the main program is
                    // started and the check ends.
                    if (fileUrl != null)
                    {
                        //下载新版本  
                        if (!Directory.Exists(baseDirectory + "Update"))
                        {
                            Directory.CreateDirectory(baseDirectory + "Update");
                        }
                        // A new thread is made when none exists or the last one has finished; a
                        // download still running is left alone.
                        if (downloadThread == null)
                        {
                            downloadThread = new Thread(new ThreadStart(DoUpdate));
                        }
                        if (!downloadThread.IsAlive)
                        {
                            downloadThread = new Thread(new ThreadStart(DoUpdate));
                            downloadThread.Start();
                        }
                    }
                    else
                    {
                        StartMain(programeName);
                        bChecking = false;
                        this.Hide();
                        return false;
                    }
                }
                else
                {
                    if (ret == 0)
                    {
                        UpdateLog.GetLog().WriteLog("检测更新完成，没有发布更新");
                    }
                    else
                    {
                        UpdateLog.GetLog().WriteLog("检测更新失败:" + ret.ToString());
                    }
                    if (bStartProgram)
                    {
                        StartMain(programeName);
                    }
                    bChecking = false;
                    this.Hide();

                    return false;
                }
            }
            catch (Exception e)
            {
                UpdateLog.GetLog().WriteLog("更新失败出现系统异常,"+e.ToString());
                if (bStartProgram)
                {
                    StartMain(programeName);
                }
                bChecking = false;
                this.Hide();
                return false;
            }
            // True only when a download started. bChecking then stays set until DoUpdate's finally
            // clears it.
            return true;
        }
        public void PercentCallBack(double dPer, double dSpeed)
        {

            // Called from the download thread; BeginInvoke queues the display update on the UI
            // thread without waiting for it.
            this.Dispatcher.BeginInvoke(new EventShowPercent(ShowPercent),
                         new object[] { dPer,dSpeed });
        }
        //显示进度和速度
        public void ShowPercent(double dPer,double dSpeed)
        {
            // The speed arrives in KB/s and switches to MB/s above 1024, so 2048 is shown as
            // 2.0MB/s.
            string str = "KB";
            if (dSpeed>1024)
            {
                dSpeed = dSpeed / 1024;
                str = "MB";
            }
            tips.Content = String.Format("下载中... {0:0.0}"+str+"/s", dSpeed);
            progress.ShowPercent(dPer);
        }
        /// <summary>
        /// 设置当前版本号到文件中
        /// </summary>
        public void SetCurrentVersion()
        {
        }

        public void HideThis()
        {
            // DoUpdate calls this through the dispatcher from the download thread.
            Hide();
        }
        public void ShowTip(string tip)
        {
            this.tips.Content = tip ;
        }
        /// <summary>
        /// 覆盖当前程序
        /// </summary>
        private void DoUpdate()
        {

            // Collects the outcome as DoUpdate proceeds and is written to the log once, in
            // finally.
            string logStr = "自动更新，从" + currentVersion + "版本升级到" + fileVersion + "版本，";
            // True only while files may be half replaced, so the catch knows whether to roll back.
            bool unzipping = false;
            try
            {
                download.SetPercentCall(PercentCallBack);
                string fileName = System.IO.Path.GetFileName(fileUrl);
                // The package is saved under Update using the file name from the URL; the whole
                // folder is deleted after a successful unzip.
                if (download.DownloadFile(fileUrl, baseDirectory + "Update\\" + fileName))
                {
                    this.Dispatcher.BeginInvoke(new EventVoid(ShowLoad),  new object[] {});
                    this.Dispatcher.BeginInvoke(new EventShowTip(ShowTip), new object[] { "备份中..." });
                    // The backup comes before unzipping over the program folder, so a failed unzip
                    // can be rolled back.
                    if (!fileHandler.BackUpFile())
                    {
                        logStr += "升级失败，原因：备份文件失败。" + fileHandler.LatestFileName;
                        StartMain(programeName);
                        this.Dispatcher.BeginInvoke(new EventVoid(HideThis),
                            new object[] { });
                        return;

                    }
                    this.Dispatcher.BeginInvoke(new EventShowTip(ShowTip), new object[] { "解压中..." });
                    unzipping = true;
                    // Extracts straight into the base directory, overwriting the current program
                    // files.
                    if (!fileHandler.UnZipFile(baseDirectory + "Update\\" + fileName, this.baseDirectory))
                    {
                        logStr += "升级失败，原因：解压文件失败。" + fileHandler.LatestFileName + "，" + fileHandler.Error;
                        fileHandler.RollBackFile();
                        StartMain(programeName);
                        this.Dispatcher.BeginInvoke(new EventVoid(HideThis),
                            new object[] { });

                        return;
                    }
                    unzipping = false;
                   
                    // Both the in-memory and the stored version change only after the unzip has
                    // succeeded.
                    currentVersion = fileVersion ;
                    ConfigHelper.SetXmlConfig("UpdateConfig.xml", "CurrentVersion", fileVersion);
                    //删除下载的文件
                    Directory.Delete(baseDirectory + "Update\\", true);
                    logStr += "升级成功。";
                }
                else
                {
                    // After a failed download the files are untouched, so the main program is
                    // simply started again.
                    logStr += "升级失败，原因：下载文件失败。";
                    //下载失败也启动主程序
                    StartMain(programeName);
                    this.Dispatcher.BeginInvoke(new EventVoid(HideThis),
                       new object[] { });
                }
                if (!CheckUpdate(true))
                {
                    StartMain(programeName);
                    this.Dispatcher.BeginInvoke(new EventVoid(HideThis),
                     new object[] { });
                }
            }
            catch (Exception e)
            {
                logStr += "升级失败，升级程序出现了异常：" + e.ToString();
                // Rollback happens only when the exception struck during the unzip; an earlier
                // failure has not changed any program files.
                if (unzipping)
                {
                    fileHandler.RollBackFile();
                }
                StartMain(programeName);
                this.Dispatcher.BeginInvoke(new EventVoid(HideThis),
                    new object[] { });
                
            }
            finally
            {
                UpdateLog.GetLog().WriteLog("自动更新", logStr);
                // Clears the guard left set by CheckUpdate, so timer checks can run again.
                bChecking = false;
            }
        }
        /// <summary>
        /// 显示进度
        /// </summary>
        private void ShowProgress()
        {
            progress.ShowPercent(0);
            progress.Visibility = Visibility.Visible;
            loading.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// 显示加载状态
        /// </summary>
        private void ShowLoad()
        {
            progress.Visibility = Visibility.Hidden;
            loading.Visibility = Visibility.Visible;
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            if (downloadThread!=null && downloadThread.IsAlive)
            { 
                 downloadThread.Abort();
            }

            
            string logStr = "自动更新，从" + currentVersion + "版本升级到" + fileVersion + "版本。";
            UpdateLog.GetLog().WriteLog("自动更新",logStr+ "用户取消了自动更新");
            // Only the window hides; the timer keeps running, so the next tick checks again.
            this.Hide();

        }
        /// <summary>
        /// 自动时间检查更新
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Starts hidden; CheckUpdate shows the window only when an update begins.
            this.Hide();
            // The default of 3600 seconds, one hour, is kept when reading CheckInterval throws.
            int iCheckTimeInterval = 60 * 60;
            try
            {
                iCheckTimeInterval = Convert.ToInt32(ConfigHelper.GetXmlConfig("UpdateConfig.xml", "CheckInterval"));
            }
            catch(Exception er)
            {
                UpdateLog.GetLog().WriteLog("自动更新读取更新时间失败:" + er.ToString());
            }
            checkTimer.Tick += new EventHandler(CheckTimerFunc);
            // The interval is in seconds, so a configured 1800 checks every half hour.
            checkTimer.Interval = new TimeSpan(0, 0, iCheckTimeInterval);
            checkTimer.Start();
            // This first check starts the main program when nothing needs updating. Timer checks
            // pass false and never start it.
            this.CheckUpdate(true);
            
        }
        public void CheckTimerFunc(object sender,EventArgs e)
        {
            this.CheckUpdate();
        }
    }
}
