/*
 * Logs for one type, appending one tab-separated line per message to the shared log file. The
 * three public methods differ only in the level word they pass to Write. Each call opens, appends
 * to and closes the file.
 */
using System;
using System.IO;
using IRManager.Configuration;

namespace JALTANIX.Logging
{
    /// <summary>
    /// Appends one line a message to IRManager.log in the program's folder: time, level, the type
    /// that logs, message.
    /// </summary>
    public class Logger : ILogger
    {
        private const string LOG_FILE_NAME = "IRManager.log";

        /// <summary>
        /// The lock is static, so every Logger instance, whatever type it logs for, takes the same
        /// lock. Lines written from several threads of this process therefore stay whole.
        /// </summary>
        private static readonly object _fileLock = new object();

        private readonly Type _type;

        public Logger(Type type)
        {
            _type = type;
        }

        public void LogError(string message)
        {
            Write("ERROR", message);
        }

        public void LogWarningMessage(string message)
        {
            Write("WARNING", message);
        }

        public void LogInfoMessage(string message)
        {
            Write("INFO", message);
        }

        private void Write(string level, string message)
        {
            // The time uses a 24-hour clock with no time zone. The message is written as given, so
            // a newline inside it splits the entry over several lines.
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + level + "\t" + _type.FullName + "\t" + message + Environment.NewLine;
            lock (_fileLock)
            {
                File.AppendAllText(Path.Combine(Constants.DIRECTORY_PATH, LOG_FILE_NAME), line);
            }
        }
    }
}
