/*
 * Carries an untyped error payload in the data property along with a WPF routed event, so handlers
 * up the element tree can read it.
 */
using LORVETRO.Trade.WeChatSer.Entries.ResponeEntry;
using System.Windows;

namespace LORVETRO.UI.View.Views.Home.Control
{
    public class ErrCallBackRoutedEventArgs : RoutedEventArgs
    {
        public object  data
        {
            get;
            set;

        }
        public ErrCallBackRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {

        }

    }
}
