/*
 * Declares log-level setting and display, log-file string lookups with an optional file name, and
 * exception logging through a caller-supplied IColibriLogger.
 */
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Interfaces.Biz;

public interface ILoggerHelper
{
    void SetLogLevel(string level);
    string GetLoggingFile();
    string GetLoggingFile(string fileName);
    string GetActualLogLevelDisplayName();
    object[] GetLogLevelCollection();
    void LogException(IColibriLogger logger, object message, Exception exception);
}
