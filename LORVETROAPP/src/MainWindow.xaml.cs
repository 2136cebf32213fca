/*
 * Each Flow element of Home.xml becomes a home-screen button. Clicking a button sets the business
 * type, hides the list and hands the flow file to the StepNodeRunner. The runner's Home event
 * shows the list again. Two Messenger registrations route error prompts and submitted drug lists
 * into their singletons.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using GalaSoft.MvvmLight.Messaging;
using JalriNix;
using LORVETRO.Domain.Business;
using LORVETRO.Domain.SysPara;
using LORVETRO.UI.StepNode;
using LORVETRO.UI.View.Views.Home;

namespace LORVETRO.APP
{
    /// <summary>
    /// 主窗口：首页列出 Flows\Home.xml 中的业务流程，选中后设置业务类型并由 StepNodeRunner 运行；流程结束回到首页。
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly StepNodeRunner runner;

        public MainWindow()
        {
            InitializeComponent();
            // Flow_Click casts each button's Tag back to XElement, so the item template must bind
            // Tag to the element itself. A missing Home.xml throws here.
            home.ItemsSource = XDocument.Load(AppDomain.CurrentDomain.BaseDirectory + "Flows\\Home.xml").Root.Elements("Flow");
            runner = new StepNodeRunner(stepHost);
            runner.Home += () => home.Visibility = Visibility.Visible;
            // Registered with a token, so only messages sent with the token "ShowErrorPrompt"
            // reach this handler.
            Messenger.Default.Register<string>(this, "ShowErrorPrompt", text => PromptWindow2.Instance.SetPromptText(text, true));
            Messenger.Default.Register<List<PcDrug>>(this, "SelectedDrugSubmit", drugs => SelectedDrugDmn.Instance.Drugs = drugs);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SystemParasContainer.Instance.MainWindowHeight = ActualHeight;
        }

        private void Flow_Click(object sender, RoutedEventArgs e)
        {
            XElement flow = (XElement)((Button)sender).Tag;
            // Enum.Parse is case-sensitive and throws for unknown names. For example,
            // businessType="Dtp" parses but "dtp" throws.
            ConsultBusinessDmn.Instance.BusinessType = (EntryType)Enum.Parse(typeof(EntryType), (string)flow.Attribute("businessType"));
            home.Visibility = Visibility.Collapsed;
            // The business type is set before the runner starts, so steps started by the runner
            // already see it.
            runner.Start((string)flow.Attribute("file"));
        }
    }
}
