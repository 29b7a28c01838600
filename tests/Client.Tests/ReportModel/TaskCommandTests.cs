/*
 * Tests the TaskCommand life cycle: running the work on a pool thread with arguments, progress and
 * completion events, running only once, cancellation, and failing when the work throws. Each test
 * waits up to five seconds on an event that the completion or start handler sets. It then reads
 * the state the command keeps.
 */
using Report.Model.CommEnum;
using Report.Model.Common;
using System;
using System.Threading;
using Xunit;

namespace Client.Tests.ReportModel
{
    public class TaskCommandTests
    {
        private static DBKey Key(string aKey)
        {
            return new DBKey { DBType = EDBType.Account, Key = aKey };
        }

        [Fact]
        public void AsynExcute_RunsWorkOnThreadPool_ReportsValue_AndCompletesOnce()
        {
            var done = new ManualResetEventSlim();
            int workThread = -1, completions = 0;
            object[] seenArgs = null;
            double reportedValue = -1, reportedMax = -1;
            bool? completedResult = null;
            object completedData = null;

            var cmd = new TaskCommand(Key("7"), "下载", (c, args) =>
            {
                workThread = Thread.CurrentThread.ManagedThreadId;
                seenArgs = args;
                c.ReportValue(3, 10, "step");
                c.Complate(true, "result");
                c.Complate(false); // 第二次完成被忽略
            }, ETaskType.UnWork, true);
            cmd.ReportValueEvent += (c, v, m, o) => { reportedValue = v; reportedMax = m; };
            cmd.CompleteEvent += (c, r, msg, data) => { completions++; completedResult = r; completedData = data; done.Set(); };

            Assert.False(cmd.IsExcute);
            cmd.AsynExcute("a", 1);
            Assert.True(done.Wait(5000));
            // The pause gives a second completion, had it been delivered, time to be counted
            // before completions is checked.
            Thread.Sleep(50);

            Assert.True(cmd.IsExcute);
            // Shows that the work ran off the test thread.
            Assert.True(Thread.CurrentThread.ManagedThreadId != workThread);
            Assert.Equal(new object[] { "a", 1 }, seenArgs);
            // Params holds the very array the work received, not a copy of it.
            Assert.Same(seenArgs, cmd.Params);
            Assert.Equal(3, reportedValue);
            Assert.Equal(10, reportedMax);
            // Besides raising the event, the command keeps the last reported value and maximum as
            // its own state.
            Assert.Equal(3, cmd.CurrrentValue);
            Assert.Equal(10, cmd.MaxValue);
            Assert.Equal(1, completions);
            Assert.True(completedResult);
            Assert.Equal("result", completedData);
            Assert.True(cmd.IsComplate);
            Assert.False(cmd.IsCancel);
        }

        [Fact]
        public void AsynExcute_SecondCall_DoesNotRunWorkAgain()
        {
            int runs = 0;
            var done = new ManualResetEventSlim();
            var cmd = new TaskCommand(Key("1"), "t", (c, a) => { Interlocked.Increment(ref runs); c.Complate(true); });
            cmd.CompleteEvent += (c, r, m, d) => done.Set();
            cmd.AsynExcute();
            // A second call must not start the work again. runs uses Interlocked because, if it
            // did, two pool threads could touch it.
            cmd.AsynExcute();
            Assert.True(done.Wait(5000));
            // Gives a second run, had one started, time to finish before runs is checked.
            Thread.Sleep(100);
            Assert.Equal(1, runs);
        }

        [Fact]
        public void Cancel_FlagsOnce_WorkSeesIt_AndCompletionStillCloses()
        {
            var started = new ManualResetEventSlim();
            var done = new ManualResetEventSlim();
            int cancels = 0;
            bool? result = null;
            var cmd = new TaskCommand(Key("2"), "制作报表", (c, a) =>
            {
                started.Set();
                while (!c.IsCancel) Thread.Sleep(5);
                c.Complate(false);
            }, ETaskType.Report, false);
            cmd.CancelEvent += c => cancels++;
            cmd.CompleteEvent += (c, r, m, d) => { result = r; done.Set(); };

            cmd.AsynExcute();
            Assert.True(started.Wait(5000));
            cmd.Cancel();
            // The repeated call raises no further event, so cancels stays at 1.
            cmd.Cancel();
            Assert.True(done.Wait(5000));
            Assert.Equal(1, cancels);
            Assert.True(cmd.IsCancel);
            Assert.False(result);
            Assert.True(cmd.IsComplate);
        }

        [Fact]
        public void Cancel_AfterCompletion_IsIgnored()
        {
            int cancels = 0;
            // The work is null because this command is never executed, only completed directly.
            var cmd = new TaskCommand(Key("3"), "t", null);
            cmd.CancelEvent += c => cancels++;
            cmd.Complate(true);
            // Cancel after completion raises no event and leaves IsCancel false.
            cmd.Cancel();
            Assert.Equal(0, cancels);
            Assert.False(cmd.IsCancel);
        }

        [Fact]
        public void WorkThatThrows_CompletesAsFailed()
        {
            var done = new ManualResetEventSlim();
            bool? result = true;
            string message = null;
            // The exception ends the run as a failed completion whose message is the exception's
            // message.
            var cmd = new TaskCommand(Key("4"), "t", (c, a) => { throw new InvalidOperationException("boom"); });
            cmd.CompleteEvent += (c, r, m, d) => { result = r; message = m; done.Set(); };
            cmd.AsynExcute();
            Assert.True(done.Wait(5000));
            Assert.False(result);
            Assert.Equal("boom", message);
        }
    }
}
