using LORVETRO.Domain;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace LORVETRO.UI.View
{
    /// <summary>
    /// 医生详情：头像、姓名、职称、科室、擅长与简介，需要时显示咨询的疾病。
    /// 点咨询先回调 ConsultButtonClickCallBack，再以 true 关闭；点返回以 false 关闭。
    /// </summary>
    public partial class DocDetailWindow : Window
    {
        public Action ConsultButtonClickCallBack;

        public DocDetailWindow(DoctorInfo doctor, bool showDisease, string diseasesName)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            DataContext = doctor;
            if (showDisease)
            {
                disease.Text = "咨询疾病：" + diseasesName;
                disease.Visibility = Visibility.Visible;
            }
            // The avatar comes through the image cache off the UI thread; the frozen image is
            // written to avatarImage, whose change notification refreshes the bound Image.
            Task.Factory.StartNew(() =>
            {
                doctor.avatarImage = ImageCache.Instance.GetOrDownloadImage(doctor.avatar, true);
            });
        }

        private void ConsultButton_Click(object sender, RoutedEventArgs e)
        {
            if (ConsultButtonClickCallBack != null)
            {
                ConsultButtonClickCallBack();
            }
            DialogResult = true;
        }

        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
