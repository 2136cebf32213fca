/*
 * Routed event arguments with a settable ClickTime. ClickTime keeps DateTime's default value
 * unless the code raising the event assigns it.
 */
using System;
using System.Windows;

namespace LORVETRO.UI.View.Views.Home
{
    /// <summary>
    /// 带点击时间的事件参数。
    /// </summary>
    public class ReportTimeRoutedEventArgs : RoutedEventArgs
    {
        public DateTime ClickTime { get; set; }

        public ReportTimeRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }
    }
}
