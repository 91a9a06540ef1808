/*
 * Reads Ingredient_UserGroup_Price rows through an injected entity repository, turning a filter
 * set into a list of predicate expressions plus include paths and handing both to that repository
 * for querying or counting. The FilterSet-level predicate only cleans the filter set and builds
 * primary-key conditions. The private overload for IngredientUserGroupPriceFilterSet adds
 * OR-joined conditions on user group and ingredient ids. The GetByFilterAsync(FilterSet) override
 * checks the runtime type so that a typed filter set still gets those extra conditions, and the
 * synchronous methods run their async counterparts on the thread pool and block for the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using LinqKit;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
    public class IngredientUserGroupPriceEf6Repository
        : Ef6RepositoryBase<Ingredient_UserGroup_Price>,
            IIngredientUserGroupPriceRepository
    {
        public IngredientUserGroupPriceEf6Repository(
            IEntityRepository<Ingredient_UserGroup_Price, Guid> entityRepository
        )
            : base(entityRepository)
        {
        }

        /// <inheritdoc/>
        public override async Task<IList<Ingredient_UserGroup_Price>> GetByFilterAsync(
            FilterSet filterSet,
            CancellationToken cancellationToken
        )
        {
            // The pattern match decides the overload at compile time: with the typed variable the
            // private GetPredicateExpression runs and adds group and ingredient conditions, while
            // any other FilterSet gets only the primary-key predicates. For example,
            // IngredientOids {A, B} on the typed set add IngredientOid == A OR IngredientOid == B.
            if (filterSet is IngredientUserGroupPriceFilterSet ingredientUserGroupPriceFilterSet)
            {
                return await base.Repository
                    .GetByFilterAsync<Ingredient_UserGroup_Price>(
                        cancellationToken,
                        GetPredicateExpression(ingredientUserGroupPriceFilterSet, cancellationToken),
                        GetIncludes(ingredientUserGroupPriceFilterSet),
                        null,
                        null,
                        filterSet.MaxResults
                    )
                    .ConfigureAwait(false);
            }

            return await base.Repository
                .GetByFilterAsync<Ingredient_UserGroup_Price>(
                    cancellationToken,
                    GetPredicateExpression(filterSet, cancellationToken),
                    GetIncludes(filterSet),
                    null,
                    null,
                    filterSet.MaxResults
                )
                .ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<IList<Ingredient_UserGroup_Price>> GetByFilterAsync(
            IngredientUserGroupPriceFilterSet filterSet,
            CancellationToken cancellationToken
        )
        {
            return await base.Repository
                .GetByFilterAsync<Ingredient_UserGroup_Price>(
                    cancellationToken,
                    GetPredicateExpression(filterSet, cancellationToken),
                    GetIncludes(filterSet),
                    null,
                    null,
                    filterSet.MaxResults
                )
                .ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public IList<Ingredient_UserGroup_Price> GetByFilter(
            IngredientUserGroupPriceFilterSet filterSet,
            CancellationToken cancellationToken
        )
        {
            // Runs the async query on a thread pool thread and blocks on Result, so the caller
            // waits; a failure or cancellation surfaces as an AggregateException rather than the
            // original exception.
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        /// <inheritdoc/>
        public async Task<int> CountAsync(
            IngredientUserGroupPriceFilterSet filterSet,
            CancellationToken cancellationToken
        )
        {
            // Uses the same predicates as the typed GetByFilterAsync but passes no includes and no
            // MaxResults, so every matching row is counted.
            return await base.Repository
                .CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken))
                .ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public int Count(
            IngredientUserGroupPriceFilterSet filterSet,
            CancellationToken cancellationToken
        )
        {
            // Same blocking pattern as GetByFilter.
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        /// <inheritdoc cref="Ef6RepositoryBase{TEntity}.GetPredicateExpression"/>
        protected override IList<System.Linq.Expressions.Expression<System.Func<Ingredient_UserGroup_Price, bool>>> GetPredicateExpression(
            FilterSet filterSet,
            CancellationToken cancellationToken
        )
        {
            // Called before GetPrimaryKeyExpressions so any change it makes to the filter set is
            // already in place when the key conditions are built.
            RemoveEmptyGuids(filterSet);
            return GetPrimaryKeyExpressions(filterSet);
        }

        protected override
            System.Linq.Expressions.Expression<System.Func<Ingredient_UserGroup_Price, object>>[]
            GetIncludesFull()
        {
            // Both navigation properties are listed so a full load returns the user group and the
            // ingredient with each price row.
            return new System.Linq.Expressions.Expression<System.Func<Ingredient_UserGroup_Price, object>>[]
            {
                i => i.ColibriUserGroup,
                i => i.Ingredient,
            };
        }

        private IList<System.Linq.Expressions.Expression<System.Func<Ingredient_UserGroup_Price, bool>>> GetPredicateExpression(
            IngredientUserGroupPriceFilterSet filterSet,
            CancellationToken cancellationToken
        )
        {
            // The cast makes the call resolve to the protected override instead of this overload,
            // which would otherwise call itself without end.
            var lExpressions = GetPredicateExpression((FilterSet)filterSet, cancellationToken);

            // Each id is OR-ed onto the running expression, so a row matches if its
            // ColibriUserGroupOid equals any listed id.
            var selratiaUserGroupOidExpression = GetCollectionExpression(
                filterSet.ColibriUserGroupOids,
                (current, selratiaUserGroupOid) =>
                    current.Or(entity => entity.ColibriUserGroupOid == selratiaUserGroupOid),
                false
            );

            var ingredientOidExpression = GetCollectionExpression(
                filterSet.IngredientOids,
                (current, ingredientOid) =>
                    current.Or(entity => entity.IngredientOid == ingredientOid),
                false
            );

            // Passed by ref so the helper can change or replace the list when it attaches the two
            // OR-groups to the primary-key predicates.
            AttachToExpressionsAnd(
                ref lExpressions,
                selratiaUserGroupOidExpression,
                ingredientOidExpression
            );

            return lExpressions;
        }
    }
}
