/*
 * Reads PropertyType entities selected by PropertyTypeFilterSet, as lists or counts. Awaitable
 * methods pass the filter to the generic repository from the base class; synchronous ones wrap
 * them in Task.Run and block on .Result.
 */
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    public class PropertyTypeWebApiRepository : WebApiRepositoryBase<PropertyType>,
        IPropertyTypeRepository
    {
        public PropertyTypeWebApiRepository(IEntityWebApiRepository<PropertyType> repository)
            : base(repository)
        {
        }

        #region  IPropertyTypeRepository

        public async Task<IList<PropertyType>> GetByFilterAsync(PropertyTypeFilterSet filter, CancellationToken cancellationToken)
        {
            // Returns exactly the list the generic repository produces; no filtering or ordering
            // is added here.
            return await (Repository.InternalGetByFilterAsync(filter, cancellationToken).ConfigureAwait(false));
        }

        public IList<PropertyType> GetByFilter(PropertyTypeFilterSet filter, CancellationToken cancellationToken)
        {
            return Task.Run(() => this.GetByFilterAsync(filter, cancellationToken), cancellationToken).Result;
        }

        public async Task<int> CountAsync(PropertyTypeFilterSet filterSet, CancellationToken cancellationToken)
        {
            // Counts with the same filter type as GetByFilterAsync, so a filter built for listing
            // can also be counted.
            return await (Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false));
        }

        public int Count(PropertyTypeFilterSet filterSet, CancellationToken cancellationToken)
        {
            // If cancellation is requested before the task starts, .Result throws an
            // AggregateException instead of returning a count.
            return Task.Run(() => this.CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
        #endregion

    }
}
