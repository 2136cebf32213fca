/*
 * A process-wide single instance that owns one AnswerInput control and a flag recording whether
 * the voice input dialog is open. Callers flip the flag with ShowDialogOpen and ShowDialogClose
 * and read it through IsDialogClose to decide whether another voice box may be shown.
 */
namespace LORVETRO.UI.View
{
    /// <summary>
    /// 类说明： AnswerInputProxy代理。
    ///           0512版本加入声音输入，一款平板电脑多处同时弹出声音框的解决方案添加。
    /// </summary>
    public class AnswerInputProxy
    {
        /// <summary>
        /// Created eagerly with the proxy, and replaceable through the InputFrom setter.
        /// </summary>
        private AnswerCtl.AnswerInput input = new AnswerCtl.AnswerInput();
        /// <summary>
        /// Starts true, so IsDialogClose reports closed until ShowDialogOpen is called.
        /// </summary>
        private bool isDialogClose = true;
        private static AnswerInputProxy instance;
        private static readonly object SyncRoot = new object();

        /// <summary>
        /// 属性说明： AnswerInputProxy代理单例对象。
        /// </summary>
        public static AnswerInputProxy Instance
        {
            get
            {
                // The lock makes threads that race on the first read all get the same instance.
                lock (SyncRoot)
                {
                    if (instance == null)
                        instance = new AnswerInputProxy();
                }
                return instance;
            }
        }

        /// <summary>
        /// 属性说明： 当前声音输入控件是否是关闭状态。
        /// </summary>
        public bool IsDialogClose
        {
            get { return isDialogClose; }
        }

        /// <summary>
        /// 函数说明： 设置当前声音控件状态为：打开状态。
        /// </summary>
        public void ShowDialogOpen()
        {
            this.isDialogClose = false;
        }

        /// <summary>
        /// 函数说明： 设置当前声音控件状态为：关闭状态。
        /// </summary>
        public void ShowDialogClose()
        {
            this.isDialogClose = true;
        }

        /// <summary>
        /// 属性说明： AnswerInputProxy 对象。
        /// </summary>
        public AnswerCtl.AnswerInput InputFrom
        {
            get { return input; }
            // The replacement is seen by every caller of Instance, because they all share this one
            // object.
            set { this.input = value; }
        }
    }
}
