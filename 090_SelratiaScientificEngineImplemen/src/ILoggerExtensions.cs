/*
 * Logs a native-code failure at critical level, then blocks the calling thread for five seconds
 * before returning.
 */
using System;
using System.Threading;
using Microsoft.Extensions.Logging;

namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal static class ILoggerExtensions
{
    public static void LogCriticalNativeError(this ILogger logger,string errorMessage)
    {
        logger.LogCritical("Critical error in native code: '{errorMessage}'",errorMessage);
        Thread.Sleep(TimeSpan.FromSeconds(5));
    }
}
