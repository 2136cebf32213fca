/*
 * Waits two seconds on a background task, then asks the flow to advance, with the request passed
 * back through the node's Dispatcher so it runs on the UI thread.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using LORVETRO.Common.Utility;
using LORVETRO.UI.StepNode;
using LORVETRO.UI.View.Views.Common;

namespace LORVETRO.UI.VirtualStep
{
    /// <summary>
    /// 咨询结束节点
    /// </summary>
    public class CalreTorConsultEnd : StepNodeBase
    {
        public override void InitResource()
        {
            base.InitResource();

            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(2000);
                Dispatcher.Invoke(new Action(() =>
                {
                    OnNextRequest();
                }));

            });
        }
    }
}
