/*
 * Declares the logging contract used across the program. Each of five levels has an enabled flag
 * and four write methods: a message object, a message with an exception, and a composite format
 * string with arguments, with or without an IFormatProvider. LogException takes only the exception
 * and names no level.
 */
using System;

namespace Selratia.Framework.Interfaces
{
    /// <summary>
    /// The program's logger: one method per level, each with a plain, an exception and a format
    /// form. IColibriLogger is the same logger under its other name.
    /// </summary>
    public interface IColibriLogger
    {
        /// <summary>
        /// These flags let callers skip building costly messages when a level is off.
        /// </summary>
        bool IsDebugEnabled { get; }
        bool IsErrorEnabled { get; }
        bool IsFatalEnabled { get; }
        bool IsInfoEnabled { get; }
        bool IsWarnEnabled { get; }

        void Debug(object message);
        void Debug(object message, Exception exception);
        /// <summary>
        /// The provider-taking forms let the caller fix the culture used to format the arguments.
        /// </summary>
        void DebugFormat(IFormatProvider formatProvider, string format, params object[] args);
        void DebugFormat(string format, params object[] args);
        void Error(object message);
        void Error(object message, Exception exception);
        void ErrorFormat(IFormatProvider formatProvider, string format, params object[] args);
        void ErrorFormat(string format, params object[] args);
        void Fatal(object message);
        void Fatal(object message, Exception exception);
        void FatalFormat(IFormatProvider formatProvider, string format, params object[] args);
        void FatalFormat(string format, params object[] args);
        void Info(object message);
        void Info(object message, Exception exception);
        void InfoFormat(IFormatProvider formatProvider, string format, params object[] args);
        void InfoFormat(string format, params object[] args);
        void Warn(object message);
        void Warn(object message, Exception exception);
        void WarnFormat(IFormatProvider formatProvider, string format, params object[] args);
        void WarnFormat(string format, params object[] args);
        void LogException(Exception e);
    }
}
