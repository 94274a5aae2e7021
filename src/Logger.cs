/*
 * Each message becomes one line in LandeRa.log in the temp directory, prefixed with a local
 * timestamp on a 24-hour clock. A static lock keeps appends from threads in this process from
 * interleaving.
 */
using System;
using System.IO;

namespace LandeRa.Code
{
    /// <summary>
    /// Appends messages to the log file. An error while writing is swallowed.
    /// </summary>
    public static class Logger
    {
        private static readonly string _logFilePath = Path.Combine(Path.GetTempPath(), "LandeRa.log");
        private static readonly object _lock = new object();

        public static void Log(string message)
        {
            try
            {
                lock (_lock)
                {
                    // The file is opened and closed for every message.
                    File.AppendAllText(_logFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + message + Environment.NewLine);
                }
            }
            catch
            {
            }
        }

        public static void Log(Exception e)
        {
            Log(e.ToString());
        }
    }
}
