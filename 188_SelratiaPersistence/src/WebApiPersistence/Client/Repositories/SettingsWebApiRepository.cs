/*
 * Handles filtered reads and counts of Settings entities by sending a SettingsFilterSet to the web
 * API generic repository. The async methods await that repository with ConfigureAwait(false).
 * Their sync counterparts start the same calls with Task.Run and block on Result. All other
 * behaviour comes from WebApiRepositoryBase over the injected repository.
 */
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

/// <summary>
/// A sync caller waits on its own thread until the remote call finishes. If that call throws, or
/// the token is cancelled before Task.Run starts, Result raises an AggregateException.
/// </summary>
public class SettingsWebApiRepository(
        IEntityWebApiRepository<Settings> repository
    )
    :WebApiRepositoryBase<Settings>(repository),
        ISettingsRepository
{
    #region Read

    /// <inheritdoc />
    public async Task<IList<Settings>> GetByFilterAsync(
        SettingsFilterSet filterSet,
        CancellationToken cancellationToken
    ) => await Repository.InternalGetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);

    /// <inheritdoc />
    public IList<Settings> GetByFilter(
        SettingsFilterSet filterSet,
        CancellationToken cancellationToken
    ) =>
        Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;

    /// <inheritdoc />
    public async Task<int> CountAsync(
        SettingsFilterSet filterSet,
        CancellationToken cancellationToken
    ) => await Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false);

    /// <inheritdoc />
    public int Count(
        SettingsFilterSet filterSet,
        CancellationToken cancellationToken
    ) =>
        Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    #endregion
}
