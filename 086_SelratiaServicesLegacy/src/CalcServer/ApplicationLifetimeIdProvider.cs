using System;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Services.Legacy.CalcServer;

/// <summary>
/// Every instance returns the same id because it is static, so the id changes only when the process
/// restarts.
/// </summary>
public class ApplicationLifetimeIdProvider : IApplicationLifetimeIdProvider
{
    public ApplicationLifetimeIdProvider(IColibriLoggerSingleton logger)
    {
        // Logging here reads the static field, which forces it to be initialised before the first
        // id is handed out.
        logger.DebugFormat("IApplicationLifetimeIdProvider requested. Current {0}: '{1}'.", nameof(AppLifetimeId), AppLifetimeId);
    }

    /// <summary>
    /// Gets a lifetime application id which identifies the current service process. This ensures that only places which are
    /// explicitly
    /// aware of this id can retrieve it (by requesting IApplicationLifetimeIdProvider from the DI container).
    /// </summary>
    private static readonly Guid AppLifetimeId = SequentialGuidCreator.NewGuid();

    public Guid GetAppLifetimeId()
    {
        return AppLifetimeId;
    }
}
