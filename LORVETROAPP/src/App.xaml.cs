/*
 * Startup runs in a fixed order because later steps rely on earlier ones. The UI dispatcher is
 * captured first. Then the shared RequestCachData singleton is filled from the two XML files. Then
 * the function configuration is loaded and the consultation controller is initialised. The main
 * window opens only after all of this. Exit calls Unit as the counterpart of the Init call made
 * here.
 */
using System;
using System.Windows;
using GalaSoft.MvvmLight.Threading;
using LORVETRO.Common.Utility;
using LORVETRO.Trade;
using LORVETRO.Trade.APPMWebServiceImp;
using LORVETRO.UI.View;

namespace LORVETRO.APP
{
    /// <summary>
    /// 自助机程序：读配置（AppConfig.xml、NetConfig.xml），加载平台下发的功能配置，初始化问诊 SDK，显示主窗口。
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // This must run on the UI thread before any code that marshals work through
            // DispatcherHelper.
            DispatcherHelper.Initialize();
            RequestCachData cach = RequestCachData.Instance;
            // Each GetValue call reloads the whole file. A missing key yields "" rather than an
            // error, so the cache can hold empty settings.
            cach.storeID = ConfigSetting.GetValue(ApParam.ConfigFileName, "StoreId");
            cach.MacId = ConfigSetting.GetValue(ApParam.ConfigFileName, "MacId");
            cach.tokenId = ConfigSetting.GetValue(ApParam.ConfigFileName, "TokenId");
            cach.flavor = ConfigSetting.GetValue(ApParam.ConfigFileName, "Flavor");
            cach.version = ConfigSetting.GetValue(ApParam.ConfigFileName, "Version");
            cach.TradeImpType = ConfigSetting.GetValue(ApParam.ConfigFileName, "TradeImp");
            cach.OS = Environment.OSVersion.VersionString;
            // The key "APPMWebService" equals WebServiceNameDef.APPMWebService.ToString(), which
            // is the service name StoreInfoDmn passes to ExcTrade.
            cach.ServiceUrls["APPMWebService"] = ConfigSetting.GetValue("NetConfig.xml", "AppmUrl");
            cach.ServiceUrls["WeChatOfficialService"] = ConfigSetting.GetValue("NetConfig.xml", "WeChatUrl");
            cach.PushUrl = ConfigSetting.GetValue("NetConfig.xml", "PushUrl");
            APPMWebService.Instance.LoadFunctionConfigFromServer();
            ConsultManager.Instance.ConsultController.Init();
            new MainWindow().Show();
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            // Pairs with the Init call made at startup.
            ConsultManager.Instance.ConsultController.Unit();
        }
    }
}
