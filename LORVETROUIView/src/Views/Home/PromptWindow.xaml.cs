/*
 * Shows a message with an optional confirm button and a close button, and can run as a modal
 * dialog over a dimmed area the size of its owner. SetPromptText or ShowButton set the text and
 * choose how the button is shown. The caller then uses ShowDialog, which wraps the content in an
 * overlay grid and blocks until a click closes the window. A confirm click runs
 * ButtonClickCallBack and ends the dialog, and Unloaded resets the text, the button and the
 * callback.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace LORVETRO.UI.View.Views.Home
{
    /// <summary>
    /// PromptWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PromptWindow : Window
    {
        #region 公开成员
        /// <summary>
        /// Run by btn_Click before the window closes. Window_Unloaded clears it, so it has to be
        /// set again each time the window is shown.
        /// </summary>
        public Action ButtonClickCallBack;
        /// <summary>
        /// Only ShowDialog sets this. btn_Click reads it to end the dialog through DialogResult,
        /// which WPF accepts only on a window shown with ShowDialog.
        /// </summary>
        public bool IsModal { get; set; }
        /// <summary>
        /// 构造函数
        /// </summary>
        public PromptWindow()
        {
            InitializeComponent();
            Owner = Owner ?? System.Windows.Application.Current.MainWindow;
        }

        /// <summary>
        /// 设置显示文字
        /// </summary>
        /// <param name="promptText">需要显示的文本</param>
        /// <param name="isBtnShow"> 确认按钮是否显示 false表示不显示 true表示显示，因为是bool?类型，所以可能缺省</param>
        /// <param name="btnText">确认按钮显示的文本</param>
        /// <param name="theOwner">当前弹窗的所有者，为null的情况下以MainWindow作为父窗体</param>
        public void SetPromptText(string promptText, bool? isBtnShow = null, string btnText = null, Window theOwner=null)
        {
            prompt.Text = promptText;
            if (theOwner != null)
            {
                Owner = theOwner;
            }
            else
            {
                Owner = System.Windows.Application.Current.MainWindow;
            }
            // Three-way choice: true shows the button with btnText, false hides it but keeps its
            // layout space, and null collapses it so it takes no space.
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
        }

        /// <summary>
        /// 显示按钮
        /// </summary>
        /// <param name="text"></param>
        /// <param name="isShow"></param>
        public void ShowButton(string text, bool? isShow)
        {
            // Unlike SetPromptText, the text is set whatever isShow is, so a later call with true
            // shows the last text given.
            btn_text.Text = text;
            if (isShow == true)
            {
                btn.Visibility = Visibility.Visible;
            }
            else if (isShow == false)
            {
                btn.Visibility = Visibility.Hidden;
            }
            else
            {
                btn.Visibility = Visibility.Collapsed;
            }
        }

        #endregion

        #region 内部函数
        /// <summary>
        /// 内部弹窗
        /// </summary>
        /// <returns></returns>
        public new bool? ShowDialog()
        {
            // The content keeps the window's current size before the window is stretched to the
            // owner. That way the prompt stays its own size and sits on top of the overlay.
            FrameworkElement content = this.Content as FrameworkElement;
            content.Width = this.Width;
            content.Height = this.Height;
            this.Owner = this.Owner ?? Application.Current.MainWindow;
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

            // A black border at 0.3 opacity, sized to the owner, dims the owner's area, and a
            // mouse press on it closes the window like the close button. Example: a 1280x720 owner
            // gives a 1280x720 overlay under the content.
            System.Windows.Controls.Border grayBorder = new System.Windows.Controls.Border();
            grayBorder.Width = Owner.ActualWidth;
            grayBorder.Height = Owner.ActualHeight;
            grayBorder.Background = System.Windows.Media.Brushes.Black;
            grayBorder.Opacity = 0.3;
            grayBorder.MouseDown += (object s, MouseButtonEventArgs e) =>
             {
                 this.Close();
             };

            // The content is detached from the window first, because an element can have only one
            // logical parent and adding it to the grid would fail otherwise. The border is added
            // before the content so the content draws on top.
            this.RemoveLogicalChild(content);
            System.Windows.Controls.Grid mygrid = new System.Windows.Controls.Grid();
            mygrid.Children.Add(grayBorder);
            mygrid.Children.Add(content);
            this.Content = mygrid;
            IsModal = true;
            // The new keyword hides Window.ShowDialog, so the overlay is added only when the call
            // is made through a PromptWindow reference.
            return base.ShowDialog();
        }


        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            prompt.Text = "";

            this.Close();
        }
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            prompt.Text = "";
            if (ButtonClickCallBack != null)
            {
                ButtonClickCallBack();
            }
            // On a modal dialog, setting DialogResult closes the window and makes ShowDialog
            // return true; otherwise the window is just closed.
            if (IsModal)
            {
                this.DialogResult = true;
            }
            else
            {
                this.Close();
            }
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            //关闭窗口之前需要调用的操作
            btn.Visibility = Visibility.Collapsed;
            btn_text.Text = "";
            prompt.Text = "";
            ButtonClickCallBack = null;
        }
        #endregion
    }
}
