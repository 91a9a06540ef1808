/*
 * Lets callers query ReportSettings through the web API client repository with a
 * ReportSettingsFilterSet. The async methods delegate filtering and counting to the generic
 * repository and pass its results through unchanged. The synchronous versions queue the async ones
 * with Task.Run and block on Result. The rest of the repository surface is inherited from
 * WebApiRepositoryBase.
 */
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

/// <summary>
/// Because the sync methods block on Result, exceptions from the web call reach the caller inside
/// an AggregateException. A token cancelled before the run starts ends the same way.
/// </summary>
public class ReportSettingsWebApiRepository(
        IEntityWebApiRepository<ReportSettings> repository
    )
    : WebApiRepositoryBase<ReportSettings>(repository),
        IReportSettingsRepository
{
    #region Read

    /// <inheritdoc />
    public async Task<IList<ReportSettings>> GetByFilterAsync(
        ReportSettingsFilterSet filterSet,
        CancellationToken cancellationToken
    ) =>
        await Repository.InternalGetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);

    /// <inheritdoc />
    public IList<ReportSettings> GetByFilter(
        ReportSettingsFilterSet filterSet,
        CancellationToken cancellationToken
    ) =>
        Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;

    /// <inheritdoc />
    public async Task<int> CountAsync(
        ReportSettingsFilterSet filterSet,
        CancellationToken cancellationToken
    ) =>
        await Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false);

    /// <inheritdoc />
    public int Count(
        ReportSettingsFilterSet filterSet,
        CancellationToken cancellationToken
    ) =>
        Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    #endregion
}
