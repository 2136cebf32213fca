/*
 * Changes the date rule according to the flow resource "DrugSelectType". A value of 1 keeps the
 * base 30-day span rule. Any other value limits how far back the start may lie from now instead of
 * the span length.
 */
using LORVETRO.UI.View;
using LORVETRO.UI.View.Views.Home;
using System;

namespace LORVETRO.UI.VirtualStep
{
    public class QueryByDate2 : QueryByDate
    {
        /// <summary>
        /// When the resource is missing or not an int, unboxing throws, the exception is swallowed,
        /// and -1 is returned. -1 then takes the non-base branch.
        /// </summary>
        public int DrugSelectType
        {
            get 
            {
                int nResult = -1;
                try
                {
                    nResult = (int)GetFlowResource("DrugSelectType");
                }
                catch(Exception ex)
                {
                    ;
                }
                return nResult;
            }
        }

        public override bool CheckDate(DateTime startDate, DateTime endDate)
        {
            if (DrugSelectType == 1)
            {
                return base.CheckDate(startDate, endDate);
            }


            DateTime now = DateTime.Now;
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

            // TimeSpan.Days truncates. A start 30 days and 23 hours ago gives 30 and passes, while
            // 31 full days ago fails. The order and future checks run first, so their messages
            // take priority.
            if ((now - startDate).Days > iDayCount)
            {
                PromptWindow4.Instance.SetPromptText(string.Format("只能查询{0}天之内的处方记录", iDayCount), false);
                return false;
            }
            return true;
        }
    }
}
