/*
 * Runs the medical insurance scan dialog. On load and on every re-get request, it passes a request
 * with the fixed type to UserNotes3.ShowQrcode, which resolves the code off the UI thread and
 * shows it. When a push arrives, the callback parses the JSON, stores the openId and patient data
 * through UserInfoDmn and QrCodeDmn, marks the user as scanned and closes with true.
 */
using LORVETRO.Common.Log;
using LORVETRO.Common.Utility;
using LORVETRO.Domain;
using LORVETRO.Domain.Doctor;
using LORVETRO.Domain.User;
using LORVETRO.Trade.WeChatSer.Entries.RequestEntry;
using LORVETRO.Trade.WeChatSer.Entries.ResponeEntry;
using LORVETRO.UI.View.Views.Home.Control;
using System;
using System.Windows;

namespace LORVETRO.UI.View.Views.Home
{
    /// <summary>
    /// 医保扫码问诊：显示所选医生与医保问诊二维码；扫码推送到达后患者资料写入领域数据并返回 true，返回键为 false。
    /// </summary>
    public partial class MedicalInsuranceScanQrcode : Window
    {
        /// <summary>
        /// Used both as the request type and as the cache key given to ShowQrcode, so reopening the
        /// dialog looks up the same cache entry.
        /// </summary>
        const string type = "10";

        public MedicalInsuranceScanQrcode(string doctorAccount, string tipText)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            DoctorInfo doctor = null;
            // If the account is not found, doctorName keeps whatever text the XAML gives it.
            if (DoctorDmn.Instance.GetDoctorInfoByAccount(doctorAccount, ref doctor))
            {
                doctorName.Text = doctor.cnName + " " + doctor.title;
            }
            tip.Text = tipText;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            UserNotes3.ShowQrcode(qrCode, new GetMedicalInsuranceConsultParam { type = type }, type);
        }

        private void QrCode_ReGet(object sender, RoutedEventArgs e)
        {
            UserNotes3.ShowQrcode(qrCode, new GetMedicalInsuranceConsultParam { type = type }, type);
        }

        private void QrCode_ScanQrcodeCallBack(object sender, RoutedEventArgs e)
        {
            try
            {
                var data = JsonDeal.JsonToObject<WeChatCallBackData<WeChatCallBackBusinessDataBase<object>>>(((QrcodeCallBackRoutedEventArgs)e).data);
                // Without an openId there is no usable WeChat user, so the dialog stays open and
                // waits for another scan.
                if (data == null || string.IsNullOrEmpty(data.openId))
                {
                    FTLog.Instance.WriteLog("医保扫码返回数据，获取微信用户信息失败");
                    return;
                }
                UserInfoDmn.Instance.openId = data.openId;
                QrCodeDmn.Instance.ParseScanQrcodeBackData(data, data.data);
                // This is reached only after parsing succeeded. An exception while parsing is
                // logged and leaves the dialog open, with IsScaned unchanged.
                UserInfoDmn.Instance.IsScaned = true;
                DialogResult = true;
            }
            catch (Exception ex)
            {
                FTLog.Instance.WriteLog("医保扫码返回数据，", ex);
            }
        }

        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Hiding the control closes the push channel.
            qrCode.IsShow = false;
        }
    }
}
