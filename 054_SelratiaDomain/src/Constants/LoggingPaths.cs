/*
 * Log4net configuration names; the local name starts with a backslash.
 */
namespace Selratia.Domain.Constants;

public static class LoggingPaths
{
    public const string Log4NetConfigFile = "Colibri.Services.Logger.log4net.config";

    public const string LocalLog4NetConfigFile = "\\log4net.config";
}
