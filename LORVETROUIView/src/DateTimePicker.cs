/*
 * Templated date control holding a date as separate Year, Month and Day dependency properties,
 * stepped by six buttons the template supplies by name. Each handler keeps Day within the length
 * of the current month and stops the date from passing today. Year stepping down stops at 1970,
 * while month and day stepping down have no lower bound. The static constructor points the control
 * at its default style, and OnApplyTemplate wires each button found in that template.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace LORVETRO.UI.View
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    [TemplatePart(Name="PART_Button_YearUp", Type=typeof(Button)), TemplatePart(Name="PART_Button_YearDown", Type=typeof(Button)), TemplatePart(Name="PART_Button_MonthUp", Type=typeof(Button)), TemplatePart(Name="PART_Button_MonthDown", Type=typeof(Button)), TemplatePart(Name="PART_Button_DayUp", Type=typeof(Button)), TemplatePart(Name="PART_Button_DayDown", Type=typeof(Button))]
    public class DateTimePicker : Control, INotifyPropertyChanged
    {
        /// <summary>
        /// These defaults are read from DateTime.Now once, when the type is first initialized, so a
        /// process left running past midnight still defaults to the earlier date.
        /// </summary>
        public static readonly DependencyProperty YearProperty = DependencyProperty.Register("Year", typeof(int), typeof(DateTimePicker), new PropertyMetadata(DateTime.Now.Year));
        public static readonly DependencyProperty MonthProperty = DependencyProperty.Register("Month", typeof(int), typeof(DateTimePicker), new PropertyMetadata(DateTime.Now.Month));
        public static readonly DependencyProperty DayProperty = DependencyProperty.Register("Day", typeof(int), typeof(DateTimePicker), new PropertyMetadata(DateTime.Now.Day));
        public static readonly DependencyProperty LimitDaysProperty = DependencyProperty.Register("LimitDays", typeof(int), typeof(DateTimePicker), new PropertyMetadata(0));

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(string), typeof(DateTimePicker), new PropertyMetadata());

        public static readonly DependencyProperty DateTimeStringFormatProperty = DependencyProperty.Register("DateTimeStringFormat", typeof(string), typeof(DateTimePicker), new PropertyMetadata("yyyy-MM-dd"));

        /// <summary>
        /// Plain backing fields for two flags that report changes through PropertyChanged instead
        /// of the dependency-property system.
        /// </summary>
        private bool _yearUpButtonIsEnable = false;
        private bool _yearDownButtonIsEnable = false;

        public event PropertyChangedEventHandler PropertyChanged;

        private void YearDownButton_Click(object sender, RoutedEventArgs e)
        {         
            // Year stepping stops at 1970 on the way down. The day is clamped to the month's length,
            // e.g. 29 February becomes 28 in a year that is not a leap year.
            if (this.Year > 1970)
            {
                this.Year--;

                if (this.Day > DateTime.DaysInMonth(this.Year, this.Month))
                {
                    this.Day = DateTime.DaysInMonth(this.Year, this.Month);
                }
            }
        }

        private void YearUpButton_Click(object sender, RoutedEventArgs e)
        {         
            // Year stepping stops at the current year. When that year is reached, a later month is
            // pulled back to the current month, and then a later day to today. Otherwise the day is
            // clamped to the month's length, e.g. 29 February becomes 28 in a year that is not a
            // leap year.
            if (this.Year < DateTime.Now.Year)
            {
                if (++this.Year == DateTime.Now.Year)
                {
                    // Worked case with today 2025-06-10: 2024-09-20 steps to 2025, month 9 is
                    // pulled to 6, then day 20 to 10, giving 2025-06-10.
                    if (this.Month >= DateTime.Now.Month)
                    {
                        this.Month = DateTime.Now.Month;

                        if (this.Day > DateTime.Now.Day)
                        {
                            this.Day = DateTime.Now.Day;
                        }
                    }
                }

                // This clamp runs after the current-year check as well, covering a past target
                // year such as 29 February to 28.
                if (this.Day > DateTime.DaysInMonth(this.Year, this.Month))
                {
                    this.Day = DateTime.DaysInMonth(this.Year, this.Month);
                }
            }
        }

        private void MonthDownButton_Click(object sender, RoutedEventArgs e)
        {
          

            // There is no lower year bound here; January wraps to December of the previous year.
            if (this.Month == 1)
            {
                this.Month = 12;
                this.Year--;

                if (this.Day > DateTime.DaysInMonth(this.Year, this.Month))
                {
                    this.Day = DateTime.DaysInMonth(this.Year, this.Month);
                }
                return;
            }

            // For example, 31 March steps to February, and the check below sets Day to 28, or 29
            // in a leap year.
            this.Month--;

            if (this.Day > DateTime.DaysInMonth(this.Year, this.Month))
            {
                this.Day = DateTime.DaysInMonth(this.Year, this.Month);
            }
        }

        private void MonthUpButton_Click(object sender, RoutedEventArgs e)
        {
         
            // In a past year the month steps freely. December wraps to January of the next year,
            // and January's 31 days need no clamp, except that in the current January a later day
            // is pulled back to today.
            if (this.Year < DateTime.Now.Year)          
            {
                if (this.Month == 12)
                {
                    this.Month = 1;
                    this.Year++;

                    if (this.Year == DateTime.Now.Year && this.Month == DateTime.Now.Month && this.Day > DateTime.Now.Day)
                    {
                        this.Day = DateTime.Now.Day;
                    }

                    return;
                }

                this.Month++;

                if (this.Day > DateTime.DaysInMonth(this.Year, this.Month))
                {
                    this.Day = DateTime.DaysInMonth(this.Year, this.Month);
                }
            }
            else if (this.Month < DateTime.Now.Month)
            {
                this.Month++;

                if (this.Month == DateTime.Now.Month)
                {
                    // With today 2025-06-10, 2025-05-31 steps to June, which is now, so day 31 is
                    // pulled back to 10.
                    if (this.Day > DateTime.Now.Day)
                    {
                        this.Day = DateTime.Now.Day;
                    }
                }
                else if (this.Day > DateTime.DaysInMonth(this.Year, this.Month))
                {
                    this.Day = DateTime.DaysInMonth(this.Year, this.Month);
                }
            }
        }

        /// <summary>
        /// At day 1 the date moves to the last day of the previous month; otherwise it drops by one
        /// day with no lower bound.
        /// </summary>
        private void DayDownButton_Click(object sender, RoutedEventArgs e)
        {
            
          
            if (this.Day == 1)
            {

                if (this.Month == 1)
                {
                    // Year is lowered before Month changes, so the DaysInMonth call below uses the
                    // year the new December belongs to.
                    this.Year--;
                }
               

                // The conditional wraps January back to 12; 2025-03-01 becomes 2025-02-28.
                this.Month = this.Month - 1 < 1 ? 12 : this.Month - 1;

                this.Day = DateTime.DaysInMonth(this.Year, this.Month);

       
            }
            else
            {
                this.Day--;
            }
        }

        private void DayUpButton_Click(object sender, RoutedEventArgs e)
        {
            // At the month's last day the date rolls to the first of the next month, but only
            // while year or month is still before today's.
            if (this.Day == DateTime.DaysInMonth(this.Year, this.Month))
            {
                if (this.Year < DateTime.Now.Year || this.Month < DateTime.Now.Month)
                {
                    // Day is set to 1 before Month changes, so observers of Month never see a day
                    // the new month lacks, such as 31 in a 30-day month.
                    this.Day =   1;

                    if (this.Month == 12)
                    {
                        this.Month = 1;
                        this.Year++;
                    }
                    else
                    {
                        this.Month++;
                    }


                }
            }
            else
            {
                // Below the month's end the day rises only if the date is still before today; with
                // today 2025-06-10, 2025-06-09 becomes 06-10, and 06-10 stays put.
                if (this.Year < DateTime.Now.Year || this.Month < DateTime.Now.Month || this.Day < DateTime.Now.Day)
                {
                    this.Day++;
                }
            }
        }

        static DateTimePicker()
        {
            // Overriding the default style key makes WPF look up the style keyed by this type,
            // which is where the PART_ buttons come from.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DateTimePicker), new FrameworkPropertyMetadata(typeof(DateTimePicker)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // A part that is missing or not a Button comes back null, and the checks below skip
            // it, leaving that step unavailable.
            var yearUpButton = base.GetTemplateChild("PART_Button_YearUp") as Button;
            var yearDownButton = base.GetTemplateChild("PART_Button_YearDown") as Button;
            var monthUpButton = base.GetTemplateChild("PART_Button_MonthUp") as Button;
            var monthDownButton = base.GetTemplateChild("PART_Button_MonthDown") as Button;
            var dayUpButton = base.GetTemplateChild("PART_Button_DayUp") as Button;
            var dayDownButton = base.GetTemplateChild("PART_Button_DayDown") as Button;
            
         

            // Handlers are attached each time a template is applied, since a new template brings
            // new button instances.
            if (yearUpButton != null)
            {
                yearUpButton.Click += new RoutedEventHandler(this.YearUpButton_Click);
            }
            if (yearDownButton != null)
            {
                yearDownButton.Click += new RoutedEventHandler(this.YearDownButton_Click);
            }
            if (monthUpButton != null)
            {
                monthUpButton.Click += new RoutedEventHandler(this.MonthUpButton_Click);
            }
            if (monthDownButton != null)
            {
                monthDownButton.Click += new RoutedEventHandler(this.MonthDownButton_Click);
            }
            if (dayUpButton != null)
            {
                dayUpButton.Click += new RoutedEventHandler(this.DayUpButton_Click);
            }
            if (dayDownButton != null)
            {
                dayDownButton.Click += new RoutedEventHandler(this.DayDownButton_Click);
            }

        }

        public int Year
        {
            get
            {
                // The stored value is an int, as registered, so the cast holds; the default comes
                // from the metadata above.
                return (int)base.GetValue(YearProperty);
            }
            set
            {
                base.SetValue(YearProperty, value);
            }
        }

        public int Month
        {
            get
            {
                return (int)base.GetValue(MonthProperty);
            }
            set
            {
                base.SetValue(MonthProperty, value);
            }
        }

        public int Day
        {
            get
            {
                return (int)base.GetValue(DayProperty);
            }
            set
            {
                base.SetValue(DayProperty, value);
            }
        }

        public int LimitDays
        {
            get
            {
                return (int)base.GetValue(LimitDaysProperty);
            }
            set
            {
                base.SetValue(LimitDaysProperty, value);
            }
        }

        /// <summary>
        /// 返回当前控件绑定的值
        /// </summary>
        public string Value
        {
            // Value is stored as given; the step handlers change only Year, Month and Day and
            // never write this string.
            get
            {
                return (string)base.GetValue(ValueProperty);
            }
            set
            {
                base.SetValue(ValueProperty, value);
            }
        }

        public string DateTimeStringFormat
        {
            // Defaults to "yyyy-MM-dd"; the handlers shown do not use this format.
            get { return (string)base.GetValue(DateTimeStringFormatProperty); }
            set { base.SetValue(DateTimeStringFormatProperty, value); }
        }

        /// <summary>
        /// Setting this raises PropertyChanged on every assignment, equal or not; the step handlers
        /// shown never set it.
        /// </summary>
        public bool YearUpButtonIsEnable
        {
            get
            {
                return this._yearUpButtonIsEnable;
            }
            set
            {
                this._yearUpButtonIsEnable = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("YearUpButtonIsEnable"));
                }
            }
        }

        public bool YearDownButtonIsEnable
        {
            get
            {
                return this._yearDownButtonIsEnable;
            }
            set
            {
                this._yearDownButtonIsEnable = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("YearDownButtonIsEnable"));
                }
            }
        }

     
    }
}
