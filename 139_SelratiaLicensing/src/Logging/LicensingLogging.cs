/*
 * Hands out loggers for the licensing code that look up the shared factory on every call instead
 * of keeping a logger of their own. Configure swaps that static factory, and because each
 * DeferredLogger asks it for a fresh logger inside Log, IsEnabled and BeginScope, loggers created
 * earlier switch over at once. The typed and untyped CreateLogger overloads both end in the same
 * dispatcher and differ only in how the category name is taken.
 */
using System;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Selratia.Licensing.Logging
{
    /// <summary>
    /// Factory that creates <see cref="ILogger"/> instances for the
    /// Selratia.Licensing subsystem.  Every logger uses the full name of
    /// the type it is created for as its category name.
    /// <para>
    /// The factory is swappable at runtime via <see cref="Configure"/> so
    /// the consuming application can plug in its own logging provider
    /// (console, serilog, etc.).  Until <see cref="Configure"/> is called
    /// every logger is a no-op nullLogger.
    /// </para>
    /// </summary>
    public static class LicensingLogging
    {
        /// <summary>
        /// Current application-wide logger factory.  Defaults to
        /// <see cref="NullLoggerFactory"/> so the library is safe to use
        /// before the consuming host has been set up.
        /// </summary>
        private static ILoggerFactory loggerFactory =
            NullLoggerFactory.Instance;


        /// <summary>
        /// The log file path passed to the last call of
        /// <see cref="Configure"/>, or null if none was given.
        /// </summary>
        public static string LogFilePath { get; private set; }


        /// <summary>
        /// Installs the global logger factory.  Library code in
        /// Selratia.Licensing obtains its loggers lazily via <see
        /// cref="CreateLogger{T}"/>, dispatching transparently to whatever
        /// factory is current at the time of the log call.  This means a
        /// call to <c>Configure</c> takes effect immediately for every
        /// logger created by this class, also ones created before.
        /// </summary>
        /// <param name="factory">The logger factory to install.  Pass
        /// <c>null</c> to reset to a no-op factory.</param>
        /// <param name="logFilePath">the path for the log file, stored in
        /// <see cref="LogFilePath"/>.</param>
        public static void Configure(
            ILoggerFactory factory,
            string logFilePath = null)
        {
            // Null is replaced by the no-op factory, so the field always holds a factory, which
            // the dispatchers rely on when they call CreateLogger on it.
            loggerFactory = factory ?? NullLoggerFactory.Instance;
            // The path is only stored here; nothing in this class opens or writes it, and each
            // call overwrites it, with null when none is given.
            LogFilePath = logFilePath;
        }


        /// <summary>
        /// Creates a logger for the specified type.  The category becomes
        /// the full name of the type.
        /// </summary>
        /// <returns>a <see cref="ILogger&lt;T&gt;"/>.</returns>
        public static ILogger<T> CreateLogger<T>()
        {
            // Each call returns a new dispatcher object.
            return new DeferredLogger<T>();
        }


        /// <summary>
        /// Creates a logger for the specified type.  The category becomes
        /// <c>Type.FullName</c>.
        /// </summary>
        /// <returns>a <see cref="ILogger"/>.</returns>
        /// <param name="type">type.</param>
        public static ILogger CreateLogger(Type type)
        {
            // type must not be null, since its FullName is read here.
            return new DeferredLogger(type.FullName);
        }


        // -------------------------------------------------------------
        //  Dispatchers — these resolve the actual logger on every call
        //  to Log(), IsEnabled() or BeginScope(), so the consuming app
        //  is free to call Configure() at any point.
        // -------------------------------------------------------------
        private sealed class DeferredLogger<T> : DeferredLogger, ILogger<T>
        {
            /// <summary>
            /// Adds only the ILogger&lt;T&gt; type; all behavior comes from the base dispatcher.
            /// </summary>
            public DeferredLogger() : base(typeof(T).FullName)
            {
            }
        }


        private class DeferredLogger : ILogger
        {
            /// <summary>
            /// Kept so that the same category can be requested again from whatever factory is
            /// current.
            /// </summary>
            private readonly string categoryName;


            public DeferredLogger(string categoryName)
            {
                this.categoryName = categoryName;
            }


            // Just-in-time resolution: each call re-checks loggerFactory.
            private ILogger Current => loggerFactory.CreateLogger(categoryName);


            public IDisposable BeginScope<TState>(TState state)
            {
                // The scope comes from a logger resolved at this moment, so a scope opened before
                // Configure belongs to the old factory.
                return Current.BeginScope(state);
            }


            public bool IsEnabled(LogLevel logLevel)
            {
                // Resolved separately from Log, so if Configure runs in between, the check and the
                // write may go to different factories.
                return Current.IsEnabled(logLevel);
            }


            public void Log<TState>(
                LogLevel logLevel,
                EventId eventId,
                TState state,
                Exception exception,
                Func<TState, Exception, string> formatter)
            {
                Current.Log(logLevel,
                    eventId,
                    state,
                    exception,
                    formatter);
            }
        }
    }
}
