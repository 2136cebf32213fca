/*
 * A modal yes/no dialog that is created once and reused. Display fills in the title, message and
 * owner, then shows the window modally. It returns true only if Yes was clicked; No and the close
 * image just hide it, which leaves the result false. Hiding ends ShowDialog, so the same window
 * can be shown again later.
 */
using System.Windows;
using System.Windows.Input;

namespace LORVETRO.UI.View
{
    public partial class ChoiceWindow : Window
    {
        private static object SyncRoot = new object();
        private static ChoiceWindow instance;

        public static ChoiceWindow Instance
        {
            get
            {
                // The window is created lazily on first access, under a lock.
                lock (SyncRoot) { if (instance == null) { System.Threading.Interlocked.CompareExchange<ChoiceWindow>(ref instance, new ChoiceWindow(), null); } } return instance;
            }
        }
        public bool messageResult = false;

        public ChoiceWindow()
        {
            this.InitializeComponent();
        }
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Hide();
        }

        public bool Display(string message, Window owner, string title = "系统提示")
        {
            // Reset so that a Yes from an earlier call is not returned again.
            messageResult = false;
            this.title.Text = title;
            this.content.Text = message ?? string.Empty;
            this.Owner = owner ?? Application.Current.MainWindow;
            // If the dialog is already open, it is only brought to front, and this call returns
            // false without waiting.
            if (this.IsVisible)
                this.Activate();
            else
            {
                try
                {
                    ShowDialog();
                }
                catch
                {
                    // If showing fails, the singleton is dropped and a fresh window is shown with
                    // the same title, message and owner.
                    instance = null;
                    Instance.title.Text = this.title.Text;
                    Instance.content.Text = this.content.Text;
                    Instance.Owner = this.Owner;
                    Instance.ShowDialog();
                    return Instance.messageResult;
                }
            }
            return messageResult;
        }
        private void YesButton_Click(object sender, RoutedEventArgs e)
        {
            // Set before Hide, so the value is ready when ShowDialog returns in Display.
            messageResult = true;
            Hide();
        }

        private void NoButton_Click(object sender, RoutedEventArgs e)
        {
            Hide();
        }
    }
}
