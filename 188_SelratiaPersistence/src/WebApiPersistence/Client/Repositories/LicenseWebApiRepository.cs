/*
 * Runs filtered license lookups and counts through the generic web API repository held by the base
 * class. The async methods pass the filter set straight to its internal filter and count calls.
 * The sync variants run those async methods on a thread-pool task and block on its Result.
 */
using Selratia.Domain.DbEntities.License;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

public class LicenseWebApiRepository : WebApiRepositoryBase<License>, ILicenseRepository
{
    public LicenseWebApiRepository(IEntityWebApiRepository<License> repository)
        : base(repository)
    {}

    public async Task<IList<License>> GetByFilterAsync(LicenseFilterSet filterSet, CancellationToken cancellationToken)
    {
        return await this.Repository.InternalGetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
    }

    public IList<License> GetByFilter(LicenseFilterSet filterSet, CancellationToken cancellationToken)
    {
        // Running the async call on the thread pool frees its awaits from the caller's
        // synchronization context; any failure surfaces from Result as an AggregateException.
        return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
    }

    public async Task<int> CountAsync(LicenseFilterSet filterSet, CancellationToken cancellationToken)
    {
        return await this.Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false);
    }

    public int Count(LicenseFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    }
}
