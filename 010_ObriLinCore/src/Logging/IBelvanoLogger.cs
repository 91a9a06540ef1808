/*
 * Declares a logger with Warn, Error, Debug and Info levels, each taking a message object and
 * optionally an exception. Enabled checks exist for Debug, Info and Warn, but there is none for
 * Error.
 */
using System;

namespace ObriLin.Core.Logging {
    public interface IRamphastosLogger {
        void Warn(object message);
        void Warn(object message, Exception exception);

        void Error(object message);
        void Error(object message, Exception exception);

        void Debug(object message);
        void Debug(object message, Exception exception);

        void Info(object message);
        void Info(object message, Exception exception);

        bool IsDebugEnabled();
        bool IsInfoEnabled();
        bool IsWarnEnabled();
    }
}
