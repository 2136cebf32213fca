/*
 * Passes a typed scan-callback result in the data property along with a WPF routed event raised
 * from the given source.
 */
using LORVETRO.Trade.WeChatSer.Entries.ResponeEntry;
using System.Windows;

namespace LORVETRO.UI.View.Views.Home.Control
{
    public class ScanQrcodeCallBackRoutedEventArgs : RoutedEventArgs
    {
        public WeChatCallBackData<object> data
        {
            get;
            set;

        }
        public ScanQrcodeCallBackRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent,source)
        {

        }

    }
}
