/*
 * Shows a message with optional confirm and close buttons, and ends through DialogResult, so it
 * has to be shown with ShowDialog. All UI work goes through MvvmLight's
 * DispatcherHelper.UIDispatcher with Invoke, which waits for the work to finish, so
 * DispatcherHelper must be initialized first. SetPromptText fills the text and chooses which
 * buttons show. Either the new ShowDialog or SetBackgroundGrid lays the content over a dimmed
 * overlay sized to the owner. Window_Closing, as the Closing handler, runs CloseBtnClickCallBack
 * on any close while it is still set. So a confirm click runs ButtonClickCallBack and then that
 * close callback too.
 */
using GalaSoft.MvvmLight.Threading;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace LORVETRO.UI.View.Views.Home
{
    /// <summary>
    /// PromptWindow3.xaml 的交互逻辑
    /// </summary>
    public partial class PromptWindow3 : Window
    {
        #region 变量区域
        private bool isModal = false;//窗口默认是非模式窗口
        #endregion

        #region 公开成员
        public Action ButtonClickCallBack;     // 点击确定时候的回调函数
        public Action CloseBtnClickCallBack;   // 点击关闭时候的回调函数
        public PromptWindow3()
        {
            // InitializeComponent runs through UIDispatcher.Invoke, which waits for it, so the
            // named elements exist when the constructor returns.
            DispatcherHelper.UIDispatcher.Invoke(new Action(() =>
            {
                InitializeComponent();
                this.Owner = this.Owner ?? System.Windows.Application.Current.MainWindow;
            }), System.Windows.Threading.DispatcherPriority.Normal);
        }

        /// <summary>
        /// 设置显示文字
        /// </summary>
        /// <param name="promptText">需要显示的文本</param>
        /// <param name="isBtnShow"> 确认按钮是否显示 false表示不显示 true表示显示</param>
        /// <param name="btnText">确认按钮显示的文本</param>
        /// <param name="theOwner">当前弹窗的所有者，为null的情况下保持原有所有者</param>
        public void SetPromptText(string promptText, bool isBtnShow = false, string btnText = null, Window theOwner = null,bool isCloseBtnShow = true)
        {
            // An empty or null promptText returns before anything changes, so the previous text,
            // owner and buttons stay as they were.
            DispatcherHelper.UIDispatcher.Invoke(new Action(() =>
            {
                if (String.IsNullOrEmpty(promptText))
                {
                    return;
                }
                // Init clears both callbacks, so they must be assigned after this call.
                Init();
                prompt.Text = promptText;
                if (theOwner != null)
                {
                    this.Owner = theOwner;
                }

                // Collapsed, not Hidden, so a hidden close button takes no layout space.
                closeBtn.Visibility = isCloseBtnShow ? Visibility.Visible : Visibility.Collapsed;

                ShowConfirmBtn(isBtnShow,btnText);
            }), System.Windows.Threading.DispatcherPriority.Normal);
       
        }

        /// <summary>
        /// Two states only: false collapses the button and leaves btn_text unchanged, and true sets
        /// the text and shows the button. This Invoke nests inside the one in SetPromptText and
        /// still completes before it returns.
        /// </summary>
        private void ShowConfirmBtn(bool isBtnShow = false,string btnText = null)
        {
            DispatcherHelper.UIDispatcher.Invoke(new Action(() =>
            {
                if (isBtnShow)
                {
                    btn_text.Text = btnText;
                    btn.Visibility = Visibility.Visible;
                }
                else
                {
                    btn.Visibility = Visibility.Collapsed;
                }
            }), System.Windows.Threading.DispatcherPriority.Normal);
        } 
        private void ShowWindow()
        {
            DispatcherHelper.UIDispatcher.Invoke(new Action(() =>
            {
                if (isModal == false)
                {
                    Width = 400;
                    Height = 280;
                }
                else
                {
                    if ((this.Owner != null) && (this.Owner.WindowState == System.Windows.WindowState.Maximized))
                    {
                        WindowState = System.Windows.WindowState.Maximized;
                    }
                    else
                    {
                        //全屏的情况下，万一owner先最小化后最大化，则最大尺寸可能是错误的
                        WindowState = System.Windows.WindowState.Normal;
                    }
                }
                Visibility = Visibility.Visible;
            }), System.Windows.Threading.DispatcherPriority.Normal);
        }

        #endregion

        #region 内部函数
        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            prompt.Text = "";
            if (CloseBtnClickCallBack != null)
            {
                CloseBtnClickCallBack();
                // Cleared once run, since setting DialogResult below raises Closing, which would
                // run it a second time in Window_Closing.
                CloseBtnClickCallBack = null;
            }
            // Setting DialogResult to false closes the window and makes ShowDialog return false.
            // DialogResult can be set only on a window shown with ShowDialog.
            this.Visibility = Visibility.Collapsed;
            DialogResult = false;
        }
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            prompt.Text = "";
            if (ButtonClickCallBack != null)
            {
                ButtonClickCallBack();
            }
            // Setting DialogResult to true closes the dialog. Closing then runs
            // CloseBtnClickCallBack as well, if it is set, after ButtonClickCallBack.
            DialogResult = true;
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            Init();
            //关闭窗口之前需要调用的操作
        }
        /// <summary>
        /// Resets the buttons, the text and both callbacks through the UI dispatcher, so it can be
        /// called from any thread.
        /// </summary>
        public void Init()
        {
            DispatcherHelper.UIDispatcher.Invoke(new Action(() =>
            {
                btn.Visibility = Visibility.Collapsed;
                btn_text.Text = "";
                prompt.Text = "";
                this.ButtonClickCallBack = null;
                this.CloseBtnClickCallBack = null;
            }), DispatcherPriority.Normal);
        }

        /// <summary>
        /// 内部弹窗
        /// </summary>
        /// <returns></returns>
        public new bool? ShowDialog()
        {
            // The content keeps the window's size from before it is stretched, while the window
            // grows to the owner or maximizes with it. The black border at 0.3 opacity underneath
            // dims the owner; unlike in PromptWindow and PromptWindow2, a press on it does
            // nothing.
            System.Windows.FrameworkElement content = this.Content as System.Windows.FrameworkElement;
            content.Width = this.Width;
            content.Height = this.Height;
            this.Owner = this.Owner ?? System.Windows.Application.Current.MainWindow;

            if (Owner.WindowState == System.Windows.WindowState.Maximized)
            {
                WindowState = System.Windows.WindowState.Maximized;
            }
            else
            {
                //全屏的情况下，万一owner先最小化后最大化，则最大尺寸可能是错误的
                this.Height = Owner.ActualHeight;
                this.Width = Owner.ActualWidth;
            }

            System.Windows.Controls.Border grayBorder = new System.Windows.Controls.Border();
            grayBorder.Width = Owner.ActualWidth;
            grayBorder.Height = Owner.ActualHeight;
            grayBorder.Background = System.Windows.Media.Brushes.Black;
            grayBorder.Opacity = 0.3;

            // The content is detached first because an element can have only one logical parent.
            // The border is added first so the content draws over it.
            this.RemoveLogicalChild(content);
            System.Windows.Controls.Grid mygrid = new System.Windows.Controls.Grid();
            mygrid.Children.Add(grayBorder);
            mygrid.Children.Add(content);
            this.Content = mygrid;

            // The new keyword hides Window.ShowDialog, so the overlay is built only when the call
            // goes through a PromptWindow3 reference. It returns the DialogResult set by the
            // button handlers.
            return base.ShowDialog();
        }
        /// <summary>
        /// 设置背景
        /// </summary>
        public void SetBackgroundGrid()
        {
            // Builds the same overlay layout as ShowDialog, but on the UI dispatcher and without
            // showing the window, so the caller still has to show it.
            DispatcherHelper.UIDispatcher.Invoke(new Action(() =>
            {
                System.Windows.FrameworkElement content = this.Content as System.Windows.FrameworkElement;
                content.Width = this.Width;
                content.Height = this.Height;
                this.Owner = this.Owner ?? System.Windows.Application.Current.MainWindow;

                if (Owner.WindowState == System.Windows.WindowState.Maximized)
                {
                    WindowState = System.Windows.WindowState.Maximized;
                }
                else
                {
                    //全屏的情况下，万一owner先最小化后最大化，则最大尺寸可能是错误的
                    this.Height = Owner.ActualHeight;
                    this.Width = Owner.ActualWidth;
                }

                System.Windows.Controls.Border grayBorder = new System.Windows.Controls.Border();
                grayBorder.Width = Owner.ActualWidth;
                grayBorder.Height = Owner.ActualHeight;
                grayBorder.Background = System.Windows.Media.Brushes.Black;
                grayBorder.Opacity = 0.3;
                //调整布局，2层grid，第二层用来存放整个窗口
                this.RemoveLogicalChild(content);
                System.Windows.Controls.Grid mygrid = new System.Windows.Controls.Grid();
                mygrid.Children.Add(grayBorder);
                mygrid.Children.Add(content);
                this.Content = mygrid;
                
            }), System.Windows.Threading.DispatcherPriority.Normal);
        }

        /// <summary>
        /// Runs on any close, including one started by DialogResult in btn_Click or by the system,
        /// so CloseBtnClickCallBack can run without the close button being clicked.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (CloseBtnClickCallBack != null)
            {
                CloseBtnClickCallBack();
            }
           
        }
        #endregion
    }
}
