/*
 * Writes each logging call as one line to standard output, prefixed with the level name in
 * capitals. The five level checks return true, so callers that test them before logging always go
 * on. Plain overloads interpolate the message object. Exception overloads add the exception text
 * after ", Exception: ". Format overloads run string.Format, with or without a given format
 * provider, before adding the prefix.
 */
using Selratia.Framework.Interfaces;
using System;

namespace Selratia.Framework.Logging
{
    public partial class ConsoleLogger : IColibriLogger
    {
        #region ILogger Members

        /// <summary>
        /// Hard-coded true: no level filtering happens here, so every message reaches the console.
        /// </summary>
        public bool IsDebugEnabled
        {
            get { return true; }
        }

        public bool IsErrorEnabled
        {
            get { return true; }
        }

        public bool IsFatalEnabled
        {
            get { return true; }
        }

        public bool IsInfoEnabled
        {
            get { return true; }
        }

        public bool IsWarnEnabled
        {
            get { return true; }
        }

        public void Debug(object message)
        {
            // A null message interpolates as an empty string, which gives the line "DEBUG: ".
            Console.WriteLine($"DEBUG: {message}");
        }

        public void Debug(object message, Exception exception)
        {
            // The exception's ToString output includes its type, message and stack trace, so one
            // entry can span several console lines.
            Console.WriteLine($"DEBUG: {message}, Exception: {exception}");
        }

        public void DebugFormat(IFormatProvider formatProvider, string format, params object[] args)
        {
            // string.Format throws FormatException when the format names an index past the
            // arguments, such as "{1}" with one argument. Nothing here catches it, so the logging
            // call itself throws.
            Console.WriteLine("DEBUG: " + string.Format(formatProvider, format, args));
        }

        public void DebugFormat(string format, params object[] args)
        {
            // With no provider given, the current culture formats numbers and dates.
            Console.WriteLine("DEBUG: " + string.Format(format, args));
        }

        public void Error(object message)
        {
            Console.WriteLine($"ERROR: {message}");
        }

        public void Error(object message, Exception exception)
        {
            Console.WriteLine($"ERROR: {message}, Exception: {exception}");
        }

        public void ErrorFormat(IFormatProvider formatProvider, string format, params object[] args)
        {
            Console.WriteLine("ERROR: " + string.Format(formatProvider, format, args));
        }

        public void ErrorFormat(string format, params object[] args)
        {
            Console.WriteLine("ERROR: " + string.Format(format, args));
        }

        public void Fatal(object message)
        {
            Console.WriteLine($"FATAL: {message}");
        }

        public void Fatal(object message, Exception exception)
        {
            Console.WriteLine($"FATAL: {message}, Exception: {exception}");
        }

        public void FatalFormat(IFormatProvider formatProvider, string format, params object[] args)
        {
            Console.WriteLine("FATAL: " + string.Format(formatProvider, format, args));
        }

        public void FatalFormat(string format, params object[] args)
        {
            Console.WriteLine("FATAL: " + string.Format(format, args));
        }

        public void Info(object message)
        {
            Console.WriteLine($"INFO: {message}");
        }

        public void Info(object message, Exception exception)
        {
            Console.WriteLine($"INFO: {message}, Exception: {exception}");
        }

        public void InfoFormat(IFormatProvider formatProvider, string format, params object[] args)
        {
            Console.WriteLine("INFO: " + string.Format(formatProvider, format, args));
        }

        public void InfoFormat(string format, params object[] args)
        {
            Console.WriteLine("INFO: " + string.Format(format, args));
        }

        public void Warn(object message)
        {
            Console.WriteLine($"WARN: {message}");
        }

        public void Warn(object message, Exception exception)
        {
            Console.WriteLine($"WARN: {message}, Exception: {exception}");
        }

        public void WarnFormat(IFormatProvider formatProvider, string format, params object[] args)
        {
            Console.WriteLine("WARN: " + string.Format(formatProvider, format, args));
        }

        public void WarnFormat(string format, params object[] args)
        {
            Console.WriteLine("WARN: " + string.Format(format, args));
        }

        public void LogException(Exception e)
        {
            // Uses its own EXCEPTION prefix instead of a level prefix, followed by the full
            // exception text.
            Console.WriteLine($"EXCEPTION: {e}");
        }

        #endregion
    }
}
