/*
 * Creates named log4net loggers in code rather than from a config file. GetLogger attaches a
 * size-rolling file appender to each name the first time the name is requested. Each MyLogParent
 * instance then filters by its own Level before passing messages to log4net. Print returns the
 * instance itself, so LogHelper.Instance.Print.Error(...) reaches the same object.
 */
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using System;
using System.IO;

namespace Pro.Common.Log
{
    /// <summary>
    /// Ordered by severity, which the Level comparisons rely on. Off is the highest value, so a
    /// logger set to Off writes nothing.
    /// </summary>
    public enum LogLevel
    {
        Debug,
        Info,
        Warn,
        Error,
        Off,
    }

    /// <summary>
    /// 日志：按名称写入程序目录下 Log\名称.log（log4net）
    /// </summary>
    public class MyLogParent
    {
        /// <summary>
        /// Read only when a logger is constructed, for example by LogHelper. Changing it later does
        /// not affect instances that already exist.
        /// </summary>
        public static LogLevel DefaultLogLevel { get; set; } = LogLevel.Error;

        private static readonly object _sync = new object();

        public LogLevel Level { get; set; }

        public MyLogParent Print
        {
            get { return this; }
        }

        private readonly ILog _log;

        public MyLogParent(LogLevel level, string name)
        {
            Level = level;
            _log = GetLogger(name);
        }

        private static ILog GetLogger(string name)
        {
            // The lock makes checking and adding appenders one step. Without it, two threads
            // asking for the same name could attach two appenders, and every line would be written
            // twice.
            lock (_sync)
            {
                var repository = (Hierarchy)LogManager.GetRepository(typeof(MyLogParent).Assembly);
                var logger = (Logger)repository.GetLogger(name);
                // The appender is configured only when the logger has none; later calls reuse the
                // existing file setup.
                if (logger.Appenders.Count == 0)
                {
                    var layout = new PatternLayout("%date [%thread] %-5level %logger - %message%newline%exception");
                    layout.ActivateOptions();
                    // Files roll at 5MB and five backups are kept. MinimalLock holds the file open
                    // only while writing each entry.
                    var appender = new RollingFileAppender
                    {
                        File = Path.Combine(AppContext.BaseDirectory, "Log", name + ".log"),
                        AppendToFile = true,
                        RollingStyle = RollingFileAppender.RollingMode.Size,
                        MaxSizeRollBackups = 5,
                        MaximumFileSize = "5MB",
                        LockingModel = new FileAppender.MinimalLock(),
                        Layout = layout,
                    };
                    appender.ActivateOptions();
                    logger.AddAppender(appender);
                    // Turning off additivity keeps these messages out of any root-level appenders.
                    logger.Additivity = false;
                    repository.Configured = true;
                }
                return LogManager.GetLogger(typeof(MyLogParent).Assembly, name);
            }
        }

        public void Error(object message)
        {
            // Writes when Level is Debug, Info, Warn or Error; Off suppresses the message.
            if (Level <= LogLevel.Error) _log.Error(message);
        }

        public void Error(object message, Exception ex)
        {
            if (Level <= LogLevel.Error) _log.Error(message, ex);
        }
    }
}
