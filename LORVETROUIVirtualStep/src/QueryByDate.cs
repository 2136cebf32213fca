/*
 * Lets the user pick a start and end date for a record query. The dates are seeded from the flow
 * resources "StartDate" and "EndDate" and written back as strings only when CheckDate accepts
 * them. The callback may fire any number of times while the modal picker is open. After it closes
 * the step always moves on, whatever was chosen. CheckDate is virtual so QueryByDate2 can change
 * the rule on how long a range may be.
 */
using LORVETRO.UI.StepNode;
using LORVETRO.UI.View;
using LORVETRO.UI.View.Views.Home;
using System;
using System.Windows;

namespace LORVETRO.UI.VirtualStep
{
    public class QueryByDate : StepNodeBase
    {
        DatePickerWindow dtw;

        /// <summary>
        /// Falls back to the current time when the resource is missing or empty. If the text is
        /// there but cannot be parsed, TryParse sets the out value to DateTime.MinValue, and that
        /// is what is returned.
        /// </summary>
        public DateTime StartDate
        {
            get
            { 
                DateTime dateTime = DateTime.Now;
                try
                {
                   var dateText = GetFlowResource("StartDate") as string;
                    if (!string.IsNullOrEmpty(dateText))
                    {
                        DateTime.TryParse(dateText,out dateTime);
                    }

                }
                catch (Exception ex)
                {
                }
                return dateTime;
            }
        }
        /// <summary>
        /// Only a null resource keeps the current time. Empty or unparsable text makes TryParse
        /// return DateTime.MinValue.
        /// </summary>
        public DateTime EndDate
        {
            get
            {
                DateTime dateTime = DateTime.Now;
                try
                {
                    var dateText = GetFlowResource("EndDate") as string;
                    if (dateText != null)
                    {
                        DateTime.TryParse(dateText, out dateTime);
                    }

                }
                catch (Exception ex)
                {
                }
                return dateTime;
            }
        }

        public override void InitResource()
        {
            base.InitResource();

            dtw = new DatePickerWindow();

            dtw.SetStartDate(StartDate);
            dtw.SetEndDate(EndDate);


            // Must be subscribed before ShowDialog, which blocks until the picker closes.
            // DateTime.Parse throws on text it cannot read, and nothing here catches that.
            dtw.SelectDateCallback += (startDate,endDate) =>
            {
                DateTime startdt = DateTime.Parse(startDate);
                DateTime enddt = DateTime.Parse(endDate);
                if (CheckDate(startdt,enddt))
                { 
                    SetFlowResource("StartDate", startDate);
                    SetFlowResource("EndDate", endDate);
                }
            };

            dtw.ShowDialog();
            // Runs after the picker closes. The flow advances even if no range passed CheckDate,
            // and then the earlier resource values remain.
            OnNextRequest();
        }

        protected const int iDayCount = 30; 
        /// <summary>
        /// Rejects, with a prompt, a span longer than iDayCount days, an end before the start, or
        /// an end later than now, checked in that order. TotalDays is fractional, so an exact
        /// 30-day span passes but 30 days plus one hour fails.
        /// </summary>
        public virtual bool CheckDate(DateTime startDate,DateTime endDate)
        { 
            DateTime now = DateTime.Now;  
 
            if ((endDate - startDate).TotalDays> iDayCount)
            {
                PromptWindow4.Instance.SetPromptText(string.Format("只能查询{0}天的处方记录", iDayCount), false);
                return false;
            }
            if ((endDate - startDate).TotalSeconds < 0)
            {
                PromptWindow4.Instance.SetPromptText("结束时间不能早于开始时间", false);
                return false;
            } 
            if ((now - endDate).TotalSeconds < 0)
            {
                PromptWindow4.Instance.SetPromptText("结束时间不能晚于当前时间", false);
                return false;
            }
            return true;
        }

        public override void ClearResource()
        {
            dtw?.Close(); 
        }
    }
}
