using System;

namespace ObriLin.Core.Logging
{
    public interface IBelvanoLoggerProvider
    {
        /// <summary>
        /// Returns a logger for the given type, usually the calling class.
        /// </summary>
        IBelvanoLogger GetLogger(Type type);
    }
}
