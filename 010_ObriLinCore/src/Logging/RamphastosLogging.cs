/*
 * Hands out one RamphastosLogger per type, shared by all callers; the lock guards the Dictionary,
 * which is not thread-safe. Because the wrappers resolve the provider lazily, loggers taken in
 * static field initializers start working once a provider is configured later.
 */
using System;
using System.Collections.Generic;

namespace ObriLin.Core.Logging;

public static class RamphastosLogging
{
    private static readonly Dictionary<Type, RamphastosLogger> Loggers = new Dictionary<Type, RamphastosLogger>();
    private static readonly object LoggerCollectionLock = new object();

    public static IRamphastosLogger GetLogger(Type type)
    {
        RamphastosLogger logger;
        lock (LoggerCollectionLock)
        {
            if (!Loggers.TryGetValue(type, out logger))
            {
                logger = new RamphastosLogger(type);
                Loggers.Add(type, logger);
            }
        }
        return logger;
    }

    public static IRamphastosLogger GetLogger<T>()
    {
        return GetLogger(typeof(T));
    }
}
