/*
 * Wraps one background job together with its progress and outcome: AsynExcute queues the work
 * delegate once, the work calls ReportValue and ends by calling Complate, and a progress window
 * listens to the events. Cancel and Complate share _lock, so each takes effect once and a
 * completed task can no longer be cancelled. Every event is raised on the thread that triggered
 * it, usually the pool thread, so UI subscribers have to marshal to their dispatcher themselves.
 */
using System;
using System.Threading;
using Editor.Domain.CommEnum;
using Pro.Common.LogCenter;

namespace Editor.Domain.Common
{
    /// <summary>
    /// 编辑器的长任务：其工作以传给 AsynExcute 的参数在线程池上执行一次，
    /// 报告进度值与消息，以 Complate 结束（成功、失败，或 null 表示已取消/未定）。
    /// 工作中读取 IsCancel，用户取消时停止。
    /// </summary>
    public class TaskCommand
    {
        public delegate void WorkEventHandler(TaskCommand aCommand, object[] aParams);
        public delegate void TaskEventHandler(TaskCommand aCommand);
        public delegate void CompleteEventHandler(TaskCommand aCommand, bool? aResult, string aMessage, object aData);
        public delegate void ReportValueEventHandler(TaskCommand aCommand, double aValue, double aMaxValue, object aData);

        private readonly object _lock = new object();
        private readonly WorkEventHandler _work;
        /// <summary>
        /// Set to 1 by the first AsynExcute; Interlocked.Exchange keeps two concurrent calls from
        /// both starting the work.
        /// </summary>
        private int _started;

        public TaskCommand(DBKey aKey, string aTaskName, WorkEventHandler aWorkFun, ETaskType aTaskType = ETaskType.Normal, bool? aIsAutoClose = true)
        {
            Key = aKey;
            TaskName = aTaskName;
            _work = aWorkFun;
            TaskType = aTaskType;
            IsAutoClose = aIsAutoClose;
            // Progress starts as 0 of 1 rather than 0 of 0 until the first ReportValue.
            MaxValue = 1;
        }

        public DBKey Key { get; private set; }
        public string TaskName { get; private set; }
        public ETaskType TaskType { get; private set; }
        /// <summary>任务完成时进度窗是否自动关闭。</summary>
        public bool? IsAutoClose { get; private set; }

        public bool IsExcute { get; private set; }
        public bool IsCancel { get; private set; }
        public bool IsComplate { get; private set; }
        public bool? Result { get; private set; }
        public string Message { get; private set; }
        public object Data { get; private set; }
        public double CurrrentValue { get; private set; }
        public double MaxValue { get; private set; }

        public event TaskEventHandler CancelEvent;
        public event CompleteEventHandler CompleteEvent;
        public event TaskEventHandler ShowEvent;
        public event TaskEventHandler HiddenEvent;
        public event ReportValueEventHandler ReportValueEvent;

        /// <summary>在线程池上启动工作；再次调用不做任何事。工作中抛出异常则任务以失败结束。</summary>
        public bool AsynExcute(params object[] aParams)
        {
            if (Interlocked.Exchange(ref _started, 1) == 1) return false;
            IsExcute = true;
            // AsynExcute returns at once; Run executes later on a pool thread.
            ThreadPool.QueueUserWorkItem(o => Run(aParams));
            return true;
        }

        private void Run(object[] aParams)
        {
            try
            {
                // A normal return from the work does not end the task: the work has to call
                // Complate itself, or CompleteEvent never fires.
                if (_work != null) _work(this, aParams);
                else Complate(false, null, "没有任务内容");
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Print.Error(ex);
                // If the work had already called Complate before throwing, this call is ignored
                // and the earlier result stands.
                Complate(false, null, ex.Message);
            }
        }

        /// <summary>请求停止工作：IsCancel 置为 true，CancelEvent 触发一次；已完成的任务不再取消。</summary>
        public void Cancel()
        {
            lock (_lock)
            {
                // A task that is already complete is not marked cancelled, but a cancelled task
                // can still be completed, normally with a null result.
                if (IsCancel || IsComplate) return;
                IsCancel = true;
            }
            // The handler is copied to a local and raised after the lock is released, so a
            // subscriber removing itself concurrently cannot cause a null call, and handlers never
            // run while _lock is held.
            var h = CancelEvent;
            if (h != null) h(this);
        }

        /// <summary>结束任务，仅一次：之后的调用被忽略。aResult：true 成功，false 失败，null 两者皆非（已取消、未做任何事）。</summary>
        public void Complate(bool? aResult, object aData, string aMessage)
        {
            Complate(aResult, aData, aMessage, -1);
        }

        /// <summary>同 Complate；进度窗自行决定何时关闭，aCloseDelay 不用。</summary>
        public void Complate(bool? aResult, object aData, string aMessage, int aCloseDelay)
        {
            lock (_lock)
            {
                // The first caller records the result, data and message; later calls, from the
                // work or from the exception path, return here without raising the event again.
                if (IsComplate) return;
                IsComplate = true;
                Result = aResult;
                Data = aData;
                Message = aMessage;
            }
            var h = CompleteEvent;
            if (h != null) h(this, aResult, aMessage, aData);
        }

        public void ReportValue(double aValue, double aMaxValue, object aData)
        {
            // No lock is taken: every report overwrites both values, e.g. ReportValue(3, 10, null)
            // sets progress to 3 of 10.
            CurrrentValue = aValue;
            MaxValue = aMaxValue;
            var h = ReportValueEvent;
            if (h != null) h(this, aValue, aMaxValue, aData);
        }

        /// <summary>
        /// Show and Hidden only raise their events; showing or hiding any window is left to the
        /// subscribers.
        /// </summary>
        public void Show()
        {
            var h = ShowEvent;
            if (h != null) h(this);
        }

        public void Hidden()
        {
            var h = HiddenEvent;
            if (h != null) h(this);
        }
    }
}
