/*
 * Adapts the application's IColibriLogger to ObriLin's IRamphastosLogger interface. Each method
 * forwards its message, and optional exception, unchanged to the wrapped logger at the same level.
 * The three level checks turn the wrapped logger's properties into methods.
 */
using Selratia.Framework.Interfaces;
using ObriLin.Core.Logging;
using System;

namespace Selratia.Ui.RamphConfig
{
#nullable enable
    /// <summary>
    /// The type argument is not used inside the class. RamphastosLoggerProvider closes it over the
    /// type that requested the logger, so each requesting type gets a differently typed wrapper.
    /// </summary>
    internal class RamphastosLogger<T> : IRamphastosLogger
    {
        /// <summary>
        /// Set once in the constructor and never reassigned; every member dereferences it with the
        /// null-forgiving operator.
        /// </summary>
        private readonly IColibriLogger? logger;

        public RamphastosLogger(IColibriLogger logger)
        {
            this.logger = logger;
        }

        #region Warn logging

        public void Warn(object message)
        {
            logger!.Warn(message);
        }

        public void Warn(object message, Exception exception)
        {
            logger!.Warn(message, exception);
        }
        #endregion

        #region Error logging

        public void Error(object message)
        {
            logger!.Error(message);
        }

        public void Error(object message, Exception exception)
        {
            logger!.Error(message, exception);
        }
        #endregion

        #region Debug

        public void Debug(object message)
        {
            logger!.Debug(message);
        }

        public void Debug(object message, Exception exception)
        {
            logger!.Debug(message, exception);
        }
        #endregion

        #region Info

        public void Info(object message)
        {
            logger!.Info(message);
        }

        public void Info(object message, Exception exception)
        {
            logger!.Info(message, exception);
        }
        #endregion

        #region LogXXXEnabled

        /// <summary>
        /// These checks let callers skip building a message when the wrapped logger has that level
        /// turned off.
        /// </summary>
        public bool IsDebugEnabled()
        {
            return logger!.IsDebugEnabled;
        }

        public bool IsInfoEnabled()
        {
            return logger!.IsInfoEnabled;
        }

        public bool IsWarnEnabled()
        {
            return logger!.IsWarnEnabled;
        }

        #endregion
    }

}
