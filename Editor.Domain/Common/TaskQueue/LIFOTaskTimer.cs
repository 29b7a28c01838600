/*
 * Debounces bursts of requests with a one-shot timer: AddTask replaces the single pending state
 * and arms the timer, and OnTimer moves that state to running, invokes the callback and re-arms
 * the timer if another request arrived in the meantime. _pending and _running change only under
 * _lock.
 */
using System;
using System.Threading;
using Pro.Common.LogCenter;

namespace Editor.Domain.Common.TaskQueue
{
    /// <summary>
    /// 后进先出：短时间内连续加入的任务只执行最新的一个。AddTask 将待执行的任务和
    /// 正在执行的任务标为取消；短暂延迟后执行最新的任务，每次一个（在线程池上，若创建时所在线程
    /// 有同步上下文则交给它执行）。
    /// </summary>
    public class LIFOTaskTimer
    {
        /// <summary>最后一次 AddTask 到执行之间的延迟，单位毫秒。</summary>
        public const int DefaultDelay = 100;

        private readonly Action<LIFOTaskState> _callback;
        private readonly int _delay;
        private readonly object _lock = new object();
        private readonly Timer _timer;
        // 创建时所在线程的同步上下文（界面线程上即 WPF 的调度器）：回调交给它执行，面板在回调里读选中行、主窗口才合法
        private readonly SynchronizationContext _context = SynchronizationContext.Current;
        private LIFOTaskState _pending;
        private LIFOTaskState _running;

        public LIFOTaskTimer(Action<LIFOTaskState> aCallback) : this(aCallback, DefaultDelay)
        {
        }

        public LIFOTaskTimer(Action<LIFOTaskState> aCallback, int aDelay)
        {
            _callback = aCallback;
            // Negative delays are clamped to 0, because Timer.Change rejects negative values other
            // than Timeout.Infinite.
            _delay = aDelay < 0 ? 0 : aDelay;
            _timer = new Timer(OnTimer, null, Timeout.Infinite, Timeout.Infinite);
        }

        public void AddTask(LIFOTaskState aState)
        {
            // A null request becomes an empty state, so even a request with nothing to load still
            // supersedes older ones.
            if (aState == null) aState = new LIFOTaskState(null);
            lock (_lock)
            {
                if (_pending != null) _pending.TaskCancel = true;
                if (_running != null) _running.TaskCancel = true;
                _pending = aState;
                // While no task is running, each call re-arms the timer from now: with a 100 ms
                // delay and calls at 0, 50 and 120 ms, only the third runs, at about 220 ms.
                if (_running == null) _timer.Change(_delay, Timeout.Infinite);
            }
        }

        private void OnTimer(object o)
        {
            while (true)
            {
                LIFOTaskState state;
                lock (_lock)
                {
                    state = _pending;
                    _pending = null;
                    _running = state;
                    if (state == null) return;
                }
                try
                {
                    // A state that was superseded after being taken is skipped without calling the
                    // callback.
                    if (!state.TaskCancel && _callback != null)
                    {
                        // Send blocks this pool thread until the context has run the callback, so
                        // callbacks never overlap.
                        if (_context != null) _context.Send(o2 => _callback(state), null);
                        else _callback(state);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and not rethrown, so _running is still cleared and
                    // later tasks still run.
                    LogHelper.Instance.Print.Error(ex);
                }
                lock (_lock)
                {
                    _running = null;
                    if (_pending == null) return;
                    // 本任务执行期间来了更新的任务：再等一次延迟后执行它
                    _timer.Change(_delay, Timeout.Infinite);
                    return;
                }
            }
        }
    }
}
