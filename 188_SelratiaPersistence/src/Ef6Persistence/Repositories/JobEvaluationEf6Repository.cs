/*
 * Queries JobEvaluation entities through the injected entity repository by turning a filter set
 * into a list of predicate expressions. GetByFilterAsync passes those predicates to the repository
 * along with include paths and a result cap, while CountAsync passes the predicates alone. The
 * synchronous methods run their async counterparts on the thread pool and block until they finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using LinqKit;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
    public class JobEvaluationEf6Repository : Ef6RepositoryBase<JobEvaluation>, IJobEvaluationRepository
    {
        public JobEvaluationEf6Repository(IEntityRepository<JobEvaluation, Guid> entityRepository) : base(entityRepository)
        {
        }


        /// <summary>
        /// For a plain FilterSet, this returns only the primary-key expressions, with no
        /// color-quality criteria.
        /// </summary>
        protected override IList<Expression<Func<JobEvaluation, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
        {
            return GetPrimaryKeyExpressions<JobEvaluation>(filterSet);
        }


        /// <summary>
        /// For arguments whose static type is JobEvaluationFilterSet, overload resolution picks
        /// this method over the override, because the parameter type matches exactly.
        /// </summary>
        private IList<Expression<Func<JobEvaluation, bool>>> GetPredicateExpression(JobEvaluationFilterSet filterSet, CancellationToken cancellationToken)
        {
            // The base. call runs Ef6RepositoryBase's implementation directly, not this class's
            // override.
            var predicates = base.GetPredicateExpression(filterSet, cancellationToken);
            // Each OID adds an Or branch, so if the list holds A and B, an evaluation matches when
            // its ColorQualityOid is A or B.
            var colorQualityOidsExpression = GetCollectionExpression(
                filterSet.ColorQualityOids,
                (current, colorQualityOid) => current.Or(jobEvaluation => jobEvaluation.ColorQualityOid == colorQualityOid));
            AttachToExpressionsAnd(ref predicates, colorQualityOidsExpression);
            return predicates;
        }

        /// <summary>
        /// Because this is declared new rather than override, a call made through the base type
        /// does not dispatch here.
        /// </summary>
        public new async Task<IList<JobEvaluation>> GetByFilterAsync(JobEvaluationFilterSet filterSet, CancellationToken cancellationToken)
        {
            var jobSequences = await this.Repository.GetByFilterAsync<JobEvaluation>(cancellationToken, GetPredicateExpression(filterSet, cancellationToken), GetIncludes(filterSet), maxResults: filterSet.MaxResults).ConfigureAwait(false);
            return jobSequences;
        }

        public async Task<int> CountAsync(JobEvaluationFilterSet filterSet, CancellationToken cancellationToken)
        {
            var count = await this.Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);
            return count;
        }

        public IList<JobEvaluation> GetByFilter(JobEvaluationFilterSet filterSet, CancellationToken cancellationToken)
        {
            // The caller blocks until the query finishes, and any failure or cancellation surfaces
            // from Result wrapped in an AggregateException.
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        public int Count(JobEvaluationFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        /// <summary>
        /// The empty array means the full include set names no navigation properties for
        /// evaluations.
        /// </summary>
        protected override Expression<Func<JobEvaluation, object>>[] GetIncludesFull()
        {
            return Array.Empty<Expression<Func<JobEvaluation, object>>>();
        }
    }
}
