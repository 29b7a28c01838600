/*
 * Carries one load request through LIFOTaskTimer, which sets TaskCancel once a newer request
 * supersedes it.
 */
namespace Editor.Domain.Common.TaskQueue
{
    /// <summary>队列中的一次加载：其参数（无可加载时为 null）及是否已被更新的任务取代。</summary>
    public class LIFOTaskState
    {
        public LIFOTaskState(params object[] aParam)
        {
            // new LIFOTaskState(null) leaves TaskParam null, not an empty array.
            TaskParam = aParam;
        }

        public object[] TaskParam { get; private set; }

        /// <summary>加入更新的任务时置位：回调在下一次检查时停止。</summary>
        public bool TaskCancel { get; internal set; }
    }
}
