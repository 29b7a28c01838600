/*
 * Holds a process-wide flag that tells a real run apart from a designer preview.
 */
namespace Editor.Domain.Common
{
    public static class ConstInfo
    {
        /// <summary>程序运行时为 true（短指南面板仅此时初始化；false 即设计器预览）。</summary>
        public static bool IsInitData { get; set; } = true;
    }
}
