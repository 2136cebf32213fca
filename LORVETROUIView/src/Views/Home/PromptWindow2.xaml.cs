/*
 * Keeps two reusable prompt windows that are never closed: they are hidden by shrinking to 1x1 and
 * shown again by the next SetPromptText. Each call is marshalled onto the window's dispatcher with
 * Invoke, so it waits until the UI work is done. For the modal instance, the first SetPromptText
 * builds a grid that lays the prompt over a dimmed overlay covering the owner. A click on the
 * confirm button, the close button or the overlay hides the window again. Init, run inside
 * SetPromptText and on Unloaded, clears the callbacks, so they must be assigned after
 * SetPromptText for each prompt.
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
    /// PromptWindow2.xaml 的交互逻辑
    /// </summary>
    public partial class PromptWindow2 : Window
    {
        #region 变量区域
        /// <summary>
        /// Shared non-modal window, created on the first read of Instance and never replaced
        /// afterwards.
        /// </summary>
        private static PromptWindow2 instance;
        /// <summary>
        /// Shared window behind Modalinstance. It has its own field and lock, so the two instances
        /// share no state.
        /// </summary>
        private static PromptWindow2 modalinstance;
        public Action ButtonClickCallBack;
        public Action CloseBtnClickCallBack;
        private bool isModal = false;
        private static object SyncRoot = new object();
        private static object SyncRoot2 = new object();
        /// <summary>
        /// Makes sure SetBackgroundGrid runs only once per window; running it again would wrap the
        /// already wrapped content a second time.
        /// </summary>
        private bool isFirst = true;
        #endregion

        #region 公开成员
        public static PromptWindow2 Instance
        {
            get
            {
                lock (SyncRoot)
                {
                    if (instance == null)
                    {
                        Interlocked.CompareExchange(ref instance, new PromptWindow2(), null);
                    }
                }
                return instance;
            }
        }
        /// <summary>
        /// Marks the window modal on every read. That makes SetPromptText build the overlay and
        /// size the window to the owner, but the window is still shown through Visibility rather
        /// than ShowDialog.
        /// </summary>
        public static PromptWindow2 Modalinstance
        {
            get
            {
                lock (SyncRoot2)
                {
                    if (modalinstance == null)
                    {
                        Interlocked.CompareExchange(ref modalinstance, new PromptWindow2(), null);
                    }
                }
                modalinstance.isModal = true;
                return modalinstance;
            }
        }
        /// <summary>
        /// 设置显示文字
        /// </summary>
        /// <param name="promptText">需要显示的文本</param>
        /// <param name="isBtnShow"> 确认按钮是否显示 false表示不显示 true表示显示，因为是bool?类型，所以可能缺省</param>
        /// <param name="btnText">确认按钮显示的文本</param>
        /// <param name="theOwner">当前弹窗的所有者，为null的情况下以MainWindow作为父窗体</param>
        public void SetPromptText(string promptText, bool? isBtnShow = null, string btnText = null, Window theOwner = null)
        {
            // Collapsing first keeps the old text from showing while it is replaced. An empty or
            // null promptText stops after the owner is set and leaves the window collapsed.
            this.Dispatcher.Invoke(new Action(() =>
            {
                Visibility = Visibility.Collapsed;
                if (isModal && isFirst)
                {
                    isFirst = false;
                    SetBackgroundGrid();
                }
                if (null != theOwner)
                {
                    Owner = theOwner;
                }
                else
                {
                    Owner = System.Windows.Application.Current.MainWindow;
                }
                if (String.IsNullOrEmpty(promptText))
                {
                    return;
                }

                // Init clears both callbacks, so any callback set before this call is lost.
                Init();
                prompt.Text = promptText;
                // Three-way choice: true shows the button with btnText, false hides it but keeps
                // its space, and null collapses it.
                if (isBtnShow == true)
                {
                    btn_text.Text = btnText;
                    btn.Visibility = Visibility.Visible;
                }
                else if (isBtnShow == false)
                {
                    btn.Visibility = Visibility.Hidden;
                }
                else
                {
                    btn.Visibility = Visibility.Collapsed;
                }
                // Setting Visibility to Visible shows the window without ShowDialog, so
                // SetPromptText returns at once. Example: a non-modal prompt always comes back at
                // 400x280.
                Visibility = Visibility.Visible;
                if (isModal == false)
                {
                    Width = 400;
                    Height = 280;
                }
                else
                {
                    // As in SetBackgroundGrid, the window follows the owner's state and size, which
                    // also undoes the 1x1 size left by Hide.
                    if ((this.Owner != null) && (this.Owner.WindowState == System.Windows.WindowState.Maximized))
                    {
                        WindowState = System.Windows.WindowState.Maximized;
                    }
                    else
                    {
                        //全屏的情况下，万一owner先最小化后最大化，则最大尺寸可能是错误的
                        WindowState = System.Windows.WindowState.Normal;
                        if (this.Owner != null)
                        {
                            this.Height = Owner.ActualHeight;
                            this.Width = Owner.ActualWidth;
                        }
                    }
                }
            }));

        }

        /// <summary>
        /// 隐藏窗口
        /// </summary>
        public void Hide()
        {
            // A 1x1 window counts as hidden; the next SetPromptText restores the size, to 400x280
            // for a non-modal window and to the owner's for a modal one.
            this.Dispatcher.Invoke(new Action(() =>
            {
                // A maximized modal window is returned to Normal first, because Width and Height
                // do not change the size of a maximized window.
                if (isModal)
                {
                    WindowState = System.Windows.WindowState.Normal;
                }
                Width = 1;
                Height = 1;
            }));
        }

        #endregion

        #region 内部函数
        /// <summary>
        /// Runs CloseBtnClickCallBack before hiding. The callbacks are not cleared here, so they
        /// stay set until the next SetPromptText or Unloaded.
        /// </summary>
        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            prompt.Text = "";
            if (CloseBtnClickCallBack != null)
            {
                CloseBtnClickCallBack();
            }
            Hide();
        }
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            prompt.Text = "";
            if (ButtonClickCallBack != null)
            {
                ButtonClickCallBack();
            }
            Hide();
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            Init();
        }
        /// <summary>
        /// Can be called from any thread, since the reset runs through the window's dispatcher and
        /// is waited for.
        /// </summary>
        public void Init()
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                btn.Visibility = Visibility.Collapsed;
                btn_text.Text = "";
                prompt.Text = "";
                this.ButtonClickCallBack = null;
                this.CloseBtnClickCallBack = null;
            }));
        }
        /// <summary>
        /// 设置背景
        /// </summary>
        private void SetBackgroundGrid()
        {
            // The content keeps the window's size while the window takes the owner's size or
            // maximized state. A black border at 0.3 opacity, placed under the content, dims the
            // owner.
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


                // A press on the dimmed area hides the window without running either callback.
                grayBorder.MouseDown += (object s, MouseButtonEventArgs e) =>
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        Hide();
                    }));
                };
                //调整布局，2层grid，第二层用来存放整个窗口
                this.RemoveLogicalChild(content);
                // The content is detached before it is added to the grid, because an element can
                // have only one logical parent. The border is added first so the content draws
                // over it.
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
        public PromptWindow2()
        {
            InitializeComponent();
            // SetPromptText builds the overlay before it applies theOwner, so the first overlay
            // takes its size from this default owner.
            Owner = Owner ?? System.Windows.Application.Current.MainWindow;
        }


        #endregion
    }
}
