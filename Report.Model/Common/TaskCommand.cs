/*
 * A background task object that runs a work delegate once on the thread pool and passes progress,
 * completion, cancellation and show requests to subscribers through events. Starting, completing
 * and cancelling each set a flag under one lock, so repeated calls are ignored. Handlers run
 * outside the lock, on the calling thread. Cancel only sets IsCancel and raises CancelEvent, so
 * work code has to check IsCancel itself, as ReportDownload does between batches.
 */
using Report.Model.CommEnum;
using Report.Model.Log;
using System;
using System.Threading;

namespace Report.Model.Common
{
    /// <summary>
    /// 后台任务命令：在线程池里执行工作方法，向进度窗口和任务栏报告进度、完成与撤销。
    /// 完成和撤销各只通知一次；撤销只置标记并通知，由工作方法看到 IsCancel 后自行结束并调用 Complate。
    /// </summary>
    public class TaskCommand
    {
        public delegate void WorkEventHandler(TaskCommand aCommand, params object[] aArgs);
        public delegate void CompleteEventHandler(TaskCommand aCommand, bool? aResult, string aMessage, object aData);
        public delegate void CancelEventHandler(TaskCommand aCommand);
        public delegate void ShowEventHandler(TaskCommand aCommand);
        public delegate void HiddenEventHandler(TaskCommand aCommand);
        public delegate void ReportValueEventHandler(TaskCommand aCommand, double aValue, double aMaxValue, object aData);
        public delegate void ReportMessageEventHandler(TaskCommand aCommand, object aMessage);

        public event CompleteEventHandler CompleteEvent;
        public event CancelEventHandler CancelEvent;
        public event ShowEventHandler ShowEvent;
        public event HiddenEventHandler HiddenEvent;
        public event ReportValueEventHandler ReportValueEvent;
        public event ReportMessageEventHandler ReportMessageEvent;

        /// <summary>
        /// Guards the IsExcute, IsComplate and IsCancel transitions.
        /// </summary>
        private readonly object mLock = new object();
        private readonly WorkEventHandler mWork;

        public TaskCommand(DBKey aKey, string aTaskName, WorkEventHandler aWorkFun, ETaskType aTaskType = ETaskType.Null, bool? aIsAutoClose = true)
        {
            Key = aKey;
            TaskName = aTaskName;
            mWork = aWorkFun;
            TaskType = aTaskType;
            IsAutoClose = aIsAutoClose;
            // MaxValue stays 1 until the first ReportValue, so it is never zero before then.
            MaxValue = 1;
        }

        public DBKey Key { get; private set; }
        public string TaskName { get; private set; }
        public ETaskType TaskType { get; private set; }
        /// <summary>true：完成或撤销后任务栏自动移除；null：只在成功时移除；false：留着。</summary>
        public bool? IsAutoClose { get; private set; }
        /// <summary>AsynExcute 收到的参数。</summary>
        public object[] Params { get; private set; }
        /// <summary>工作方法留给完成事件的结果。</summary>
        public object Data { get; set; }
        public bool IsExcute { get; private set; }
        /// <summary>
        /// The setter is public, so code can set this directly without raising CancelEvent. Cancel
        /// sets it under the lock and raises the event.
        /// </summary>
        public bool IsCancel { get; set; }
        public bool IsComplate { get; private set; }
        public double CurrrentValue { get; private set; }
        public double MaxValue { get; private set; }

        /// <summary>在线程池里执行工作方法（只执行一次）；工作方法抛出异常时以失败完成。</summary>
        public void AsynExcute(params object[] aArgs)
        {
            lock (mLock)
            {
                // A second call returns here, so the work runs at most once and any later
                // arguments are ignored.
                if (IsExcute) return;
                IsExcute = true;
                Params = aArgs;
            }
            ThreadPool.QueueUserWorkItem(o =>
            {
                try
                {
                    // With a null work delegate nothing runs, and the task stays uncompleted until
                    // something calls Complate.
                    if (mWork != null) mWork(this, aArgs);
                }
                catch (Exception ex)
                {
                    MyLog.Log.Print.Error(ex);
                    // Only the first Complate takes effect, so if the work completed before
                    // throwing, this failure is ignored.
                    Complate(false, null, ex.Message);
                }
            });
        }

        /// <summary>报告进度。</summary>
        public void ReportValue(double aValue, double aMaxValue, object aData = null)
        {
            // Not locked. Handlers run on whichever thread reports.
            CurrrentValue = aValue;
            MaxValue = aMaxValue;
            // Reading the event into a local means an unsubscribe between the check and the call
            // cannot cause a null call.
            var handler = ReportValueEvent;
            if (handler != null) handler(this, aValue, aMaxValue, aData);
        }

        /// <summary>完成任务（第一次调用有效）：记下结果，aDelay 毫秒后通知 CompleteEvent。</summary>
        public void Complate(bool? aResult, object aData = null, string aMessage = "", int aDelay = 0)
        {
            lock (mLock)
            {
                if (IsComplate) return;
                IsComplate = true;
            }
            // A null aData keeps any Data the work set earlier.
            if (aData != null) Data = aData;
            // The delay blocks the calling thread before CompleteEvent fires.
            if (aDelay > 0) Thread.Sleep(aDelay);
            var handler = CompleteEvent;
            if (handler != null) handler(this, aResult, aMessage, Data);
        }

        /// <summary>撤销任务（未完成且未撤销时有效）：置 IsCancel 并通知 CancelEvent。</summary>
        public void Cancel()
        {
            lock (mLock)
            {
                // Cancelling after completion, or a second time, does nothing.
                if (IsCancel || IsComplate) return;
                IsCancel = true;
            }
            var handler = CancelEvent;
            if (handler != null) handler(this);
        }

        /// <summary>重新显示任务的进度窗口（任务栏点“查看”）。</summary>
        public void Show()
        {
            var handler = ShowEvent;
            if (handler != null) handler(this);
        }
    }
}
