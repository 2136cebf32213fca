/*
 * Starts the updater. It takes the main program name and type from the first two arguments and an
 * optional store id from the third, then shows MainWindow, which decides whether anything runs at
 * all.
 */
using System;
using System.Windows;

namespace Updater
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            try
            {
                UpdateLog.GetLog().WriteLog("Updater Started");

                string programName = string.Empty;
                string programType = string.Empty;
                long storeId = 0;
                // With fewer than two arguments, both names stay empty, and MainWindow ends the
                // process when the program name is empty.
                if (e.Args.Length >= 2)
                {
                    programName = e.Args[0];
                    programType = e.Args[1];
                }
                if (e.Args.Length >= 3)
                {
                    string storeparam = e.Args[2];
                    if (!string.IsNullOrEmpty(storeparam))
                    {
                        // A non-numeric store id throws here; the catch logs the error and shuts
                        // the application down.
                        storeId = Convert.ToInt64(storeparam);
                    }
                }
                MainWindow main = new MainWindow(programName,programType,storeId);
                main.Show();
            }
            catch (Exception ex)
            {
                UpdateLog.GetLog().WriteLog("更新程序启动失败:" + ex.ToString());
                Shutdown();
            }
        }
    }
}
