/*
 * Tracks at most one unfinished TaskCommand per account key in a concurrent dictionary.
 * CreateCommand refuses a new task while GetCommand still finds one, then registers the new task.
 * The task is removed again on completion, but only while it is still the one registered.
 */
using System.Collections.Concurrent;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Report.ExControls.Windows;

namespace Editor.Application.Manager
{
    /// <summary>按账户管理长任务：每个账户同时只运行一个任务；隐藏到后台任务栏的任务可按账户重新找到。</summary>
    public static class CommandManager
    {
        private static readonly ConcurrentDictionary<DBKey, TaskCommand> _Running = new ConcurrentDictionary<DBKey, TaskCommand>();

        /// <summary>为该账户新建的任务；该账户已有任务在运行时返回 null（并提示）。</summary>
        public static TaskCommand CreateCommand(DBKey aKey, string aTaskName, TaskCommand.WorkEventHandler aWork, ETaskType aTaskType = ETaskType.Normal, bool? aIsAutoClose = true)
        {
            if (aKey != null && GetCommand(aKey) != null)
            {
                MessageDialog.Show("当前账户有任务正在执行，请稍后再试");
                return null;
            }
            var comm = new TaskCommand(aKey, aTaskName, aWork, aTaskType, aIsAutoClose);
            // Tasks without an account key are never registered, so any number of them can be
            // created.
            if (aKey == null) return comm;
            _Running[aKey] = comm;
            comm.CompleteEvent += (c, r, m, d) =>
            {
                TaskCommand x;
                // The identity check stops the completion of an older task from removing a newer
                // task registered under the same key.
                if (_Running.TryGetValue(aKey, out x) && x == c) _Running.TryRemove(aKey, out x);
            };
            return comm;
        }

        /// <summary>该账户未完成的任务，没有则为 null。</summary>
        public static TaskCommand GetCommand(DBKey aKey)
        {
            TaskCommand comm;
            if (aKey == null || !_Running.TryGetValue(aKey, out comm)) return null;
            // A completed task still in the dictionary counts as absent, so a new one can replace
            // it.
            return comm.IsComplate ? null : comm;
        }
    }
}
