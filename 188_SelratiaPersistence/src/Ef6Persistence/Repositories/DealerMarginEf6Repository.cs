/*
 * Reads dealer margins through the shared EF6 entity repository by turning a DealerMarginFilterSet
 * into a list of predicate expressions and an array of navigation includes. The predicate list
 * starts from primary-key filters, and a user-group condition is then added to it.
 * GetByFilterAsync and CountAsync build the list the same way, so fetched rows and counts use one
 * filter. The synchronous members run the async ones on the thread pool and block until they
 * finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;

using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using System.Linq;
using System.Linq.Expressions;
using LinqKit;

namespace Selratia.Persistence.Ef6Persistence.Repositories {
    public class DealerMarginEf6Repository : Ef6RepositoryBase<DealerMargin>, IDealerMarginRepository {
        public DealerMarginEf6Repository(
            IEntityRepository<DealerMargin, Guid> entityRepository) : base(entityRepository)
        { }

        /// <summary>
        /// At the base FilterSet level only primary-key filters apply; the DealerMarginFilterSet
        /// overload below adds the user-group condition.
        /// </summary>
        protected override IList<Expression<Func<DealerMargin, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken) {
            IList<Expression<Func<DealerMargin, bool>>> expressions = GetPrimaryKeyExpressions(filterSet);
            return expressions;
        }

        protected override Expression<Func<DealerMargin, object>>[] GetIncludesFull() {
            return new Expression<Func<DealerMargin, object>>[] {
                i => i.ExternalUserGroups,
            };
        }
        /// <summary>
        /// GetByFilterAsync uses this instead of GetIncludes when OnlyUserGroups is set; it loads
        /// the same single navigation as GetIncludesFull.
        /// </summary>
        private Expression<Func<DealerMargin, object>>[] GetIncludesOnlyUserGroups() {
            return new Expression<Func<DealerMargin, object>>[] {
                i => i.ExternalUserGroups,
            };
        }

        private IList<Expression<Func<DealerMargin, bool>>> GetPredicateExpression(DealerMarginFilterSet dealerFilterSet, CancellationToken cancellationToken) {
            IList<Expression<Func<DealerMargin, bool>>> expressions = GetPredicateExpression(dealerFilterSet as FilterSet, cancellationToken);
            // Folds over UserGroups. The predicate added keeps a margin when any of its
            // ExternalUserGroups has a ColibriUserGroupOid contained in the filter's UserGroups,
            // so a filter of {A, B} matches a margin linked to groups {B, C}.
            Expression<Func<DealerMargin, bool>> colorantGroupExpression = GetCollectionExpression(dealerFilterSet.UserGroups, (current, colorantSetOid) => {
                return (current.Or(dealerMargin => dealerFilterSet.UserGroups.Any(i => dealerMargin.ExternalUserGroups.Select(group => group.ColibriUserGroupOid).Contains(i))));
            });
            // The user-group condition is combined into the list built from the primary-key
            // filters, not into a separate list.
            AttachToExpressionsAnd(ref expressions, colorantGroupExpression);
            return expressions;
        }

        #region IDealerMarginRepository Members

        /// <summary>
        /// Blocks on Result, so failures surface wrapped in an AggregateException; Task.Run keeps
        /// the awaited work off the caller's synchronization context.
        /// </summary>
        public IList<DealerMargin> GetByFilter(DealerMarginFilterSet filterSet, CancellationToken cancellationToken) {
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        public async Task<IList<DealerMargin>> GetByFilterAsync(DealerMarginFilterSet filterSet, CancellationToken cancellationToken) {
            Expression<Func<DealerMargin, object>>[] includes = filterSet.OnlyUserGroups ? GetIncludesOnlyUserGroups() : GetIncludes(filterSet);
            // MaxResults caps the rows returned; the predicates match those that CountAsync uses.
            return await Repository.GetByFilterAsync<DealerMargin>( cancellationToken,
                GetPredicateExpression(filterSet, cancellationToken),
                includes,
                null,
                null,
                filterSet.MaxResults).ConfigureAwait(false);
        }

        public async Task<int> CountAsync(DealerMarginFilterSet filterSet, CancellationToken cancellationToken) {
            return await Repository.CountAsync( cancellationToken, GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);
        }

        public int Count(DealerMarginFilterSet filterSet, CancellationToken cancellationToken) {
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
        #endregion



    }
}
