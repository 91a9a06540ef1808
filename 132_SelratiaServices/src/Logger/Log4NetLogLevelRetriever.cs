/*
 * Translates a log4net level into the application's smaller level set by comparing it with
 * log4net's thresholds from the highest down.
 */
namespace Selratia.Services.Logger;

using Selratia.Domain.Interfaces;
using Selratia.Framework.Abstractions.Logging;

/// <summary>
/// Reads the level of log4net's root logger, as the log configuration set it.
/// </summary>
public class Log4NetLogLevelRetriever : ILogLevelRetriever
{
    public ColibriLogLevel GetLogLevel()
    {
        // The cast assumes that the repository for this assembly is log4net's Hierarchy type; any
        // other repository type throws InvalidCastException.
        var hierarchy = (log4net.Repository.Hierarchy.Hierarchy)log4net.LogManager.GetRepository(typeof(ColibriLogger).Assembly);
        var level = hierarchy.Root.Level;

        // A level between two thresholds rounds down: Notice, which sits between Info and Warn,
        // reports Info, and Trace, which is below Debug, reports All. An unset root level reports
        // Info.
        if (level == null) return ColibriLogLevel.Info;
        if (level >= log4net.Core.Level.Off) return ColibriLogLevel.Off;
        if (level >= log4net.Core.Level.Fatal) return ColibriLogLevel.Fatal;
        if (level >= log4net.Core.Level.Error) return ColibriLogLevel.Error;
        if (level >= log4net.Core.Level.Warn) return ColibriLogLevel.Warn;
        if (level >= log4net.Core.Level.Info) return ColibriLogLevel.Info;
        if (level >= log4net.Core.Level.Debug) return ColibriLogLevel.Debug;
        return ColibriLogLevel.All;
    }
}
