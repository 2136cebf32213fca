/*
 * Circular progress display whose ring sweep and label follow a percentage passed in by callers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Updater
{
    /// <summary>
    /// CircleProgressBar.xaml 的交互逻辑
    /// </summary>
    public partial class CircleProgressBar : UserControl
    {
        public CircleProgressBar()
        {
            InitializeComponent();
        }

        public void Reset()
        {
            ProgressRing.EndAngle = 0;
            ProgressText.Content = "0.0%";
        }

        public void ShowPercent(double percent)
        {
            // Maps 0–100 to 0–360 degrees, so 25 gives 90; the label shows one decimal, e.g.
            // 25.0%.
            ProgressRing.EndAngle = percent / 100 * 360d;
            string sPercent = String.Format("{0:0.0}%", percent);
            ProgressText.Content = sPercent;
        }
    }
}
