using System.Collections.Concurrent;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;

namespace Editor.Application.Manager
{
    /// <summary>Long tasks per account: one running task per account; a task hidden to the back-task bar is found again by its account.</summary>
    public static class CommandManager
    {
        private static readonly ConcurrentDictionary<DBKey, TaskCommand> _Running = new ConcurrentDictionary<DBKey, TaskCommand>();

        /// <summary>A new task for the account, or null (with a message) while another task of that account runs.</summary>
        public static TaskCommand CreateCommand(DBKey aKey, string aTaskName, TaskCommand.WorkEventHandler aWork, ETaskType aTaskType = ETaskType.Normal, bool? aIsAutoClose = true)
        {
            if (aKey != null && GetCommand(aKey) != null)
            {
                Report.ExControls.Windows.MessageDialog.Show("当前账户有任务正在执行，请稍后再试");
                return null;
            }
            var comm = new TaskCommand(aKey, aTaskName, aWork, aTaskType, aIsAutoClose);
            if (aKey == null) return comm;
            _Running[aKey] = comm;
            comm.CompleteEvent += (c, r, m, d) => { TaskCommand x; if (_Running.TryGetValue(aKey, out x) && x == c) _Running.TryRemove(aKey, out x); };
            return comm;
        }

        /// <summary>The account's unfinished task, or null.</summary>
        public static TaskCommand GetCommand(DBKey aKey)
        {
            TaskCommand comm;
            if (aKey == null || !_Running.TryGetValue(aKey, out comm)) return null;
            return comm.IsComplate ? null : comm;
        }
    }
}
