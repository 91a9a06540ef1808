/*
 * Takes every logging call and discards it: each logging method has an empty virtual body, so a
 * subclass can override only the calls it wants to capture. The level checks still report true, so
 * callers that guard on them still build their messages and arguments, even though nothing is
 * written.
 */
using Selratia.Framework.Interfaces;
using System;

namespace Selratia.Framework.Logging
{
    public partial class DummyLogger : IColibriLogger
    {
        /// <summary>
        /// True even though output is discarded, so code that branches on these flags takes the
        /// same path as it would with a real logger.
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

        public virtual void Debug(object message)
        {
        }

        public virtual void Debug(object message, Exception exception)
        {
        }

        /// <summary>
        /// The format is never passed to string.Format here, so a bad format string raises no
        /// error, unlike in ConsoleLogger.
        /// </summary>
        public virtual void DebugFormat(IFormatProvider formatProvider, string format, params object[] args)
        {
        }

        public virtual void DebugFormat(string format, params object[] args)
        {
        }

        public virtual void Error(object message)
        {
        }

        public virtual void Error(object message, Exception exception)
        {
        }

        public virtual void ErrorFormat(IFormatProvider formatProvider, string format, params object[] args)
        {
        }

        public virtual void ErrorFormat(string format, params object[] args)
        {
        }

        public virtual void Fatal(object message)
        {
        }

        public virtual void Fatal(object message, Exception exception)
        {
        }

        public virtual void FatalFormat(IFormatProvider formatProvider, string format, params object[] args)
        {
        }

        public virtual void FatalFormat(string format, params object[] args)
        {
        }

        public virtual void Info(object message)
        {
        }

        public virtual void Info(object message, Exception exception)
        {
        }

        public virtual void InfoFormat(IFormatProvider formatProvider, string format, params object[] args)
        {
        }

        public virtual void InfoFormat(string format, params object[] args)
        {
        }

        public virtual void Warn(object message)
        {
        }

        public virtual void Warn(object message, Exception exception)
        {
        }

        public virtual void WarnFormat(IFormatProvider formatProvider, string format, params object[] args)
        {

        }

        public virtual void WarnFormat(string format, params object[] args)
        {
        }

        public virtual void LogException(Exception e)
        {
        }

        /// <summary>
        /// Ignores both the callback and maxLevel, so updateAction is never called unless a
        /// subclass overrides this.
        /// </summary>
        public virtual void TryRefireLog(Action<string> updateAction, int maxLevel)
        {
        }

        /// <summary>
        /// Ignores the name; this class holds no appenders to remove.
        /// </summary>
        public virtual void RemoveLogAppender(string name)
        {
        }
    }
}
