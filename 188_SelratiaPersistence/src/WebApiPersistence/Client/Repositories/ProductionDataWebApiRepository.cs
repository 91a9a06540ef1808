/*
 * Looks up ProductionData records by ProductionDataFilterSet, returning either the matching list
 * or how many match. The awaitable methods forward to the generic repository from
 * WebApiRepositoryBase; the blocking ones run them through Task.Run and read .Result.
 */
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    public class ProductionDataWebApiRepository : WebApiRepositoryBase<ProductionData>,
        IProductionDataRepository
    {
        public ProductionDataWebApiRepository(IEntityWebApiRepository<ProductionData> repository)
            : base(repository)
        {
        }

        #region  IProductionDataRepository

        public async Task<IList<ProductionData>> GetByFilterAsync(ProductionDataFilterSet filter, CancellationToken cancellationToken)
        {
            return await (Repository.InternalGetByFilterAsync(filter, cancellationToken).ConfigureAwait(false));
        }

        public IList<ProductionData> GetByFilter(ProductionDataFilterSet filter, CancellationToken cancellationToken)
        {
            return Task.Run(() => this.GetByFilterAsync(filter, cancellationToken), cancellationToken).Result;
        }

        /// <summary>
        /// Returns whatever InternalCountAsync reports for the same filter type the list query
        /// takes, so both calls can share one filter set.
        /// </summary>
        public async Task<int> CountAsync(ProductionDataFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await (Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false));
        }

        public int Count(ProductionDataFilterSet filterSet, CancellationToken cancellationToken)
        {
            // .Result holds the calling thread until the thread-pool task finishes, so a slow
            // count blocks the caller for just as long.
            return Task.Run(() => this.CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
        #endregion
    }
}
