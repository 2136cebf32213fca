/*
 * Declares the cdecl entry points of the native consult_client_sdk.dll for login, UDP connections,
 * audio/video intercom, photo preview and capture, SMS login, port scanning and custom messages.
 * It also declares the callback delegate types that the native side invokes. Two managed wrappers
 * add behaviour. CustomLogin logs every argument before calling the privately imported native
 * login and logs the result afterwards. CustomPhotoStartProxy retries the photo preview at
 * decreasing fixed resolutions until a start returns a non-negative code. The wrappers treat a
 * negative return as failure and pass any other value through.
 */
using System;
using System.Runtime.InteropServices;
using LORVETRO.Common.Log;

namespace LORVETRO.UI.View
{
    /// <summary>
    /// 类说明： 视频问诊扩展类。
    /// </summary>
    public class ConsultSdk
    {
        /// <summary>
        /// 函数说明： 医生端初始化函数。
        /// </summary>
        [DllImport("consult_client_sdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ConsultSdkInit();

        /// <summary>
        /// 函数说明： 医生端反初始化函数。
        /// </summary>
        [DllImport("consult_client_sdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ConsultSdkUnit();

        /// <summary>
        /// 函数说明： 医生端设置日志回调函数。
        /// </summary>
        [DllImport("consult_client_sdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ConsultSetLogMsgCallback(ConsultSdk.ConsultLogCallback callback, IntPtr user_data);

        /// <summary>
        /// 函数说明： 医生端定制登录。
        /// </summary>
        [DllImport("consult_client_sdk.dll", EntryPoint = "CustomLogin", CallingConvention = CallingConvention.Cdecl)]
        private static extern int NativeCustomLogin(string server_ip, int server_port, string name, string mac, string drugstore_id, int need_strategy, string need_druggist_id, int hospital_id, int prescription_checking, int busi_id, string json_str, string device_type, ConsultSdk.ClientEventCallback callback, IntPtr user_data, bool open_heart);

        /// <summary>
        /// 函数说明： 医生端注销登录。
        /// </summary>
        [DllImport("consult_client_sdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CustomLogout();

        /// <summary>
        /// 函数说明： 医生端结束任务。
        /// </summary>
        [DllImport("consult_client_sdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CustomEndTask();

        /// <summary>
        /// 函数说明： 医生端建立udp连接。
        /// </summary>
        [DllImport("consult_client_sdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CustomCreateUdpConnection();

        /// <summary>
        /// 函数说明： 医生端关闭UDP连接
        /// </summary>
        [DllImport("consult_client_sdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CustomCloseUdpConnection();

        /// <summary>
        /// 函数说明： 医生端开启音视频通话。
        /// </summary>
        [DllImport("consult_client_sdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CustomStartVideoIntercom(IntPtr local_hwnd, IntPtr remote_hwnd, int width, int height, int frame_rate, int video_bitrate, int crop_width, int crop_height, int sample_rate, int channels, int audio_bitrate, int camera_index = -1, bool encode_strech = true, bool decode_strech = true);

        /// <summary>
        /// 函数说明： 医生端停止音视频通话。
        /// </summary>
        [DllImport("consult_client_sdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CustomStopVideoIntercom();

        /// <summary>
        /// 函数说明： 医生端开启拍照。
        /// </summary>
        [DllImport("consult_client_sdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CustomPhotoStart(IntPtr hwnd, int width, int height, int frame_rate);

        /// <summary>
        /// 函数说明： 医生端停止拍照。
        /// </summary>
        [DllImport("consult_client_sdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CustomPhotoStop();

        /// <summary>
        /// 函数说明： 医生端拍照。
        /// </summary>
        [DllImport("consult_client_sdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CustomPhoto(string pic_path);

        /// <summary>
        /// 函数说明： 医生端推送。
        /// </summary>
        [DllImport("consult_client_sdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CustomSendFileParam(string param);

        /// <summary>
        /// 函数说明： 医生端拍照。
        /// </summary>
        [DllImport("consult_client_sdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CustomPhotoStartMinPixel(IntPtr view_hwnd, int width, int height, int frame_rate);

        /// <summary>
        /// 函数说明： 医生端创建拍照对象。
        /// </summary>
        [DllImport("consult_client_sdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CustomInitPhoto(ConsultSdk.ClientEventCallback callback, IntPtr user);

        /// <summary>
        /// 函数说明： 医生端短信登录。
        /// </summary>
        [DllImport("consult_client_sdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SMSLogin(string server_ip, int server_port, string auth_data, int auth_data_len, ConsultSdk.SMSClientEventCallback callback, IntPtr user);

        /// <summary>
        /// 函数说明： 医生端短信注销。
        /// </summary>
        [DllImport("consult_client_sdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SMSLogout();

        /// <summary>
        /// 函数说明： 医生端扫描Tcp端口。
        /// </summary>
        [DllImport("consult_client_sdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ScanTcpPort(string net_address, ConsultSdk.ScanPortCallback callback, IntPtr user);

        /// <summary>
        /// 函数说明： 医生端扫描UdP端口。
        /// </summary>
        [DllImport("consult_client_sdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ScanUdpProxyPort(string net_address, ConsultSdk.ScanPortCallback callback, IntPtr user);

        /// <summary>
        /// 函数说明： 医生端发送自定义消息。
        /// </summary>
        [DllImport("consult_client_sdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CustomSendCustomMsg(string customMsg);

        // 代码块说明： 客户端事件回调函数。
        public delegate void ClientEventCallback(int event_type, int int_val, string string_val, string json_val, IntPtr user_data);
        /// <summary>
        /// Signature for ConsultSetLogMsgCallback. As with every delegate handed to native code,
        /// the caller must keep the delegate instance referenced while the DLL may still call it,
        /// or the garbage collector can reclaim it.
        /// </summary>
        public delegate void ConsultLogCallback(int level, string log_msg, IntPtr user_data);
        /// <summary>
        /// Signature used by both ScanTcpPort and ScanUdpProxyPort.
        /// </summary>
        public delegate void ScanPortCallback(int state, string address, int net, IntPtr user);
        /// <summary>
        /// Signature used by SMSLogin. ClientEventCallback above serves CustomLogin and
        /// CustomInitPhoto.
        /// </summary>
        public delegate void SMSClientEventCallback(int event_type, string data, int data_len, IntPtr user);


        /// <summary>
        /// 函数说明： 医生端定制登录。
        /// </summary>
        public static int CustomLogin(string server_ip, int server_port, string name, string mac, string drugstore_id, int need_strategy, string need_druggist_id, int hospital_id, int prescription_checking, int busi_id, string json_str, string device_type, ConsultSdk.ClientEventCallback callback, IntPtr user_data, bool open_heart)
        {
            // Logged before the native call, so the request appears in the log even if the call
            // throws or never returns.
            FTLog.Instance.WriteLog("ConsultSdk CustomLogin parameters={" +
                    string.Format("=(server_ip={0},server_port={1},name={2},mac={3},drugstore_id={4},need_strategy={5},",
                    server_ip, server_port, name, mac, drugstore_id, need_strategy) +
                    string.Format("need_druggist_id={0}, hospital_id={1}, prescription_checking={2}, busi_id={3}, json_str={4}, device_type={5}, user_data={6}, open_heart={7}",
                    need_druggist_id, hospital_id, prescription_checking, busi_id, json_str, device_type, user_data, open_heart) + "}");
            // The import uses EntryPoint "CustomLogin" under the private name NativeCustomLogin,
            // so this public wrapper can keep the native name. Arguments are forwarded unchanged.
            int ret = ConsultSdk.NativeCustomLogin(server_ip, server_port, name, mac, drugstore_id, need_strategy, need_druggist_id, hospital_id, prescription_checking, busi_id, json_str, device_type, callback, user_data, open_heart);
            // The native code is logged and returned without interpretation.
            FTLog.Instance.WriteLog(string.Format("ConsultSdk CustomLogin result={0}", ret));
            return ret;
        }

        /// <summary>
        /// 函数说明： 医生端开启拍照代理。
        /// </summary>
        public static int CustomPhotoStartProxy(IntPtr hwnd, int width, int height, int frame_rate)
        {
            // First attempt at the caller's size. Every retry below reuses the same frame_rate.
            int ret = ConsultSdk.CustomPhotoStart(hwnd, width, height, frame_rate);
            // Only a negative code triggers the fallbacks. Zero or positive is returned as-is.
            if (ret < 0)
            {
                ConsultSdk.CustomPhotoStop();
                // Fixed 1280x720 fallback. If the caller already asked for 1280x720, that size is
                // simply tried a second time.
                ret = ConsultSdk.CustomPhotoStart(hwnd, 1280, 720, frame_rate);
                if (ret < 0)
                {
                    ConsultSdk.CustomPhotoStop();
                    // This test always holds because the outer branch already checked ret < 0, so
                    // the 720x480 and 640x480 attempts run whenever 1280x720 fails.
                    if (ret < 0)
                    {
                        ConsultSdk.CustomPhotoStop();
                        // Example: a 1920x1080 request fails, then 1280x720 fails, then 720x480
                        // returns 0. The method returns 0, and the caller cannot tell from the
                        // return value which resolution took effect.
                        ret = ConsultSdk.CustomPhotoStart(hwnd, 720, 480, frame_rate);
                        if (ret < 0)
                        {
                            ConsultSdk.CustomPhotoStop();
                            // Last attempt. Its code is returned even when negative, and no stop
                            // follows a final failure.
                            ret = ConsultSdk.CustomPhotoStart(hwnd, 640, 480, frame_rate);
                        }
                    }
                }
            }
            return ret;
        }
    }
}
