/*
 * Appends timestamped lines, optionally followed by an exception's text, to log.txt in the
 * application's base directory. Both overloads end in the two-argument one, which discards any
 * failure so logging cannot throw to its caller.
 */
using System;
using System.IO;

namespace Comm.Library
{
    /// <summary>
    /// 日志：追加到程序目录下的 log.txt
    /// </summary>
    public class LogHelper
    {
        private static readonly object LogLock = new object();

        /// <summary>
        /// 写日志
        /// </summary>
        public static void WriteLog(string message)
        {
            WriteLog(message, null);
        }

        /// <summary>
        /// 写日志（含异常）
        /// </summary>
        public static void WriteLog(string message, Exception ex)
        {
            try
            {
                string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message;
                if (ex != null)
                    line += Environment.NewLine + ex;
                // The static lock stops threads in this process from interleaving their appends.
                lock (LogLock)
                {
                    File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log.txt"), line + Environment.NewLine);
                }
            }
            catch
            {
            }
        }
    }
}
