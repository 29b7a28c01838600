/*
 * Result of an advanced edit, holding the number of rows changed.
 */
namespace Editor.BLL.BllPermissions
{
    /// <summary>高级修改的结果（CheckManager.AdvEditResultCheck 据此报告）：修改了多少行。</summary>
    public class AdvEditResult
    {
        public int SuccessCount { get; set; }
    }
}
