/*
 * Loading indicator defined wholly in its XAML; the code only loads that markup.
 */
using System.Windows;
using System.Windows.Controls;


namespace Updater
{
    /// <summary>
    /// CircleLoadBar.xaml 的交互逻辑
    /// </summary>
    public partial class CircleLoadBar : UserControl
    {
        public CircleLoadBar()
        {
            InitializeComponent();
        }
    }
}
