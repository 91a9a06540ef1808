/*
 * Handles Property entities through the Web API layer: filter-based lists and counts, each also in
 * blocking form, plus a lookup of the properties belonging to one folder. Filter queries use the
 * generic repository's internal methods, while the folder lookup posts its arguments through
 * PostAsync.
 */
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

public class PropertyWebApiRepository : WebApiRepositoryBase<Property>, IPropertyRepository
{
    public PropertyWebApiRepository(IEntityWebApiRepository<Property> repository)
        : base(repository)
    {
    }

    #region  IPropertyRepository

    public async Task<IList<Property>> GetByFilterAsync(PropertyFilterSet filter, CancellationToken cancellationToken)
    {
        return await (Repository.InternalGetByFilterAsync(filter, cancellationToken).ConfigureAwait(false));
    }

    public IList<Property> GetByFilter(PropertyFilterSet filter, CancellationToken cancellationToken)
    {
        // Runs the async query on the thread pool and blocks for its list. Exceptions come back
        // inside an AggregateException.
        return Task.Run(() => this.GetByFilterAsync(filter, cancellationToken), cancellationToken).Result;
    }

    public async Task<int> CountAsync(PropertyFilterSet filterSet, CancellationToken cancellationToken)
    {
        return await (Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false));
    }

    public int Count(PropertyFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task.Run(() => this.CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    }
    #endregion

    public async Task<IList<Property>> GetByFolderAsync(Guid folderOid, bool excludePrivateCustomProperties, CancellationToken cancellationToken)
    {
        // The folder oid and the exclude flag travel together as one Tuple, passed with the name
        // "PostGetByFolder" to Repository.PostAsync. Its result list is returned unchanged.
        return await Repository.PostAsync(Tuple.Create(folderOid, excludePrivateCustomProperties), "PostGetByFolder", cancellationToken);
    }
}
