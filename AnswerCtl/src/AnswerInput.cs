using System.Windows.Forms;

namespace AnswerCtl
{
    /// <summary>
    /// 声音输入控件：AnswerInputProxy 让所有调用方共用的那一个。
    /// </summary>
    public class AnswerInput : UserControl
    {
    }
}
