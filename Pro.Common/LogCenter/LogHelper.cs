/*
 * A process-wide singleton whose Print logger writes to Log\Editor.log, using the DefaultLogLevel
 * in effect when the singleton is created.
 */
using Pro.Common.Log;

namespace Pro.Common.LogCenter
{
    /// <summary>
    /// 编辑器日志入口：LogHelper.Instance.Print
    /// </summary>
    public class LogHelper
    {
        public static LogHelper Instance { get; } = new LogHelper();

        public MyLogParent Print { get; } = new MyLogParent(MyLogParent.DefaultLogLevel, "Editor");
    }
}
