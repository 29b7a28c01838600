/*
 * Checks that LIFOTaskTimer lets the newest task replace those still waiting. While the callback
 * is held inside the first task a second and a third are added, and once released only the third
 * runs. The callback skips any state whose TaskCancel is set, and the 5-second waits make a stuck
 * timer fail the test instead of hanging it.
 */
using System.Collections.Concurrent;
using System.Threading;
using Report.Bll.BCommons;
using Xunit;

namespace Client.Tests.ReportBll
{
    public class LIFOTaskTimerTests
    {
        [Fact]
        public void NewestTaskReplacesThePendingOnes()
        {
            var ran = new ConcurrentQueue<object>();
            var release = new ManualResetEventSlim();
            var started = new ManualResetEventSlim();
            var done = new ManualResetEventSlim();
            var timer = new LIFOTaskTimer(s =>
            {
                if (s.TaskCancel) return;
                ran.Enqueue(s.TaskParam);
                // Blocking inside the first task keeps the timer busy, so the second and third
                // tasks are added while it runs.
                if ("first".Equals(s.TaskParam)) { started.Set(); release.Wait(5000); }
                if ("third".Equals(s.TaskParam)) done.Set();
            });
            var first = new LIFOTaskState("first");
            var second = new LIFOTaskState("second");
            timer.AddTask(first);
            Assert.True(started.Wait(5000));
            timer.AddTask(second);
            timer.AddTask(new LIFOTaskState("third"));
            release.Set();

            Assert.True(done.Wait(5000));
            Assert.Equal(new object[] { "first", "third" }, ran.ToArray());
            // Both earlier states must end up flagged as cancelled, the first one even though its
            // callback had already run.
            Assert.True(first.TaskCancel);
            Assert.True(second.TaskCancel);
        }
    }
}
