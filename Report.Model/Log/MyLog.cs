/*
 * Creates a single logger named Report.Model the first time Log is read, and returns that same
 * instance on every later read.
 */
using Pro.Common.Log;

namespace Report.Model.Log
{
    /// <summary>报告中心的日志：MyLog.Log.Print.Error(...)，写到程序目录 Log\Report.Model.log。</summary>
    public static class MyLog
    {
        private static MyLogParent _log;

        public static MyLogParent Log
        {
            get
            {
                if (_log == null) _log = new MyLogParent(MyLogParent.DefaultLogLevel, "Report.Model");
                return _log;
            }
        }
    }
}
