/*
 * Declares one synchronous call that returns a ColibriLogLevel.
 */
using Selratia.Framework.Abstractions.Logging;

namespace Selratia.Domain.Interfaces;

public interface ILogLevelRetriever
{
    ColibriLogLevel GetLogLevel();
}
