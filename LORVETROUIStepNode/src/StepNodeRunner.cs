/*
 * Runs a flow of steps one at a time in a host control. The pieces involved are a stack of earlier
 * positions for Back, a resource dictionary shared by all steps and sub flows, and a one-second
 * countdown timer. Every move is queued on the dispatcher and checked against the current step
 * when it runs. Entering the next node is queued as well, so work the leaving step posted runs
 * first. Start begins a flow, and GoHome resets everything.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Linq;
using LORVETRO.Common.DataDefine;
using LORVETRO.Common.Log;
using LORVETRO.Domain.CacheManager;

namespace LORVETRO.UI.StepNode
{
    /// <summary>
    /// 流程运行器。流程是程序目录下的 XML 文件：
    /// &lt;Flow&gt;&lt;Node name="" step="类型, 程序集" next="" countdown="秒"&gt;&lt;Resource key="" value=""/&gt;&lt;/Node&gt;...&lt;/Flow&gt;。
    /// 节点以 flow="文件" 代替 step 时进入子流程；子流程转到 SubFlowEnd（或走完）时回到进入它的流程，接着走该节点的 next。
    /// 节点的 Resource 在进入节点时写入流程资源（true/false 为 bool，整数为 int，其余为字符串）。
    /// 流程走完、倒计时到 0 或步骤请求回首页时，清空顾客数据并触发 Home。
    /// </summary>
    public class StepNodeRunner
    {
        /// <summary>
        /// Only inside a sub flow does this name mean "leave the sub flow". At the top level,
        /// Parent is null and no node is likely named this, so the flow ends and goes home.
        /// </summary>
        public const string SubFlowEnd = "SubFlowEnd";

        /// <summary>
        /// Flow is the node list of one file and Node is a step node within it. Parent is the
        /// position of the flow node that opened this sub flow, and is null at the top level.
        /// </summary>
        private class Position
        {
            public List<XElement> Flow;
            public XElement Node;
            public Position Parent;
        }

        private readonly ContentControl host;
        /// <summary>
        /// DispatcherTimer ticks on the UI thread, the same thread the steps and queued moves run
        /// on.
        /// </summary>
        private readonly DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
        /// <summary>
        /// A single dictionary serves every step and sub flow. It is cleared only by Start and
        /// GoHome.
        /// </summary>
        private readonly Dictionary<string, object> resources = new Dictionary<string, object>();
        /// <summary>
        /// Next and Return push the position being left, and Back pops it. Each position keeps its
        /// Parent chain, so Back can land inside a sub flow.
        /// </summary>
        private readonly Stack<Position> history = new Stack<Position>();
        private Position position;
        private StepNodeBase step;
        private int secondsLeft;
        /// <summary>
        /// This flag is true only while the current step's InitResource runs.
        /// </summary>
        private bool initializing;
        /// <summary>
        /// Set when the current step asks to move during its own InitResource; such a step is then
        /// left out of history.
        /// </summary>
        private bool passedThrough;

        /// <summary>
        /// 流程结束，回到首页。
        /// </summary>
        public event Action Home;

        /// <summary>
        /// 可视的步骤显示在 host 中。
        /// </summary>
        public StepNodeRunner(ContentControl host)
        {
            this.host = host;
            timer.Tick += (s, e) =>
            {
                // The decrement comes first, so countdown="3" notifies 2, 1 and 0 and goes home on
                // the third tick.
                step?.TimeNotifyEvent(--secondsLeft);
                if (secondsLeft <= 0)
                {
                    GoHome();
                }
            };
        }

        public void Start(string flowFile)
        {
            // The old step is left before resources are cleared, so its ClearResource can still
            // read them.
            Leave();
            resources.Clear();
            history.Clear();
            List<XElement> flow = Load(flowFile);
            // flow[0] throws when the file has no Node element.
            Enter(new Position { Flow = flow, Node = flow[0] });
        }

        private static List<XElement> Load(string flowFile)
        {
            // The path is resolved against the application base directory, not the current
            // directory.
            return XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, flowFile)).Root.Elements("Node").ToList();
        }

        private void Enter(Position target)
        {
            position = target;
            XElement node = target.Node;
            // Resources are written even for flow nodes before descending, so a sub flow's steps
            // see them. Existing keys are overwritten.
            foreach (XElement resource in node.Elements("Resource"))
            {
                string value = (string)resource.Attribute("value");
                bool flag;
                int number;
                // "true" or "True" becomes a bool, "15" an int, and "1.5" stays a string. A
                // missing value attribute stores null, and a missing key attribute makes the
                // dictionary throw.
                resources[(string)resource.Attribute("key")] = bool.TryParse(value, out flag) ? flag : int.TryParse(value, out number) ? (object)number : value;
            }
            string subFlow = (string)node.Attribute("flow");
            if (subFlow != null)
            {
                List<XElement> flow = Load(subFlow);
                // This recursion lets a sub flow whose first node is itself a flow node nest
                // again, each level keeping its Parent.
                Enter(new Position { Flow = flow, Node = flow[0], Parent = target });
                return;
            }
            FTLog.Instance.WriteLog("StepNodeRunner 进入节点 " + (string)node.Attribute("name"));
            // A fresh step instance is created on every entry. An unresolvable type throws, and a
            // type that is not a StepNodeBase fails the cast.
            step = (StepNodeBase)Activator.CreateInstance(Type.GetType((string)node.Attribute("step"), true));
            step.Runner = this;
            // A missing countdown, or 0, leaves the timer stopped, since Leave has already stopped
            // it.
            secondsLeft = (int?)node.Attribute("countdown") ?? 0;
            if (secondsLeft > 0)
            {
                timer.Start();
            }
            // A step with no Content runs without being shown, and the host is empty while it
            // works.
            host.Content = step.Content != null ? step : null;
            // passedThrough is reset before InitResource so that a move requested inside it marks
            // only this step. initializing is cleared afterwards so later requests are recorded
            // normally.
            passedThrough = false;
            initializing = true;
            step.InitResource();
            initializing = false;
        }

        private void Leave()
        {
            timer.Stop();
            // step is nulled before ClearResource, so any move the leaving step requests there
            // fails the requester check and is ignored.
            StepNodeBase left = step;
            step = null;
            if (left != null)
            {
                left.ClearResource();
                (left as IClearExtra)?.ClearExtraWindow();
            }
        }

        /// <summary>
        /// 进入节点前，先让界面线程执行完离开的步骤排入的操作。
        /// </summary>
        private void EnterAfterQueued(Position target)
        {
            // BeginInvoke queues Enter behind operations already posted, such as those the left
            // step queued during ClearResource.
            host.Dispatcher.BeginInvoke(new Action(() => Enter(target)));
        }

        /// <summary>
        /// 当前步骤的请求排到界面线程上执行；不再是当前步骤的请求被忽略。
        /// 在自己的 InitResource 中就请求移动的步骤不记入历史，返回时落在顾客看到的上一步骤。
        /// </summary>
        internal void Request(StepNodeBase requester, Action move)
        {
            // Only the current step's request during its own initialization counts as passing
            // through.
            if (initializing && requester == step)
            {
                passedThrough = true;
            }
            host.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The check runs at execution time. If two taps on Next queue two moves, the first
                // replaces the step and the second is dropped.
                if (requester == step)
                {
                    move();
                }
            }));
        }

        internal void Next(string skip)
        {
            Position at = position;
            Leave();
            // Suppose A is shown and B requests Next inside InitResource, moving on to C. A is
            // pushed and B is not, so Back from C returns to A.
            if (!passedThrough)
            {
                history.Push(at);
            }
            // The step's skip name takes priority over the node's next attribute.
            string name = skip ?? (string)at.Node.Attribute("next");
            // The loop climbs out of sub flows while the name is empty or SubFlowEnd, taking each
            // enclosing flow node's next. Nested sub flows that all end climb several levels at
            // once.
            while (at.Parent != null && (string.IsNullOrEmpty(name) || name == SubFlowEnd))
            {
                at = at.Parent;
                name = (string)at.Node.Attribute("next");
            }
            // Lookup is limited to the current level's flow, and the first matching name wins, so
            // a duplicate name can never be reached.
            XElement node = at.Flow.FirstOrDefault(n => (string)n.Attribute("name") == name);
            if (node == null)
            {
                FTLog.Instance.WriteLog("StepNodeRunner 流程结束于 " + name);
                // Going home here happens at once, not through the dispatcher queue.
                GoHome();
                return;
            }
            // Parent is copied so the next node stays inside the same sub flow level.
            EnterAfterQueued(new Position { Flow = at.Flow, Node = node, Parent = at.Parent });
        }

        internal void Back()
        {
            Leave();
            // An empty history, for example Back on the first shown step, ends the flow.
            if (history.Count == 0)
            {
                GoHome();
                return;
            }
            // The popped position is entered anew, so its Resources are rewritten and a new step
            // instance is created.
            EnterAfterQueued(history.Pop());
        }

        internal void Return()
        {
            Position at = position;
            Leave();
            if (!passedThrough)
            {
                history.Push(at);
            }
            // Return restarts the current level at its first node. Inside a sub flow that is the
            // sub flow's first node, and a flow node there nests anew.
            EnterAfterQueued(new Position { Flow = at.Flow, Node = at.Flow[0], Parent = at.Parent });
        }

        internal void GoHome()
        {
            // Leave runs first so the step's ClearResource still sees its resources. Everything is
            // then reset before Home fires, so handlers see an empty state.
            Leave();
            // With position null and step null, no queued move from an old step can run.
            position = null;
            history.Clear();
            resources.Clear();
            host.Content = null;
            GlobalCacheDataMng.Instance.ClearAll();
            Home?.Invoke();
        }

        internal object GetResource(string key)
        {
            object value;
            // A stored null and a missing key both return null, so callers cannot tell them apart.
            return resources.TryGetValue(key, out value) ? value : null;
        }

        internal void SetResource(string key, object value)
        {
            // Values persist until Start or GoHome. Entering a node whose Resource has the same
            // key overwrites a value a step set.
            resources[key] = value;
        }
    }
}
