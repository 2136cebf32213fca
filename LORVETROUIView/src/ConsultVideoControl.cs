/*
 * Base control for the video consult views. It holds no video state of its own and fetches the
 * active consult implementation from ConsultManager's singleton on every access. Subclasses
 * override Start, ShowLocalVideo, SetLocalSize and ConsultSdkCallback; only Stop has behaviour in
 * the base class.
 */
using System.Windows;
using System.Windows.Controls;
using LORVETRO.Domain.Business;

namespace LORVETRO.UI.View
{
    /// <summary>
    /// 视频问诊控件的基类：远端画面加右上角 4:3 的本地小窗，由 ConsultManager 的视频问诊实现驱动。
    /// </summary>
    public class ConsultVideoControl : UserControl
    {
        public IConsult ConsultController
        {
            get { return ConsultManager.Instance.ConsultController; }
        }

        /// <summary>
        /// 本地小窗为 4 x 3 乘以该值。
        /// </summary>
        public double LocalToRemoteRation { get; set; } = 40;

        public Visibility LocalVideoVisibility { get; set; } = Visibility.Visible;

        public virtual void Start()
        {
        }

        /// <summary>
        /// 停止视频并关闭连接。
        /// </summary>
        public virtual void Stop()
        {
            // The null-conditional call tolerates having no controller set.
            ConsultController?.ClearResource();
        }

        public virtual void ShowLocalVideo(Visibility visibility)
        {
        }

        protected virtual void SetLocalSize()
        {
        }

        public virtual void ConsultSdkCallback(ConsultSDKCallbackData callbackData)
        {
        }
    }
}
