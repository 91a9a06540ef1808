/*
 * Reads JobCondition rows through an injected entity repository, building predicate expressions
 * from a filter set and passing them, together with include paths, to that repository for querying
 * or counting. Primary-key conditions come from the FilterSet-level override, and the private
 * JobConditionFilterSet overload adds an OR-joined condition on color quality ids. The synchronous
 * GetByFilter and Count block on their async versions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using LinqKit;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
    public class JobConditionEf6Repository
        : Ef6RepositoryBase<JobCondition>,
            IJobConditionRepository
    {
        public JobConditionEf6Repository(IEntityRepository<JobCondition, Guid> entityRepository)
            : base(entityRepository)
        {
        }

        protected override IList<System.Linq.Expressions.Expression<System.Func<JobCondition, bool>>> GetPredicateExpression(
            FilterSet filterSet,
            CancellationToken cancellationToken
        )
        {
            // Produces only the primary-key conditions; the color quality condition is added by
            // the private overload below.
            return this.GetPrimaryKeyExpressions<JobCondition>(filterSet, false);
        }

        private IList<System.Linq.Expressions.Expression<System.Func<JobCondition, bool>>> GetPredicateExpression(
            JobConditionFilterSet filterSet,
            CancellationToken cancellationToken
        )
        {
            // The cast makes the call resolve to the protected override rather than recursing into
            // this overload.
            var lExpressions = GetPredicateExpression((FilterSet)filterSet, cancellationToken);

            // A row matches when its ColorQualityOid equals any listed id; for example, ids {X, Y}
            // give ColorQualityOid == X OR ColorQualityOid == Y.
            var colorQualityOidsExpression = GetCollectionExpression(
                filterSet.ColorQualityOids,
                (current, colorQualityOid) =>
                    current.Or(jobCondition => jobCondition.ColorQualityOid == colorQualityOid),
                false
            );

            // Passed by ref so the helper can change or replace the list when it attaches the
            // color quality condition.
            AttachToExpressionsAnd(ref lExpressions, colorQualityOidsExpression);

            return lExpressions;
        }

        protected override
            System.Linq.Expressions.Expression<System.Func<JobCondition, object>>[]
            GetIncludesFull()
        {
            // The Select inside the path makes EF6 load the QcColorQualityLimits collection and,
            // for each limit, its CustomAttribute.
            return new System.Linq.Expressions.Expression<System.Func<JobCondition, object>>[]
            {
                jobCondition =>
                    jobCondition.QcColorQualityLimits.Select(
                        qcColorQualityLimit => qcColorQualityLimit.CustomAttribute
                    ),
            };
        }

        /// <inheritdoc/>
        public async Task<IList<JobCondition>> GetByFilterAsync(
            JobConditionFilterSet filterSet,
            CancellationToken cancellationToken
        )
        {
            return await base.Repository
                .GetByFilterAsync<JobCondition>(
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
        public async Task<int> CountAsync(
            JobConditionFilterSet filterSet,
            CancellationToken cancellationToken
        )
        {
            // Uses the same predicates as GetByFilterAsync but passes no includes and no
            // MaxResults, so every matching row is counted.
            return await base.Repository
                .CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken))
                .ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public IList<JobCondition> GetByFilter(
            JobConditionFilterSet filterSet,
            CancellationToken cancellationToken
        )
        {
            // Blocks the caller while the async query runs on the thread pool; errors and
            // cancellation come back wrapped in an AggregateException.
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        /// <inheritdoc/>
        public int Count(JobConditionFilterSet filterSet, CancellationToken cancellationToken)
        {
            // Same blocking pattern as GetByFilter, applied to the count.
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
    }
}
