/*
 * Provides filtered reads and counts of ReportSettingsRelation entities by forwarding a
 * ReportSettingsRelationFilterSet to the injected web API repository. The async pair awaits the
 * repository's InternalGetByFilterAsync and InternalCountAsync without capturing the caller's
 * context. The sync pair drives the async pair through Task.Run and returns its Result, so both
 * paths send the same request. Base-class members cover everything else.
 */
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

/// <summary>
/// The constructor only passes the repository on to WebApiRepositoryBase, and all four methods here
/// use it through the inherited Repository member. A failed or pre-cancelled sync call throws an
/// AggregateException from Result rather than returning an empty list.
/// </summary>
public class ReportSettingsRelationWebApiRepository(
    IEntityWebApiRepository<ReportSettingsRelation> repository
)
    : WebApiRepositoryBase<ReportSettingsRelation>(repository),
        IReportSettingsRelationRepository
{
    #region Read

    /// <inheritdoc />
    public async Task<IList<ReportSettingsRelation>> GetByFilterAsync(
        ReportSettingsRelationFilterSet filterSet,
        CancellationToken cancellationToken
    ) =>
        await Repository.InternalGetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);

    /// <inheritdoc />
    public IList<ReportSettingsRelation> GetByFilter(
        ReportSettingsRelationFilterSet filterSet,
        CancellationToken cancellationToken
    ) =>
        Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;

    /// <inheritdoc />
    public async Task<int> CountAsync(
        ReportSettingsRelationFilterSet filterSet,
        CancellationToken cancellationToken
    ) =>
        await Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false);

    /// <inheritdoc />
    public int Count(
        ReportSettingsRelationFilterSet filterSet,
        CancellationToken cancellationToken
    ) =>
        Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    #endregion
}
