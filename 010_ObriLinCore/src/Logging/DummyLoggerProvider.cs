using System;

namespace ObriLin.Core.Logging
{
    /// <summary>
    /// The logger provider in force until the application sets its own: its loggers discard every
    /// message and report all levels as off, so no message text is built for them.
    /// </summary>
    public class DummyLoggerProvider : IRamphastosLoggerProvider
    {
        private static readonly IRamphastosLogger Logger = new DummyLogger();

        public IRamphastosLogger GetLogger(Type type) => Logger;

        private sealed class DummyLogger : IRamphastosLogger
        {
            public void Warn(object message) { }
            public void Warn(object message, Exception exception) { }
            public void Error(object message) { }
            public void Error(object message, Exception exception) { }
            public void Debug(object message) { }
            public void Debug(object message, Exception exception) { }
            public void Info(object message) { }
            public void Info(object message, Exception exception) { }
            public bool IsDebugEnabled() => false;
            public bool IsInfoEnabled() => false;
            public bool IsWarnEnabled() => false;
        }
    }
}
