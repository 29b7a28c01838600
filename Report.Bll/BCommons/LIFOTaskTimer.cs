using System;
using System.Threading;

namespace Report.Bll.BCommons
{
    /// <summary>A queued load: its parameter, and whether a newer task has replaced it.</summary>
    public class LIFOTaskState
    {
        public LIFOTaskState(object aParam)
        {
            TaskParam = aParam;
        }

        public object TaskParam { get; private set; }

        /// <summary>Set when a newer task was queued after this one.</summary>
        public bool TaskCancel { get; set; }
    }

    /// <summary>
    /// Runs queued tasks one at a time on a worker thread, newest first: a task queued while another waits replaces it
    /// (the waiting one is marked cancelled and never runs), and the running one is marked cancelled too.
    /// </summary>
    public class LIFOTaskTimer
    {
        private readonly object mLock = new object();
        private readonly Action<LIFOTaskState> mAction;
        private LIFOTaskState mPending;
        private LIFOTaskState mRunning;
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
                    Report.Model.Log.MyLog.Log.Print.Error("LIFOTaskTimer", ex);
                }
            }
        }
    }
}
