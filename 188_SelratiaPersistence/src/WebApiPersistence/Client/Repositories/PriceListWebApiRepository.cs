/*
 * Routes PriceList queries by PriceListFilterSet to the generic repository held by
 * WebApiRepositoryBase, returning either the matching lists or their counts. Each blocking method
 * is a thin wrapper that runs the awaitable version and waits.
 */
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    public class PriceListWebApiRepository : WebApiRepositoryBase<PriceList>, IPriceListRepository
    {
        /// <summary>
        /// The injected generic repository goes to the base class and is reached afterwards through
        /// its Repository member.
        /// </summary>
        public PriceListWebApiRepository(IEntityWebApiRepository<PriceList> repository)
            : base(repository)
        {
        }

        #region  IPriceListRepository

        public async Task<IList<PriceList>> GetByFilterAsync(PriceListFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await (Repository.InternalGetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false));
        }

        public IList<PriceList> GetByFilter(PriceListFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => this.GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        public async Task<int> CountAsync(PriceListFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await (Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false));
        }

        public int Count(PriceListFilterSet filterSet, CancellationToken cancellationToken)
        {
            // Blocks the caller until the count arrives. Failures surface wrapped in an
            // AggregateException rather than as the original exception.
            return Task.Run(() => this.CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
        #endregion
    }
}
