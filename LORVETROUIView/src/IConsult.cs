/*
 * Contract that the video consult views call through ConsultVideoControl.ConsultController.
 * StartVideo and CreateUdpConnection take loose name-to-value parameter maps and report success as
 * a bool.
 */
using System.Collections.Generic;
using System.Windows;

namespace LORVETRO.UI.View
{
    /// <summary>
    /// 视频问诊实现（ConsultManager.ConsultController）。
    /// </summary>
    public interface IConsult
    {
        bool Init();

        void Unit();

        void SetVideoParentControl(FrameworkElement element);

        bool StartVideo(Dictionary<string, object> paramters);

        bool CreateUdpConnection(Dictionary<string, object> paramters);

        void ClearResource();
    }
}
