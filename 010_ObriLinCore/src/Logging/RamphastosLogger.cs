/*
 * Stands between code that logs and the logger supplied by RamphastosConfig.LoggerProvider. Every
 * call first checks whether the configured provider has changed and, if so, asks it for a logger
 * for the stored type. A wrapper created before configuration therefore starts forwarding once a
 * provider is set. No exception leaves the wrapper: failures are written to the console, messages
 * are dropped while no logger exists, and the level checks then report false.
 */
using System;
using ObriLin.Core.Logging;

namespace ObriLin.Core.Logging;

internal class RamphastosLogger : IRamphastosLogger
{
    private readonly Type type;

    /// <summary>
    /// The logger calls are forwarded to; it stays null until a provider has returned one.
    /// </summary>
    private IRamphastosLogger logger;
    /// <summary>
    /// The last provider seen, compared by reference to detect a change.
    /// </summary>
    private IRamphastosLoggerProvider provider;

    private void EnsureLoggerUpdated()
    {
        try
        {
            // When the provider becomes null, the old logger is kept and still used.
            if (RamphastosConfig.LoggerProvider != provider)
            {
                // The provider is stored before GetLogger runs. A failing GetLogger is therefore
                // not retried until the provider changes again, and the previous logger stays in
                // place.
                provider = RamphastosConfig.LoggerProvider;
                if (provider != null)
                {
                    try
                    {
                        logger = provider.GetLogger(type);
                    }
                    catch (Exception)
                    {
                        // Only a fixed text is printed; the exception itself is not shown.
                        Console.WriteLine("FatalError! Failed to create logger.");
                    }
                }
            }
        }
        catch (Exception)
        {
            Console.WriteLine("FatalError! Failed to update logger.");
        }

    }

    /// <summary>
    /// Only stores the type; no provider is consulted until the first logging call.
    /// </summary>
    public RamphastosLogger(Type type)
    {
        this.type = type;
    }

    /// <summary>
    /// Every logging member follows this pattern: refresh the logger, forward when one exists, and
    /// report any exception on the console with its message only.
    /// </summary>
    public void Warn(object message)
    {
        try
        {
            EnsureLoggerUpdated();
            // This check covers both a provider never set and a provider whose GetLogger failed on
            // first use.
            if (logger != null)
            {
                logger.Warn(message);
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("Fatal Error! ObriLin is unable to write log message. Exception in logger: " + e.Message );
        }

    }

    public void Warn(object message, Exception exception)
    {
        try
        {
            EnsureLoggerUpdated();
            if (logger != null)
            {
                logger.Warn(message, exception);
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("Fatal Error! ObriLin is unable to write log message. Exception in logger: " + e.Message);
        }
    }

    public void Error(object message)
    {
        try
        {
            EnsureLoggerUpdated();
            if (logger != null)
            {
                logger.Error(message);
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("Fatal Error! ObriLin is unable to write log message. Exception in logger: " + e.Message);
        }
    }

    public void Error(object message, Exception exception)
    {
        try
        {
            EnsureLoggerUpdated();
            if (logger != null)
            {
                logger.Error(message, exception);
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("Fatal Error! ObriLin is unable to write log message. Exception in logger: " + e.Message);
        }
    }

    public void Debug(object message)
    {
        try
        {
            EnsureLoggerUpdated();
            if (logger != null)
            {
                logger.Debug(message);
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("Fatal Error! ObriLin is unable to write log message. Exception in logger: " + e.Message);
        }
    }

    public void Debug(object message, Exception exception)
    {
        try
        {
            EnsureLoggerUpdated();
            if (logger != null)
            {
                logger.Debug(message, exception);
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("Fatal Error! ObriLin is unable to write log message. Exception in logger: " + e.Message);
        }
    }

    public void Info(object message)
    {
        try
        {
            EnsureLoggerUpdated();
            if (logger != null)
            {
                logger.Info(message);
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("Fatal Error! ObriLin is unable to write log message. Exception in logger: " + e.Message);
        }
    }

    public void Info(object message, Exception exception)
    {
        try
        {
            EnsureLoggerUpdated();
            if (logger != null)
            {
                logger.Info(message, exception);
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("Fatal Error! ObriLin is unable to write log message. Exception in logger: " + e.Message);
        }
    }

    /// <summary>
    /// Returns false when no logger exists or the check throws.
    /// </summary>
    public bool IsDebugEnabled()
    {
        try
        {
            EnsureLoggerUpdated();
            if (logger != null)
            {
                return logger.IsDebugEnabled();
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("Fatal Error! ObriLin is unable to retrieve enabled log level. Exception in logger: " + e.Message);
        }
        return false;
    }

    public bool IsInfoEnabled()
    {
        try
        {
            EnsureLoggerUpdated();
            if (logger != null)
            {
                return logger.IsInfoEnabled();
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("Fatal Error! ObriLin is unable to retrieve enabled log level. Exception in logger: " + e.Message);
        }
        return false;
    }

    public bool IsWarnEnabled()
    {
        try
        {
            EnsureLoggerUpdated(); 
            if (logger != null)
            {
                return logger.IsWarnEnabled();
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("Fatal Error! ObriLin is unable to retrieve enabled log level. Exception in logger: " + e.Message);
        }
        return false;
    }
}
