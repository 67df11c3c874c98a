/*
 * Appends one line, holding the local time, title, message and detail, to QuickLog.txt in the
 * application's base directory.
 */
using System;
using System.IO;

namespace SMSPanel.Common
{
    public static class QuickLog
    {
        private static readonly object _lock = new object();

        public static void Log(string title, string message, string detail)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QuickLog.txt");
            // Serializes appends from threads of this process only. Other processes writing the
            // same file are not covered.
            lock (_lock)
            {
                File.AppendAllText(path, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {title} {message} {detail}{Environment.NewLine}");
            }
        }
    }
}
