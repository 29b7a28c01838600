/*
 * Tests two task helpers. TaskCommand runs a work delegate on a pool thread with the arguments
 * given to AsynExcute, and reports through progress, cancel and complete events. LIFOTaskTimer
 * runs only the newest queued LIFOTaskState and calls back through the synchronization context it
 * captured. Every test waits on ManualResetEventSlim signals with a five-second limit, so a hang
 * fails an assertion instead of stalling the run.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Editor.Domain.Common;
using Editor.Domain.Common.TaskQueue;
using Editor.Domain.CommEnum;
using Xunit;

namespace Client.Tests.EditorDomain
{
    /// <summary>
    /// The TaskCommand tests expect a command to start, complete and cancel at most once; repeated
    /// calls are ignored.
    /// </summary>
    public class TaskCommandTests
    {
        /// <summary>
        /// All commands here share one user-database key, and none of the assertions depend on its
        /// value.
        /// </summary>
        private static DBKey Key()
        {
            return new DBKey { DBType = EDBType.UserDB, Key = "1001" };
        }

        /// <summary>
        /// The work calls Complate twice, and only the first call may reach CompleteEvent,
        /// IsComplate and Data.
        /// </summary>
        [Fact]
        public void Work_runs_on_pool_with_params_and_reports_progress_then_completes_once()
        {
            var done = new ManualResetEventSlim();
            var values = new ConcurrentQueue<double>();
            object[] got = null;
            bool onPool = false;
            var cmd = new TaskCommand(Key(), "导出", (t, p) =>
            {
                got = p;
                onPool = Thread.CurrentThread.IsThreadPoolThread;
                t.ReportValue(1, 2, null);
                t.ReportValue(2, 2, null);
                t.Complate(true, "data", "导出完成!");
                t.Complate(false, null, "second call ignored");
            }, ETaskType.GeneralTask, true);
            bool? result = null; string message = null; int completes = 0;
            cmd.ReportValueEvent += (t, v, m, o) => values.Enqueue(v);
            cmd.CompleteEvent += (t, r, m, d) => { result = r; message = m; Interlocked.Increment(ref completes); done.Set(); };

            // The first start passes ("a", 2) and returns true; the second start returns false, so
            // the work only ever sees the first arguments.
            Assert.True(cmd.AsynExcute("a", 2));
            Assert.False(cmd.AsynExcute("again"));
            Assert.True(done.Wait(5000));
            // The short pause gives a second CompleteEvent time to arrive, had the second Complate
            // raised one, before completes is checked to be 1.
            Thread.Sleep(50);

            Assert.True(onPool);
            Assert.Equal(new object[] { "a", 2 }, got);
            // The first ReportValue argument is the value the event carries, so progress arrives
            // as 1 then 2, in order.
            Assert.Equal(new[] { 1.0, 2.0 }, values.ToArray());
            Assert.True(result);
            Assert.Equal("导出完成!", message);
            Assert.Equal(1, completes);
            Assert.True(cmd.IsComplate);
            Assert.Equal("data", cmd.Data);
        }

        [Fact]
        public void Cancel_is_seen_by_the_work_and_fires_once()
        {
            var started = new ManualResetEventSlim();
            var done = new ManualResetEventSlim();
            var cmd = new TaskCommand(Key(), "解除绑定", (t, p) =>
            {
                started.Set();
                while (!t.IsCancel) Thread.Sleep(5);
                t.Complate(null, null, "用户取消了操作");
            }, ETaskType.Normal, false);
            int cancels = 0; bool? result = true;
            cmd.CancelEvent += t => Interlocked.Increment(ref cancels);
            cmd.CompleteEvent += (t, r, m, d) => { result = r; done.Set(); };

            cmd.AsynExcute();
            Assert.True(started.Wait(5000));
            cmd.Cancel();
            // A repeated Cancel must not raise CancelEvent again; cancels stays at 1.
            cmd.Cancel();
            Assert.True(done.Wait(5000));
            Assert.Equal(1, cancels);
            // result starts as true, so a null here shows the completion really fired and carried
            // Complate's null result.
            Assert.Null(result);
            Assert.True(cmd.IsCancel);
        }

        [Fact]
        public void A_throwing_work_completes_as_failed_and_a_completed_task_cannot_be_cancelled()
        {
            var done = new ManualResetEventSlim();
            // The work throws, and the test expects the command to turn this into a failed
            // completion whose Message is the exception text.
            var cmd = new TaskCommand(Key(), "刷新图片", (t, p) => { throw new System.InvalidOperationException("boom"); });
            bool? result = true;
            cmd.CompleteEvent += (t, r, m, d) => { result = r; done.Set(); };
            cmd.AsynExcute();
            Assert.True(done.Wait(5000));
            Assert.False(result);
            Assert.Equal("boom", cmd.Message);
            int cancels = 0;
            // After completion, Cancel neither sets IsCancel nor raises CancelEvent.
            cmd.CancelEvent += t => cancels++;
            cmd.Cancel();
            Assert.False(cmd.IsCancel);
            Assert.Equal(0, cancels);
        }
    }

    /// <summary>
    /// These tests expect LIFOTaskTimer to run only the latest of tasks added in quick succession
    /// and to mark every superseded task as cancelled.
    /// </summary>
    public class LIFOTaskTimerTests
    {
        [Fact]
        public void Only_the_newest_of_quickly_added_tasks_runs_and_older_ones_are_cancelled()
        {
            var ran = new ConcurrentQueue<object>();
            var done = new ManualResetEventSlim();
            // The callback records the first parameter, or null when the state has no parameters.
            var timer = new LIFOTaskTimer(s => { ran.Enqueue(s.TaskParam == null ? null : s.TaskParam[0]); done.Set(); }, 50);
            var first = new LIFOTaskState(new object[] { "first" });
            // Built from a null array, the state keeps TaskParam null (checked below). Built from
            // a single string, the state is expected to expose it as TaskParam[0].
            var second = new LIFOTaskState((object[])null);
            var third = new LIFOTaskState("third");
            timer.AddTask(first);
            timer.AddTask(second);
            timer.AddTask(third);
            Assert.True(done.Wait(5000));
            // The extra wait after the first run would let a late run of "first" or "second" show
            // up in ran.
            Thread.Sleep(200);
            Assert.Equal(new object[] { "third" }, ran.ToArray());
            Assert.True(first.TaskCancel);
            Assert.True(second.TaskCancel);
            Assert.False(third.TaskCancel);
            Assert.Null(second.TaskParam);
        }

        [Fact]
        public void A_task_added_while_one_runs_cancels_it_and_runs_after_it()
        {
            var order = new ConcurrentQueue<string>();
            var inFirst = new ManualResetEventSlim();
            var release = new ManualResetEventSlim();
            var done = new ManualResetEventSlim();
            bool firstSawCancel = false;
            var timer = new LIFOTaskTimer(s =>
            {
                var name = (string)s.TaskParam[0];
                if (name == "load-1")
                {
                    inFirst.Set();
                    // The first callback blocks here, so "load-2" is added while "load-1" is still
                    // running.
                    release.Wait(5000);
                    // Adding "load-2" is expected to flag the running task as cancelled without
                    // interrupting it; the callback has to read TaskCancel itself.
                    firstSawCancel = s.TaskCancel;
                }
                order.Enqueue(name);
                if (name == "load-2") done.Set();
            }, 10);
            timer.AddTask(new LIFOTaskState("load-1"));
            Assert.True(inFirst.Wait(5000));
            timer.AddTask(new LIFOTaskState("load-2"));
            release.Set();
            Assert.True(done.Wait(5000));
            Assert.True(firstSawCancel);
            // "load-2" runs only after "load-1" returns, so the two callbacks do not overlap.
            Assert.Equal(new[] { "load-1", "load-2" }, order.ToArray());
        }

        /// <summary>界面线程的上下文：记下回调是否经它执行。</summary>
        private class UiContext : SynchronizationContext
        {
            /// <summary>
            /// InSend is true only while a callback is executing inside Send.
            /// </summary>
            public bool InSend;
            public override void Send(SendOrPostCallback d, object state)
            {
                InSend = true;
                try
                {
                    d(state);
                }
                finally
                {
                    InSend = false;
                }
            }
        }

        [Fact]
        public void The_callback_runs_through_the_context_of_the_thread_that_made_the_timer()
        {
            var ui = new UiContext();
            var done = new ManualResetEventSlim();
            bool throughUi = false;
            var old = SynchronizationContext.Current;
            // The context is installed only around the constructor and restored before AddTask. A
            // callback seen inside Send therefore proves the timer captured the context at
            // construction.
            SynchronizationContext.SetSynchronizationContext(ui);
            var timer = new LIFOTaskTimer(s => { throughUi = ui.InSend; done.Set(); }, 10);
            SynchronizationContext.SetSynchronizationContext(old);
            timer.AddTask(new LIFOTaskState("load"));
            Assert.True(done.Wait(5000));
            Assert.True(throughUi);
        }
    }
}
