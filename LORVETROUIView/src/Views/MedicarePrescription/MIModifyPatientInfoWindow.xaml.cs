/*
 * Edits the patient record held by UserInfoDmn. The constructor loads the name, card type, sex,
 * phone and an approximate birth date from the singleton. The check controls report their CardType
 * through Card_Checked and Sex_Checked, which keep the cardType and sex fields and the controls'
 * Type in step. Save validates and then writes straight into the singleton, so cancelling leaves
 * the record as it was.
 */
using LORVETRO.Common.Utility;
using LORVETRO.Domain.User;
using LORVETRO.UI.View.Views.Home;
using System;
using System.Windows;

namespace LORVETRO.UI.View.Views.MedicarePrescription
{
    /// <summary>
    /// 显示实名校验的错误，修改患者资料（姓名、证件、性别、出生日期、手机号）并写回 UserInfoDmn。
    /// 保存返回 true，取消返回 false。
    /// </summary>
    public partial class MIModifyPatientInfoWindow : Window
    {
        /// <summary>
        /// 0 selects the IDCardNo, 1 the SSCardNo and 2 the ElectronicCardNo, both here and on
        /// save.
        /// </summary>
        private int cardType;
        private int sex;

        public string IdentityError
        {
            set { identityError.Text = value; }
        }

        public MIModifyPatientInfoWindow()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            UserInfoDmn user = UserInfoDmn.Instance;
            custName.Text = user.custName;
            SetCardType(user.cardType);
            SetSex(user.Sex);
            // Only an age is stored, so the calendar opens on today's day and month, Age years
            // back.
            birthday.DisplayDate = DateTime.Today.AddYears(-user.Age);
            phone.Text = user.MobilePhoneNo;
        }

        /// <summary>
        /// Checks the chosen card and shows the number stored for that card type.
        /// </summary>
        private void SetCardType(int type)
        {
            cardType = type;
            idCard.Type = type;
            ssCard.Type = type;
            eCard.Type = type;
            UserInfoDmn user = UserInfoDmn.Instance;
            cardNo.Text = type == 1 ? user.SSCardNo : (type == 2 ? user.ElectronicCardNo : user.IDCardNo);
        }

        private void SetSex(int value)
        {
            sex = value;
            male.Type = value;
            female.Type = value;
        }

        private void Card_Checked(object sender, RoutedEventArgs e)
        {
            // CardType goes through ToString and int.Parse, so it must print as an integer or this
            // throws.
            SetCardType(int.Parse(((CardCheckControl)sender).CardType.ToString()));
        }

        private void Sex_Checked(object sender, RoutedEventArgs e)
        {
            SetSex(int.Parse(((CardCheckControl)sender).CardType.ToString()));
        }

        /// <summary>
        /// An ID card number must be well formed, and then gives age and sex itself; for the other
        /// cards they come from the birth date and the sex choice.
        /// </summary>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // Only ID card numbers get a format check; the other card numbers are saved exactly as
            // typed.
            if (cardType == 0 && !IDCardNoHelper.IsCorrectFormat(cardNo.Text))
            {
                PromptWindow4.Modalinstance3.SetPromptText("身份证号格式不正确，请重新输入！", true, "确定", this);
                return;
            }
            UserInfoDmn user = UserInfoDmn.Instance;
            user.custName = custName.Text;
            user.cardType = cardType;
            user.MobilePhoneNo = phone.Text;
            if (cardType == 0)
            {
                user.IDCardNo = cardNo.Text;
                // For an ID card, age and sex come from the number, so the birthday picker and the
                // sex choice are ignored.
                user.Age = IDCardNoHelper.GetAge(cardNo.Text, DateTime.Now);
                user.Sex = IDCardNoHelper.GetSex(cardNo.Text);
            }
            else
            {
                if (cardType == 1)
                {
                    user.SSCardNo = cardNo.Text;
                }
                else
                {
                    user.ElectronicCardNo = cardNo.Text;
                }
                // This is the year gap, less one when this year's anniversary has not come yet.
                // For example, with a displayed date in June, today in March and a year gap of 30,
                // the age is 29.
                int age = DateTime.Today.Year - birthday.DisplayDate.Year;
                user.Age = DateTime.Today < birthday.DisplayDate.AddYears(age) ? age - 1 : age;
                user.Sex = sex;
            }
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
