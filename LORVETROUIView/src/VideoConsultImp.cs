/*
 * Implements IConsult on top of ConsultSdk for one video consultation. It covers SDK init and
 * uninit, UDP connect and close, starting and stopping the intercom, sending custom messages and
 * clearing resources. It shares two cached native window handles and a host FrameworkElement
 * between calls. StartVideo caches the handles and SetVideoParentControl resets them, so
 * StartVideo must be given handles again after each rebinding. Visibility changes are marshalled
 * synchronously onto the UI dispatcher. Each method catches and logs exceptions, and the bool
 * methods report them as false.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using GalaSoft.MvvmLight.Threading;
using LORVETRO.Common.Log;

namespace LORVETRO.UI.View
{
    /// <summary>
    /// 类说明： 视频问诊。
    /// </summary>
    public class VideoConsultImp : IConsult
    {
        /// <summary>
        /// A new IntPtr equals IntPtr.Zero, so StartVideo refuses to start until both handles have
        /// been supplied.
        /// </summary>
        IntPtr _localHandle = new IntPtr();
        IntPtr _remoteHandle = new IntPtr();
        /// <summary>
        /// Shown by StartVideo and collapsed by StopVideo and ClearResource. ClearResource sets it
        /// to null, so the UI steps only log until SetVideoParentControl supplies a new element.
        /// </summary>
        protected FrameworkElement _videoArea;

        /// <summary>
        /// 函数说明： 视频问诊初始化函数。
        /// </summary>
        public bool Init()
        {
            bool result;
            try
            {
                FTLog.Instance.WriteLog("VideoConsultImp Init");
                // The native return code is not examined. The result is false only when the call
                // throws, for example with DllNotFoundException or EntryPointNotFoundException
                // from the import.
                ConsultSdk.ConsultSdkInit();
                result = true;
            }
            catch (Exception exc)
            {
                FTLog.Instance.WriteLog("VideoConsultImp Init ", exc);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// 函数说明： 视频问诊反初始化函数。
        /// </summary>
        public void Unit()
        {
            try
            {
                FTLog.Instance.WriteLog("VideoConsultImp Unit");
                ConsultSdk.ConsultSdkUnit();
            }
            catch (Exception exc)
            {
                FTLog.Instance.WriteLog("VideoConsultImp Unit ", exc);
            }
        }

        /// <summary>
        /// 函数说明： 视频问诊建立UDP连接函数。
        /// </summary>
        public bool CreateUdpConnection(Dictionary<string, object> paramters)
        {
            bool result;
            try
            {
                FTLog.Instance.WriteLog("VideoConsultImp CreateUdpConnection");
                // As in Init, success means only that the native call did not throw.
                ConsultSdk.CustomCreateUdpConnection();
                result = true;
            }
            catch (Exception exc)
            {
                FTLog.Instance.WriteLog("VideoConsultImp CreateUdpConnection ", exc);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// 函数说明： 视频问诊关闭UDP连接函数。
        /// </summary>
        public void CloseUdpConnection()
        {
            try
            {
                FTLog.Instance.WriteLog("VideoConsultImp CloseUdpConnection");
                ConsultSdk.CustomCloseUdpConnection();
            }
            catch (Exception exc)
            {
                FTLog.Instance.WriteLog("VideoConsultImp CloseUdpConnection", exc);
            }
        }

        /// <summary>
        /// 函数说明： 视频问诊开启视频函数。
        /// </summary>
        public bool StartVideo(Dictionary<string, object> paramters)
        {
            try
            {
                FTLog.Instance.WriteLog("VideoConsultImp StartVideo");
                // Null parameters keep the previously cached handles. A non-null dictionary must
                // contain "local" and "remote" IntPtr values. A missing key or a wrong type
                // throws, the catch logs it, and the method returns false.
                if (paramters != null)
                {
                    IntPtr local = (IntPtr)paramters["local"];
                    IntPtr remote = (IntPtr)paramters["remote"];
                    // The cache is replaced only as a pair. If either new handle is zero, the old
                    // pair stays.
                    if (local != IntPtr.Zero && remote != IntPtr.Zero)
                    {
                        this._localHandle = local;
                        this._remoteHandle = remote;
                    }
                }
                // Example: a first call with two valid handles caches them, and a later call with
                // null parameters restarts on the same windows.
                if (_localHandle != IntPtr.Zero && _remoteHandle != IntPtr.Zero)
                {
                    // Fixed settings: 640x480, frame_rate 15, video_bitrate 131072, no crop,
                    // sample_rate 16000, 1 channel, audio_bitrate 32768. The camera index and
                    // stretch flags keep their defaults.
                    int ret = ConsultSdk.CustomStartVideoIntercom(_localHandle, _remoteHandle, 640, 480, 15, 131072, 0, 0, 16000, 1, 32768);
                    FTLog.Instance.WriteLog(string.Format("VideoConsultImp ConsultSdk.CustomStartVideoIntercom result={0}", ret));
                    // On a negative code the video area is left as it is.
                    if (ret < 0)
                    {
                        FTLog.Instance.WriteLog(string.Format("VideoConsultImp StartVideo result == {0}", ret));
                        return false;
                    }
                    // Invoke blocks until the UI thread has run the delegate, because WPF elements
                    // may only be changed on their own dispatcher thread.
                    DispatcherHelper.UIDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => 
                    {
                        if (_videoArea != null)
                        {
                            _videoArea.Visibility = Visibility.Visible;
                            return;
                        }
                        FTLog.Instance.WriteLog("VideoConsultImp StartVideo _videoArea == null");
                        return;
                    }));
                    // Returns true even when no video area is bound, in which case the lambda only
                    // logs.
                    return true;
                }
                // Reached when no non-zero handle pair is cached.
                FTLog.Instance.WriteLog(string.Format("VideoConsultImp StartVideo 窗口句柄 local={0} remote={1}", _localHandle, _remoteHandle));
            }
            catch (Exception exc)
            {
                FTLog.Instance.WriteLog("VideoConsultImp StartVideo", exc);
            }
            return false;
        }

        /// <summary>
        /// 函数说明： 视频问诊场景停止视频函数。
        /// </summary>
        public void StopVideo()
        {
            try
            {
                FTLog.Instance.WriteLog("VideoConsultImp StopVideo");
                // The native result is ignored, and the area is collapsed either way.
                ConsultSdk.CustomStopVideoIntercom();
                DispatcherHelper.UIDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => 
                {
                    if (_videoArea != null)
                    {
                        _videoArea.Visibility = Visibility.Collapsed;
                        return;
                    }
                    FTLog.Instance.WriteLog("VideoConsultImp StopVideo _videoArea == null");
                    return;
                }));
            }
            catch (Exception exc)
            {
                FTLog.Instance.WriteLog("VideoConsultImp StopVideo", exc);
            }
        }

        /// <summary>
        /// 函数说明： 视频问诊场景自定义消息函数。
        /// </summary>
        public bool CustomSendCustomMsg(Dictionary<string, object> paramters)
        {
            bool result;
            try
            {
                FTLog.Instance.WriteLog("VideoConsultImp CustomSendCustomMsg");
                // With null parameters a null message is passed to the SDK. A missing "CustomMsg"
                // key throws, and the method returns false.
                string customMsg = null;
                if (paramters != null)
                {
                    customMsg = (string)paramters["CustomMsg"];
                }
                int ret = ConsultSdk.CustomSendCustomMsg(customMsg);
                FTLog.Instance.WriteLog(string.Format("VideoConsultImp PharmacistPushDrug result={0}", ret));
                // A negative code gives false. Zero or any positive code gives true.
                if (ret < 0)
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
            catch (Exception exc)
            {
                FTLog.Instance.WriteLog("VideoConsultImp PharmacistPushDrug", exc);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// 函数说明： 视频问诊场景清除资源函数。
        /// </summary>
        public void ClearResource()
        {
            try
            {
                // Stops the intercom before closing the UDP connection, and only then hides and
                // releases the area. If a call throws, the later steps are skipped.
                ConsultSdk.CustomStopVideoIntercom();
                FTLog.Instance.WriteLog("ConsultSdk.CustomStopVideoIntercom");
                ConsultSdk.CustomCloseUdpConnection();
                FTLog.Instance.WriteLog("ConsultSdk.CustomCloseUdpConnection");
                DispatcherHelper.UIDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => 
                {
                    if (_videoArea != null)
                    {
                        _videoArea.Visibility = Visibility.Collapsed;
                        // Drops the binding. The cached window handles are kept, so a later
                        // StartVideo with null parameters can reuse them.
                        _videoArea = null;
                        return;
                    }
                    FTLog.Instance.WriteLog("VideoConsultImp ClearResource ");
                    return;
                }));
            }
            catch (Exception exc)
            {
                FTLog.Instance.WriteLog("VideoConsultImp ClearResource", exc);
            }
        }

        /// <summary>
        /// 函数说明： 视频问诊场景设置视频控件函数。
        /// </summary>
        public void SetVideoParentControl(FrameworkElement element)
        {
            // A null element keeps the current area, which lets a caller reset the handles without
            // unbinding.
            if (element != null)
            {
                this._videoArea = element;
            }
            // The handles are cleared on every call, so the next StartVideo must pass a fresh
            // "local"/"remote" pair or it returns false.
            this._localHandle = default(IntPtr);
            this._remoteHandle = default(IntPtr);
        }
    }
}
