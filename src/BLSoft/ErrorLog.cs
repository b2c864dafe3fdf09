using System;
using System.IO;

namespace BLSoft
{
    public enum ErrorLogType
    {
        FILE
    }

    /// <summary>
    /// Appends timestamped lines to ErrorLog.txt in the working directory.
    /// </summary>
    public static class ErrorLog
    {
        private const string LOG_FILE = "ErrorLog.txt";
        // The datafeed worker and the UI thread may log at the same time.
        private static readonly object locker = new object();

        public static void Log(ErrorLogType type, string message)
        {
            lock (locker)
            {
                File.AppendAllText(LOG_FILE, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}", DateTime.Now, message, Environment.NewLine));
            }
        }
    }
}
