/*
 * States of the progress window over its life, starting at NoInit (0).
 */
namespace Report.Model.Enum
{
    /// <summary>进度窗口的显示状态。</summary>
    public enum CustomProgressBarStatusEnum
    {
        NoInit = 0,
        Show,
        Hide,
        Destroyed,
    }
}
