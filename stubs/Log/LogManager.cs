/*
 * Replacement for the maker's ObnoTo.Log library: a small working stand-in written from this
 * library's callers. A site sets LogManager.LogHelper to a LogHelper over the log file it names.
 */
using System;
using System.IO;

namespace ObnoTo.Log
{
    public static class LogManager
    {
        /// <summary>
        /// 日志记录器，未设置时为null
        /// </summary>
        public static LogHelper LogHelper { get; set; }
    }

    public class LogHelper
    {
        public string LogFile { get; private set; }

        public LogHelper(string logFile)
        {
            LogFile = logFile;
        }

        /// <summary>
        /// 把时间、信息和异常追加到日志文件
        /// </summary>
        public void Error(LogInfo info)
        {
            File.AppendAllText(LogFile, string.Format("{0:yyyy-MM-dd HH:mm:ss} ERROR {1}{2}{3}{2}",
                DateTime.Now, info.Info, Environment.NewLine, info.ErrorInfo));
        }
    }

    public class LogInfo
    {
        public string Info { get; set; }
        public Exception ErrorInfo { get; set; }
    }
}
