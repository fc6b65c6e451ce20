/*
 * Appends timestamped text to per-day log files, one folder per LogType under the Log folder in
 * the program directory. Callers reach it through GetIns. Every write takes one static lock, so
 * directory creation and appends from different threads do not interleave, and any failure while
 * writing is swallowed. A derived class in AutoScale.Common lets code inside AutoScale that names
 * Common.Log reach the same members.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace Common
{
    /// <summary>
    /// 日志：每种日志类型一个文件夹，每天一个文件，写在程序目录下的 Log 文件夹中。
    /// </summary>
    public class Log
    {
        /// <summary>
        /// 日志类型（文件夹名）
        /// </summary>
        public enum LogType
        {
            E050,
            系统操作日志,
            INFORM_MES,
            ERROR,
            DEBUG,
            Log,
            Error,
            Scan,
            LandaLiaScale,
            OPC,
            _10主日志,
            _50灌装机状态,
            BLL,
            CallBack,
            OPCScale
        }

        private static readonly Log ins = new Log();
        private static readonly object locker = new object();

        /// <summary>
        /// Protected so the AutoScale.Common subclass can derive from it. Other code uses GetIns.
        /// </summary>
        protected Log()
        {
        }

        public static Log GetIns()
        {
            return ins;
        }

        /// <summary>
        /// 日志根目录：程序目录\Log
        /// </summary>
        public static string LogPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log"); }
        }

        /// <summary>
        /// 写运行日志，每个元素一行；name 区分同类日志的来源（工位、通道、任务代码）
        /// </summary>
        public void WriteReadmeLog(ArrayList messages, LogType logType, string name)
        {
            StringBuilder sb = new StringBuilder();
            string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
            foreach (object message in messages)
            {
                // All lines of one call share a single timestamp, so they show up as one entry.
                sb.AppendLine(string.Format("{0} [{1}] {2}", time, name, message));
            }
            Write(logType, sb.ToString());
        }

        public void WriteErrorLog(Exception ex)
        {
            WriteErrorLog(ex, LogType.Error);
        }

        public void WriteErrorLog(Exception ex, LogType logType)
        {
            // The exception's ToString text is written, which includes its type, message and stack
            // trace.
            Write(logType, string.Format("{0} {1}{2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), ex, Environment.NewLine));
        }

        /// <summary>
        /// 当天的日志文件：Log\类型\yyyyMMdd.log
        /// </summary>
        public string GetLogFile(LogType logType)
        {
            // The enum name becomes the folder name. For example, LogType.Error writes to
            // Log\Error\yyyyMMdd.log for the current day.
            return Path.Combine(Path.Combine(LogPath, logType.ToString()), DateTime.Now.ToString("yyyyMMdd") + ".log");
        }

        private void Write(LogType logType, string text)
        {
            try
            {
                string file = GetLogFile(logType);
                lock (locker)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.AppendAllText(file, text, Encoding.UTF8);
                }
            }
            catch
            {
                // 日志写失败不影响业务
            }
        }
    }
}

namespace AutoScale.Common
{
    /// <summary>
    /// Inside namespace AutoScale, Common.Log names this class; it is the global Common.Log.
    /// </summary>
    public class Log : global::Common.Log
    {
        private Log()
        {
        }
    }
}
