/*
 * Maps integer message ids to progress-window log texts through the GetString extension on
 * LogKind.
 */
using System.Collections.Generic;

namespace Report.MainReport.CustomProgressBar
{
    /// <summary>进度窗口日志文字（混淆前的字符串表：编号 → 文字）。</summary>
    public enum LogKind { MainSystem }

    public static class LogKindText
    {
        private static readonly Dictionary<int, string> Texts = new Dictionary<int, string>
        {
            { 60534, "进度窗口初始化出错" },
            { 60584, "进度窗口初始化出错" },
            { 60634, "创建进度窗口出错" },
            { 60668, "显示进度窗口出错" },
            { 60702, "显示进度窗口出错" },
            { 60726, "显示进度窗口出错" },
        };

        public static string GetString(this LogKind aKind, int aId)
        {
            string text;
            // aKind is not consulted. An id missing from the table comes back as its decimal
            // digits, so 5 gives "5".
            return Texts.TryGetValue(aId, out text) ? text : aId.ToString();
        }
    }
}
