/*
 * Modal dialog for picking a date range with two DatePicker controls, StartDate and EndDate. The
 * caller may preset each date and sets SelectDateCallback, which OK calls with both values as
 * yyyy-MM-dd strings. ShowDialog sizes the window to its owner and lays a translucent black layer
 * under the content, and a click on that layer closes the dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LORVETRO.UI.View
{
    /// <summary>
    /// DatePickerWindow.xaml 的交互逻辑
    /// </summary>
    public partial class DatePickerWindow : Window
    {
        public Action<string,string> SelectDateCallback;

        public DatePickerWindow()
        {
            InitializeComponent();
        }

        private void Ok_Click(object sender,RoutedEventArgs e)
        {
            this.Close();
            // The callback runs after Close and is not null-checked, so OK throws
            // NullReferenceException when no callback was set.
            SelectDateCallback(this.StartDate.Value,this.EndDate.Value);
           
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        public void SetStartDate(DateTime date)
        {
            this.StartDate.DisplayDate = date;
        }

        public void SetEndDate(DateTime date)
        {
            this.EndDate.DisplayDate = date;
        }

        
        public new bool? ShowDialog()
        {
            // The window's content must be a FrameworkElement; otherwise cont is null and the next
            // line throws.
            var cont = this.Content as FrameworkElement;

            cont.Width = this.Width;
            cont.Height = this.Height;

            // With no owner set, the application's main window becomes the owner, which the sizing
            // below relies on.
            this.Owner = Owner ?? Application.Current.MainWindow;

            if (Owner.WindowState == WindowState.Maximized)
            {
                this.WindowState = WindowState.Maximized;
            }
            else
            {
                this.Height = Owner.ActualHeight;
                this.Width = Owner.ActualWidth;
            }

            var bd = new Border();
            bd.Width = Owner.ActualWidth;
            bd.Height = Owner.ActualHeight;
            bd.Background = Brushes.Black;
            bd.Opacity = 0.3;
            bd.MouseUp += (s, e) =>
            {
                this.Close();
            };

            // The content is detached from the window first because an element can have only one
            // logical parent, and adding it to the grid while the window still holds it would
            // throw.
            this.RemoveLogicalChild(cont);

            var panel = new Grid();
            panel.Children.Add(bd);
            // The overlay is added before the content, so it is drawn underneath and catches only
            // clicks outside the content.
            panel.Children.Add(cont);

            this.Content = panel;

            return base.ShowDialog();
        }
    }
}
