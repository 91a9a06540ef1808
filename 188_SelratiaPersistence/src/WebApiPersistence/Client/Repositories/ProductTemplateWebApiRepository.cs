/*
 * Answers ProductTemplate searches through the Web API persistence layer: lists and counts by
 * ProductTemplateFilterSet, each offered async and as a blocking wrapper over the async call. All
 * work goes through Repository from WebApiRepositoryBase.
 */
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    public class ProductTemplateWebApiRepository : WebApiRepositoryBase<ProductTemplate>, 
        IProductTemplateRepository
    {
        public ProductTemplateWebApiRepository(IEntityWebApiRepository<ProductTemplate> repository)
            : base(repository)
        {
        }

        #region  IProductTemplateRepository

        public async Task<IList<ProductTemplate>> GetByFilterAsync(ProductTemplateFilterSet filter, CancellationToken cancellationToken)
        {
            // The parenthesised await still yields the list produced by InternalGetByFilterAsync,
            // only without resuming on the captured context.
            return await (Repository.InternalGetByFilterAsync(filter, cancellationToken).ConfigureAwait(false));
        }

        public IList<ProductTemplate> GetByFilter(ProductTemplateFilterSet filter, CancellationToken cancellationToken)
        {
            // The same token both gates the start of the thread-pool task and is passed into the
            // query; cancelling it before the task starts makes .Result throw an
            // AggregateException.
            return Task.Run(() => this.GetByFilterAsync(filter, cancellationToken), cancellationToken).Result;
        }

        public async Task<int> CountAsync(ProductTemplateFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await (Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false));
        }

        public int Count(ProductTemplateFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => this.CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
        #endregion
    }
}
