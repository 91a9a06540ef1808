/*
 * Writes the JWT options for the current platform into local settings once per distinct key. A
 * semaphore serializes callers. Under it, the platform is read from a newly created user
 * connection, its JWT options are fetched, and a key id plus base64 key string is checked against
 * the keys already written. Only an unseen key is written, and it is recorded after the write
 * succeeds, so a failed write is retried on the next call.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Synchronization;

namespace Selratia.Persistence.SqlServer.BackupRestore;

/// <inheritdoc />
public class PreLoginJwtService : IPreLoginJwtService
{
    private readonly ILocalSettingsWriteService localSettingsWriteService;
    private readonly IColibriJwtService selratiaJwtService;
    private readonly IObjectFactory objectFactory;
    private readonly SemaphoreSlimExtended semaphoreSlimExtended = new();
    /// <summary>
    /// Guarded by the semaphore and never cleared, so each distinct key is successfully written at
    /// most once per instance.
    /// </summary>
    private readonly HashSet<string> jwtOptionsWrittenToSettingsServiceForConnections = [];

    /// <inheritdoc cref="IPreLoginJwtService"/>
    public PreLoginJwtService(ILocalSettingsWriteService localSettingsWriteService, IColibriJwtService selratiaJwtService, IObjectFactory objectFactory)
    {
        this.localSettingsWriteService = localSettingsWriteService;
        this.selratiaJwtService = selratiaJwtService;
        this.objectFactory = objectFactory;
    }

    /// <inheritdoc />
    public async Task EnsureJwtOptionsWrittenAsync(CancellationToken ct)
    {
        var waitSuccess = false;
        try
        {
            // Waits with no timeout but can be cancelled through ct. If the wait throws,
            // waitSuccess stays false, so the finally block does not release a slot that was never
            // taken.
            waitSuccess = await semaphoreSlimExtended.WaitAsync(Timeout.Infinite, ct).ConfigureAwait(false);

            var platform = objectFactory.Create<IUserDbConnection>().ReadonlyColibriDbConnection.GetPlatform();
            var jwtOptions = selratiaJwtService.GetJwtOptions(platform, false);

            var id = jwtOptions.JwtKey.KeyId + "|" + jwtOptions.JwtKey.KeyBase64;
            if (jwtOptionsWrittenToSettingsServiceForConnections.Contains(id))
            {
                // no need to write it twice...
                return;
            }

            await localSettingsWriteService.OverrideJwtOptionsAsync(jwtOptions, ct).ConfigureAwait(false);
            jwtOptionsWrittenToSettingsServiceForConnections.Add(id);
        }
        finally
        {
            // The early return for an already written key also passes through here, so the
            // semaphore is released on every path that acquired it.
            if (waitSuccess)
            {
                semaphoreSlimExtended.Release();
            }
        }
    }
}
