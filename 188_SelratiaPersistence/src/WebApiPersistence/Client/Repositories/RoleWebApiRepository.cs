/*
 * Supplies Role reads and counts over the web API, driven by a RoleFilterSet. The async methods
 * pass the filter to the inherited generic repository and await its result. The blocking variants
 * push those async calls onto Task.Run and take Result. Everything else comes from
 * WebApiRepositoryBase.
 */
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

/// <summary>
/// The filter parameter is named filter in the two read methods and filterSet in the two count
/// methods, but each method forwards it unchanged. In the sync calls, failures surface through
/// Result as AggregateException.
/// </summary>
public class RoleWebApiRepository(
        IEntityWebApiRepository<Role> repository
    )
    : WebApiRepositoryBase<Role>(repository),
        IRoleRepository
{
    #region Read

    /// <inheritdoc />
    public async Task<IList<Role>> GetByFilterAsync(
        RoleFilterSet filter,
        CancellationToken cancellationToken
    ) => await Repository.InternalGetByFilterAsync(filter, cancellationToken).ConfigureAwait(false);

    /// <inheritdoc />
    public IList<Role> GetByFilter(
        RoleFilterSet filter,
        CancellationToken cancellationToken
    ) =>
        Task.Run(() => GetByFilterAsync(filter, cancellationToken), cancellationToken).Result;

    /// <inheritdoc />
    public async Task<int> CountAsync(
        RoleFilterSet filterSet,
        CancellationToken cancellationToken
    ) => await Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false);
    /// <inheritdoc />
    public int Count(
        RoleFilterSet filterSet,
        CancellationToken cancellationToken
    ) => Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;

    #endregion
}
