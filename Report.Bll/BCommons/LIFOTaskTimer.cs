/*
 * Runs tasks on a background thread, keeping only the newest request. AddTask stores just the
 * latest state, flags the older pending and running states as cancelled, and starts one
 * thread-pool loop if none is active. The loop takes the pending state under the lock and runs the
 * action outside it until nothing is pending. Work itself never reads TaskCancel; the action has
 * to check it to stop early.
 */
using System;
using System.Threading;
using Report.Model.Log;

namespace Report.Bll.BCommons
{
    /// <summary>队列中的一次加载：其参数，及是否已被更新的任务取代。</summary>
    public class LIFOTaskState
    {
        public LIFOTaskState(object aParam)
        {
            TaskParam = aParam;
        }

        public object TaskParam { get; private set; }

        /// <summary>在其后加入更新的任务时置位。</summary>
        public bool TaskCancel { get; set; }
    }

    /// <summary>
    /// 在工作线程上逐个执行队列中的任务，最新的优先：另一任务等待期间加入的任务会取代它
    /// （等待的任务标为取消，不再执行），正在执行的任务也标为取消。
    /// </summary>
    public class LIFOTaskTimer
    {
        private readonly object mLock = new object();
        private readonly Action<LIFOTaskState> mAction;
        private LIFOTaskState mPending;
        private LIFOTaskState mRunning;
        /// <summary>
        /// Set and cleared only under mLock, so at most one Work loop runs at a time.
        /// </summary>
        private bool mWorking;

        public LIFOTaskTimer(Action<LIFOTaskState> aAction)
        {
            mAction = aAction;
        }

        public void AddTask(LIFOTaskState aState)
        {
            lock (mLock)
            {
                if (mPending != null) mPending.TaskCancel = true;
                if (mRunning != null) mRunning.TaskCancel = true;
                mPending = aState;
                // An active loop picks up mPending on its next pass. For example, adding B and
                // then C while A runs flags both A and B, and only C runs next; B never runs.
                if (mWorking) return;
                mWorking = true;
            }
            ThreadPool.QueueUserWorkItem(o => Work());
        }

        private void Work()
        {
            while (true)
            {
                lock (mLock)
                {
                    mRunning = mPending;
                    mPending = null;
                    // mWorking is cleared under the same lock as the empty check. A concurrent
                    // AddTask therefore either sees true, and its task is taken on the next pass,
                    // or sees false and starts a new loop.
                    if (mRunning == null)
                    {
                        mWorking = false;
                        return;
                    }
                }
                try
                {
                    mAction(mRunning);
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and the loop continues, so one failing task does not
                    // stop later tasks or leave mWorking stuck at true.
                    MyLog.Log.Print.Error("LIFOTaskTimer", ex);
                }
            }
        }
    }
}
