namespace Editor.Domain.Common.TaskQueue
{
    /// <summary>One queued load: its parameters (null when there is nothing to load) and whether a newer one replaced it.</summary>
    public class LIFOTaskState
    {
        public LIFOTaskState(params object[] aParam)
        {
            TaskParam = aParam;
        }

        public object[] TaskParam { get; private set; }

        /// <summary>Set when a newer task was added: the callback stops at its next check.</summary>
        public bool TaskCancel { get; internal set; }
    }
}
