/*
 * Appends each message as one line to a file, with a UTC timestamp in front and the same level and
 * type prefix as the console logger. All levels count as enabled.
 */
using System;
using System.IO;

namespace ObriLin.Core.Logging
{
    public class SimpleFileLogger : IRamphastosLogger
    {
        private const string PrefixWarn = "[WARN]";
        private const string PrefixError = "[ERROR]";
        private const string PrefixDebug = "[DEBUG]";
        private const string PrefixInfo = "[INFO]";
        private string typePrefix;
        /// <summary>
        /// Passed to File.AppendAllText, which opens, writes and closes the file on every message
        /// and creates the file when it is absent.
        /// </summary>
        private string filePath;

        public SimpleFileLogger(Type type, string file)
        {
            this.typePrefix = type.Name;
            this.filePath = file;
        }

        private string GetPrefix(string levelPrefix)
        {
            return $"{levelPrefix} ({this.typePrefix})";
        }

        /// <summary>
        /// Any write failure, such as a missing directory or a locked file, is swallowed, so
        /// logging never throws and the message is lost.
        /// </summary>
        private void TryWrite(string message)
        {
            try
            {
                // The timestamp is UTC on a 24-hour clock, followed by a space and the prefixed
                // message.
                File.AppendAllText(this.filePath, DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
            }
            catch (Exception)
            {
            }
        }

        public void Warn(object message)
        {
            this.TryWrite($"{GetPrefix(PrefixWarn)} - {message}");
        }

        public void Warn(object message, Exception exception)
        {
            // The exception text is its ToString, as in SimpleConsoleLogger.
            this.TryWrite($"{GetPrefix(PrefixWarn)} - {message}. Exception: {exception}");
        }

        public void Error(object message)
        {
            this.TryWrite($"{GetPrefix(PrefixError)} - {message}");
        }

        public void Error(object message, Exception exception)
        {
            this.TryWrite($"{GetPrefix(PrefixError)} - {message}. Exception: {exception}");
        }

        public void Debug(object message)
        {
            this.TryWrite($"{GetPrefix(PrefixDebug)} - {message}");
        }

        public void Debug(object message, Exception exception)
        {
            this.TryWrite($"{GetPrefix(PrefixDebug)} - {message}. Exception: {exception}");
        }

        public void Info(object message)
        {
            this.TryWrite($"{GetPrefix(PrefixInfo)} - {message}");
        }

        public void Info(object message, Exception exception)
        {
            this.TryWrite($"{GetPrefix(PrefixInfo)} - {message}. Exception: {exception}");
        }

        /// <summary>
        /// As in the console logger, no level is filtered.
        /// </summary>
        public bool IsDebugEnabled()
        {
            return true;
        }

        public bool IsInfoEnabled()
        {
            return true;
        }

        public bool IsWarnEnabled()
        {
            return true;
        }

    }
}
