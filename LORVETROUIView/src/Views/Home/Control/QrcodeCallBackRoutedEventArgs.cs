/*
 * Routed event arguments that carry the scan push as unparsed text. MedicalInsuranceScanQrcode and
 * UserNotes3 cast to this type and deserialize the text themselves.
 */
using System.Windows;

namespace LORVETRO.UI.View.Views.Home.Control
{
    /// <summary>
    /// 扫码回调：data 为推送通道收到的原始文本。
    /// </summary>
    public class QrcodeCallBackRoutedEventArgs : RoutedEventArgs
    {
        public string data { get; set; }

        public QrcodeCallBackRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }
    }
}
