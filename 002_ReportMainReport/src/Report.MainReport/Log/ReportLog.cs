/*
 * Holds one shared report logger that is created on the first read of Report. The static
 * constructor seeds LogLevel from MyLogParent's default before any logger exists.
 */
using Pro.Common.Log;

namespace Report.MainReport.Log
{
    /// <summary>
    /// 平台日志类
    /// </summary>
    public class ReportLog
    {
        /// <summary>
        /// 日志级别设置
        /// </summary>
        public static LogLevel LogLevel { get; set; }

        static ReportLog()
        {
            LogLevel = MyLogParent.DefaultLogLevel;
        }

        private static MyLogParent _Report;

        /// <summary>
        /// 报表日志
        /// </summary>
        public static MyLogParent Report
        {
            get
            {
                // The level is captured only when the logger is created, so changing LogLevel
                // later has no effect until Report is reassigned.
                if (_Report == null)
                {
                    _Report = new MyLogParent(LogLevel, "Report");
                }

                return _Report;
            }
            set { _Report = value; }
        }

    }
}
