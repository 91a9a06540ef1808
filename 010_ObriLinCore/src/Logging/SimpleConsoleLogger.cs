/*
 * Writes every message to the console as one line, prefixed with the level and the short type
 * name. All levels count as enabled.
 */
using System;

namespace ObriLin.Core.Logging;

public class SimpleConsoleLogger : IRamphastosLogger
{
    private const string PrefixWarn = "[WARN]";
    private const string PrefixError = "[ERROR]";
    private const string PrefixDebug = "[DEBUG]";
    private const string PrefixInfo = "[INFO]";
    private string typePrefix;

    public SimpleConsoleLogger(Type type)
    {
        // Type.Name omits the namespace, so this holds CultureInfoCache rather than
        // ObriLin.Core.Localization.CultureInfoCache.
        this.typePrefix = type.Name;
    }

    /// <summary>
    /// For that type, Debug("x") prints "[DEBUG] (CultureInfoCache) - x".
    /// </summary>
    private string GetPrefix(string levelPrefix)
    {
        return $"{levelPrefix} ({this.typePrefix})";
    }

    public void Warn(object message)
    {
        Console.WriteLine($"{GetPrefix(PrefixWarn)} - {message}");
    }

    public void Warn(object message, Exception exception)
    {
        // The exception is appended through its ToString, which includes its type, message and
        // stack trace.
        Console.WriteLine($"{GetPrefix(PrefixWarn)} - {message}. Exception: {exception}");
    }

    public void Error(object message)
    {
        Console.WriteLine($"{GetPrefix(PrefixError)} - {message}");
    }

    public void Error(object message, Exception exception)
    {
        Console.WriteLine($"{GetPrefix(PrefixError)} - {message}. Exception: {exception}");
    }

    public void Debug(object message)
    {
        Console.WriteLine($"{GetPrefix(PrefixDebug)} - {message}");
    }

    public void Debug(object message, Exception exception)
    {
        Console.WriteLine($"{GetPrefix(PrefixDebug)} - {message}. Exception: {exception}");
    }

    public void Info(object message)
    {
        Console.WriteLine($"{GetPrefix(PrefixInfo)} - {message}");
    }

    public void Info(object message, Exception exception)
    {
        Console.WriteLine($"{GetPrefix(PrefixInfo)} - {message}. Exception: {exception}");
    }

    /// <summary>
    /// No level filtering is done: every message is printed.
    /// </summary>
    public bool IsDebugEnabled()
    {
        return true;
    }

    public bool IsInfoEnabled()
    {
        return true;
    }

    public bool IsWarnEnabled()
    {
        return true;
    }
}
