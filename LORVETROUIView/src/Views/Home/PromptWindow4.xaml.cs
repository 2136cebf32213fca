/*
 * Shared prompt windows are kept in static fields under one lock. Instance and Instance2 show as
 * plain 400x280 windows. Modalinstance, Modalinstance2 and Modalinstance3 are shown with
 * ShowDialog, and the first two lay the prompt over a dimmed overlay of the owner. A caller reads
 * an instance and calls SetPromptText, which resets the content, installs the given callbacks and
 * shows the window; for a modal window that call waits until the dialog closes. NewClose ends a
 * showing, and CloseAll ends every shared window and drops the modal ones so they are created
 * again.
 */
using LORVETRO.APP.IocFactory;
using GalaSoft.MvvmLight.Threading;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace LORVETRO.UI.View.Views.Home
{
    /// <summary>
    /// PromptWindow4.xaml 的交互逻辑
    /// </summary>
    public partial class PromptWindow4 : Window
    {
        #region 变量区域
        private bool isModal = false;//窗口默认是非模式窗口
        /// <summary>
        /// Set by NewClose on a modal window and by OnClosed; the instance properties check it to
        /// replace a closed window with a fresh one.
        /// </summary>
        private bool isClose = false;
        /// <summary>
        /// One lock covers all five fields and NewClose, so a window is never replaced while
        /// NewClose is closing it.
        /// </summary>
        private static object SyncRoot = new object();
        /// <summary>
        /// Non-modal fields: isModal is never set on these windows, so NewClose only shrinks them.
        /// </summary>
        private static PromptWindow4 instance;
        private static PromptWindow4 instance2;
        /// <summary>
        /// Modal fields: their getters set isModal, and CloseAll clears them, so the next read
        /// creates new windows.
        /// </summary>
        private static PromptWindow4 modalinstance;
        private static PromptWindow4 modalinstance2;
        private static PromptWindow4 modalinstance3;
        #endregion

        #region 公开成员
        public Action ButtonClickCallBack;     // 点击确定时候的回调函数
        public Action CloseBtnClickCallBack;   // 点击关闭时候的回调函数
        /// <summary>
        /// Kept and reused for the life of the process; a window that was really closed, e.g. by
        /// the system, is replaced with a fresh one.
        /// </summary>
        public static PromptWindow4 Instance
        {
            get
            {
                lock (SyncRoot)
                {
                    // The field is set to null first, because CompareExchange stores only into a
                    // null field; that lets it put the new window in place of a closed one.
                    if ((instance == null) || instance.isClose)
                    {
                        instance = null;
                        Interlocked.CompareExchange(ref instance, new PromptWindow4(), null);
                    }
                }
                return instance;
            }
        }
        public static PromptWindow4 Instance2
        {
            get
            {
                lock (SyncRoot)
                {
                    //每次访问时判断窗口是否已经注销关闭了，如果是则重新创建一个
                    if ((instance2 == null)|| instance2.isClose)
                    {
                        instance2 = null;
                        Interlocked.CompareExchange(ref instance2, new PromptWindow4(), null);
                    }
                }
                return instance2;
            }
        }
        public static PromptWindow4 Modalinstance
        {
            get
            {
                PromptWindow4 window;
                lock (SyncRoot)
                {
                    //每次访问时判断窗口是否已经注销关闭了，如果是则重新创建一个
                    if ((modalinstance == null)|| modalinstance.isClose)
                    {
                        modalinstance = null;
                        Interlocked.CompareExchange(ref modalinstance, new PromptWindow4(), null);
                    }
                    window = modalinstance;
                }
                // Outside the lock, since SetBackgroundGrid waits for the UI thread, which takes
                // SyncRoot in NewClose. The overlay is sized from the owner's current size on each
                // read, so it follows the owner if it was resized between prompts.
                window.SetBackgroundGrid();
                window.isModal = true;
                return window;
            }
        }
        public static PromptWindow4 Modalinstance2
        {
            get
            {
                PromptWindow4 window;
                lock (SyncRoot)
                {
                    //每次访问时判断窗口是否已经注销关闭了，如果是则重新创建一个
                    if ((modalinstance2 == null)|| modalinstance2.isClose)
                    {
                        modalinstance2 = null;
                        Interlocked.CompareExchange(ref modalinstance2, new PromptWindow4(), null);
                    }
                    window = modalinstance2;
                }
                // Outside the lock for the same reason as in Modalinstance.
                window.SetBackgroundGrid2();
                window.isModal = true;
                return window;
            }
        }
        public static PromptWindow4 Modalinstance3
        {
            get
            {
                lock (SyncRoot)
                {
                    //每次访问时判断窗口是否已经注销关闭了，如果是则重新创建一个
                    if ((modalinstance3 == null) || modalinstance3.isClose)
                    {
                        modalinstance3 = null;
                        Interlocked.CompareExchange(ref modalinstance3, new PromptWindow4(), null);
                    }
                    modalinstance3.isModal = true;
                }
                return modalinstance3;
            }
        }
        /// <summary>
        /// Creates a new modal window on each call and stores it in no field, so neither the
        /// properties nor CloseAll reach it. Its close button is hidden and it has no overlay, so
        /// only the confirm button or a close from outside the window ends it.
        /// </summary>
        public static PromptWindow4 getExitProgramWindow()
        {
            PromptWindow4 window = new PromptWindow4();
            window.isModal = true;
            window.HideCloseBtn();
            return window;
        }
        public static void CloseAll()
        {
            // Non-modal windows are shrunk and left in their fields, to be shown again on the next
            // read.
            if (instance != null)
            {
                instance.NewClose(false);
            }
            if (instance2 != null)
            {
                instance2.NewClose(false);
            }
            PromptWindow4 modal, modal2, modal3;
                lock (SyncRoot)
            {
                // Only taken out and cleared under the lock; they are closed after it, since
                // NewClose waits for the UI thread, which takes SyncRoot itself.
                modal = modalinstance;
                modalinstance = null;
                modal2 = modalinstance2;
                modalinstance2 = null;
                modal3 = modalinstance3;
                modalinstance3 = null;
            }
            if (modal != null)
            {
                modal.NewClose(false);
            }
            if (modal2 != null)
            {
                modal2.NewClose(false);
            }
            if (modal3 != null)
            {
                modal3.NewClose(false);
            }
        }

        /// <summary>
        /// 设置显示文字
        /// </summary>
        /// <param name="promptText">需要显示的文本</param>
        /// <param name="isBtnShow"> 确认按钮是否显示 false表示不显示 true表示显示</param>
        /// <param name="btnText">确认按钮显示的文本</param>
        /// <param name="theOwner">当前弹窗的所有者，为null的情况下以MainWindow作为父窗体</param>
        public void SetPromptText(string promptText, bool isBtnShow = false, string btnText = null, Window theOwner = null, Action buttonClickAction = null, Action closeAction = null)
        {
            // Runs on the window's dispatcher. A non-modal window is collapsed first so the old
            // text does not show while it is replaced.
            this.Dispatcher.Invoke(new Action(() =>
            {
                if (!isModal)
                {
                    Visibility = Visibility.Collapsed;
                }
                if (theOwner != null)
                {
                    Owner = theOwner;
                }
                else
                {
                    Owner = System.Windows.Application.Current.MainWindow;
                }
                // Init removes every callback left from the previous prompt, then the ones passed
                // in are added; a null action adds nothing. Example: buttonClickAction A with a
                // null closeAction leaves ButtonClickCallBack as A only and CloseBtnClickCallBack
                // null.
                Init();
                //增加回调
                ButtonClickCallBack += buttonClickAction;
                CloseBtnClickCallBack += closeAction;

                prompt.Text = promptText;
                if (isBtnShow)
                {
                    btn_text.Text = btnText;
                    btn.Visibility = Visibility.Visible;
                }
                else
                {
                    btn.Visibility = Visibility.Collapsed;
                }
                // This is Window.ShowDialog. For a modal window, SetPromptText does not return
                // until NewClose sets DialogResult or the window is closed some other way.
                if (isModal)
                {
                    this.ShowDialog();
                }
                else
                {
                    // ResizeMode is CanResize while the 400x280 size is applied and NoResize
                    // afterwards, so the user cannot resize the shown prompt.
                    ResizeMode = System.Windows.ResizeMode.CanResize;
                    Width = 400;
                    Height = 280;
                    ResizeMode = System.Windows.ResizeMode.NoResize;
                    try
                    {
                        // Setting Visibility to Visible shows the window non-modally. Any
                        // exception here is only written to the console.
                        this.Visibility = Visibility.Visible;
                    }
                    catch (Exception err)
                    {

                        Console.WriteLine(err.Message);
                    }


                }
            }));

        }

        /// <summary>
        /// 隐藏窗口
        /// </summary>
        public void Hide()
        {
            // Owner is cleared while the window is shrunk, and any exception from that is only
            // written to the console. The next SetPromptText sets the owner again.
            this.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    this.Owner = null;
                }
                catch (Exception err)
                {

                    Console.WriteLine(err.Message);
                }

                // Hide leaves Visibility as it is, so the window stays shown at 1x1 until
                // SetPromptText sizes it again.
                ResizeMode = System.Windows.ResizeMode.CanResize;
                Width = 1;
                Height = 1;

            }));
        }

        #endregion

        #region 内部函数
        /// <summary>
        /// NewClose runs before the callback, so the callback runs after a modal window has been
        /// closed or a non-modal one shrunk. The callback fields are not cleared here.
        /// </summary>
        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            prompt.Text = "";
            NewClose(false);
            if (CloseBtnClickCallBack != null)
            {
                CloseBtnClickCallBack();
            }
        }
        /// <summary>
        /// Same order as the close button, with true as the dialog result.
        /// </summary>
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            prompt.Text = "";
            NewClose(true);
            if (ButtonClickCallBack != null)
            {
                ButtonClickCallBack();
            }
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Unlike the other methods, this does not go through the dispatcher, so it must run on the
        /// window's thread, as it does inside SetPromptText.
        /// </summary>
        public void Init()
        {
            btn.Visibility = Visibility.Collapsed;
            btn_text.Text = "";
            prompt.Text = "";
            this.ButtonClickCallBack = null;
            this.CloseBtnClickCallBack = null;
        }
        /// <summary>
        /// 设置背景
        /// </summary>
        private void SetBackgroundGrid()
        {
            // The content keeps the window's current size while the window takes the owner's size
            // or maximized state. A black border at 0.3 opacity, the size of the owner, goes under
            // the content to dim the owner. Example: a 1600x900 owner that is not maximized gives
            // a 1600x900 window and overlay.
            this.Dispatcher.Invoke(new Action(() =>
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
                // A press on the dimmed area ends the prompt like the close button, but without
                // running CloseBtnClickCallBack.
                grayBorder.MouseDown += (object s, MouseButtonEventArgs e) =>
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        NewClose(false);
                    }));
                };
               
                
                //调整布局，2层grid，第二层用来存放整个窗口
                this.RemoveLogicalChild(content);
                // The content is detached before it is added to the grid, since an element can
                // have only one logical parent. The border is added first so the content draws
                // over it.
                System.Windows.Controls.Grid mygrid = new System.Windows.Controls.Grid();
                mygrid.Children.Add(grayBorder);
                mygrid.Children.Add(content);
                this.Content = mygrid;

            }));

        }
        /// <summary>
        /// Same overlay as SetBackgroundGrid but with no mouse handler, so a press on the dimmed
        /// area leaves the dialog open.
        /// </summary>
        private void SetBackgroundGrid2()
        {
            this.Dispatcher.Invoke(new Action(() =>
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

            }));

        }
        #endregion

        #region 公开函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public PromptWindow4()
        {
            InitializeComponent();
            // Defaults the owner to the main window. SetPromptText always replaces it, with the
            // main window again when theOwner is null.
            Owner = Owner ?? System.Windows.Application.Current.MainWindow;
        }

     
        /// <summary>
        /// Under the shared lock a modal window is marked closed and ends its ShowDialog; a
        /// non-modal one only shrinks and stays open, so Instance2 shows it again.
        /// </summary>
        public void NewClose(bool result)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                lock (PromptWindow4.SyncRoot)
                {
                    if (isModal)
                    {
                        this.isClose = true;
                        // Setting DialogResult closes the modal window, which then also runs
                        // OnClosed. It can be set only while ShowDialog runs, so a modal window
                        // never shown, or already closed, is only marked closed.
                        if (IsVisible)
                        {
                            this.DialogResult = result;
                        }
                    }
                    else
                    {
                        this.Hide();
                    }
                }

            }));
        }

        /// <summary>
        /// Runs after any close, including one started from outside the window, such as by the
        /// system, that never goes through NewClose.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            this.isClose = true;
        }
       
        //隐藏关闭按钮
        private void HideCloseBtn()
        {
            // Hidden, not Collapsed, so the button's layout space is kept.
            closeBtn.Visibility = Visibility.Hidden;
        }

        #endregion
    }
}
