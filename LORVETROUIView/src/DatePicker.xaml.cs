/*
 * Date picker user control that binds to itself and keeps the chosen date in DisplayDate,
 * announcing each change through PropertyChanged so the XAML bindings refresh. Six button handlers
 * step the date by one year, month or day in either direction, with no bounds. Value is the string
 * view of the same date in yyyy-MM-dd form: reading formats DisplayDate, and writing parses into
 * it.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;

namespace LORVETRO.UI.View
{
    /// <summary>
    /// DatePicker.xaml 的交互逻辑
    /// </summary>
    public partial class DatePicker : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Starts at the moment the control is created, so a fresh picker shows today.
        /// </summary>
        private DateTime _displayDate = DateTime.Now;

        public DateTime DisplayDate
        {
            get { return _displayDate; }
            set
            {
                _displayDate = value;
                if (PropertyChanged != null)
                {
                    // Raised on every set, even when the date is unchanged, so bound elements
                    // always re-read.
                    PropertyChanged(this, new PropertyChangedEventArgs("DisplayDate"));
                }
            }
        }

        private string _value = DateTime.Now.ToString("yyyy-MM-dd");

        /// <summary>
        /// 返回当前控件绑定的值
        /// </summary>
        public string Value
        {
            get
            {
                // The getter rebuilds the string from DisplayDate on each read, so _value only
                // mirrors the last read or write and never feeds the result.
                _value = this.DisplayDate.ToString("yyyy-MM-dd");
                return _value;
            }
            set
            {
                _value = value;
                // DateTime.Parse uses the current culture and throws on a null or unparsable
                // string, leaving DisplayDate unchanged.
                this.DisplayDate = DateTime.Parse(_value);
            }
        }

        public int LimitDays = 30;



        

        public DatePicker()
        {
            InitializeComponent();

            // Setting the DataContext to itself lets the XAML bind straight to DisplayDate and the
            // other properties of this control.
            this.DataContext = this;
        }

       
        /// <summary>
        /// 减年
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PART_Button_YearDown_Click(object sender, RoutedEventArgs e)
        {
            // AddYears keeps the day where it can; 29 February 2024 becomes 28 February 2023.
            this.DisplayDate = this.DisplayDate.AddYears(-1);
            
        }

        /// <summary>
        /// 加年
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PART_Button_YearUp_Click(object sender, RoutedEventArgs e)
        {
            this.DisplayDate = this.DisplayDate.AddYears(1);
        }

        /// <summary>
        /// 减月
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PART_Button_MonthDown_Click(object sender, RoutedEventArgs e)
        {
            // AddMonths clamps to the target month's length; 31 March steps back to 28 or 29
            // February.
            this.DisplayDate = this.DisplayDate.AddMonths(-1);
        }

        /// <summary>
        /// 加月
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PART_Button_MonthUp_Click(object sender, RoutedEventArgs e)
        {
            this.DisplayDate = this.DisplayDate.AddMonths(1);
          
        }
        
        /// <summary>
        /// 减日
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PART_Button_DayDown_Click(object sender, RoutedEventArgs e)
        {
            this.DisplayDate = this.DisplayDate.AddDays(-1);
        }

        /// <summary>
        /// 加日
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PART_Button_DayUp_Click(object sender, RoutedEventArgs e)
        {
            // AddDays rolls across month and year ends, so 31 December steps to 1 January of the
            // next year.
            this.DisplayDate = this.DisplayDate.AddDays(1);
            
        }

          
    }
}
