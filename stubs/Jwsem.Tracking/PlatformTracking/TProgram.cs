// 替身：代替宿主的程序使用计数（Jwsem.Tracking.PlatformTracking.TProgram）：只写一行跟踪信息，不记录别的。
using System.Diagnostics;

namespace Jwsem.Tracking.PlatformTracking
{
    /// <summary>统计一次程序功能的打开（报告部分的城市表格）。</summary>
    public class TProgram
    {
        public void AddProgramClickCount()
        {
            Trace.WriteLine("Tracking ProgramClickCount");
        }
    }
}
