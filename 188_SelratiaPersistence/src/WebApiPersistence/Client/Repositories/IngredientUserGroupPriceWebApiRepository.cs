/*
 * Serves Ingredient_UserGroup_Price records for IIngredientUserGroupPriceRepository by passing
 * filter sets to the Repository held by WebApiRepositoryBase, either to get a list of matches or
 * to count them. Each query has an async form that awaits that call and a blocking form that runs
 * the async form on the thread pool and waits for it.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    public class IngredientUserGroupPriceWebApiRepository : WebApiRepositoryBase<Ingredient_UserGroup_Price>, IIngredientUserGroupPriceRepository
    {
        public IngredientUserGroupPriceWebApiRepository(IEntityWebApiRepository<Ingredient_UserGroup_Price> repository) : base(repository)
        {
        }
        public async Task<IList<Ingredient_UserGroup_Price>> GetByFilterAsync(IngredientUserGroupPriceFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.InternalGetByFilterAsync<IngredientUserGroupPriceFilterSet>(filterSet, cancellationToken).ConfigureAwait(false);
        }
        public IList<Ingredient_UserGroup_Price> GetByFilter(IngredientUserGroupPriceFilterSet filterSet, CancellationToken cancellationToken)
        {
            // Running the async call through Task.Run before reading Result keeps its
            // continuations off the caller's synchronization context while the caller blocks, and
            // any failure comes back wrapped in an AggregateException.
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
        
        public async Task<int> CountAsync(IngredientUserGroupPriceFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false);
        }
        public int Count(IngredientUserGroupPriceFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
    }
}
