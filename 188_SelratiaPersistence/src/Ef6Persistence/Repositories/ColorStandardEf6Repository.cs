/*
 * Queries color standards through the Entity Framework 6 repository base, with no related entities
 * included. A ColorStandardFilterSet becomes predicates in two steps: the base primary-key
 * expressions come first, and then an Or chain matching Oid against the JobMeasurementKeys values
 * is added with AttachToExpressionsAnd. GetByFilterAsync and CountAsync run these predicates.
 * GetSingleAsync reuses GetByFilterAsync with a one-key filter set, and each synchronous method
 * blocks on its async counterpart.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
    public class ColorStandardEf6Repository : Ef6RepositoryBase<ColorStandard>, IColorStandardRepository
    {
        #region Constructors

        public ColorStandardEf6Repository(IEntityRepository<ColorStandard, Guid> entityRepository)
            : base(entityRepository)
        {
        }

        #endregion Constructors

        #region GetPredicateExpression

        protected override IList<Expression<Func<ColorStandard, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
        {
            // Only primary-key filters apply at this level, and no name expressions are added.
            return base.GetPrimaryKeyExpressions(filterSet);
        }

        /// <summary>
        /// The first step casts the filter set to FilterSet so the call resolves to the protected
        /// overload. Without the cast, overload resolution would pick this method again and recurse
        /// without end.
        /// </summary>
        private IList<Expression<Func<ColorStandard, bool>>> GetPredicateExpression(ColorStandardFilterSet filterSet, CancellationToken cancellationToken)
        {
            // Get base search expression...
            var expressionsOid = GetPredicateExpression((FilterSet)filterSet, cancellationToken);

            // Attach JobMeasurementKeys expressions...
            var jobMeasurementOidExpression = GetCollectionExpression(filterSet.JobMeasurementKeys,
                (current, jobMeasurementOid) => current.Or(colorStandard =>
                                                    colorStandard.Oid == jobMeasurementOid));

            // Each JobMeasurementKeys value becomes Oid == key, joined with Or, so keys K1 and K2
            // give Oid == K1 || Oid == K2. This chain is then attached with And to the primary-key
            // list.
            AttachToExpressionsAnd(ref expressionsOid, jobMeasurementOidExpression);

            return expressionsOid;
        }

        #endregion GetPredicateExpression

        #region Includes

        protected override Expression<Func<ColorStandard, object>>[] GetIncludesFull()
        {
            // No navigation properties are loaded eagerly for color standards.
            return Array.Empty<Expression<Func<ColorStandard, object>>>();
        }

        #endregion Includes

        public IList<ColorStandard> GetByFilter(ColorStandardFilterSet filterSet, CancellationToken cancellationToken)
        {
            // Blocks the calling thread on a thread-pool run of GetByFilterAsync. Errors come back
            // wrapped in an AggregateException.
            return Task.Run(() =>
                GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        public async Task<int> CountAsync(ColorStandardFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.CountAsync(cancellationToken,
                GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);
        }

        public int Count(ColorStandardFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        public async Task<IList<ColorStandard>> GetByFilterAsync(ColorStandardFilterSet filterSet,
            CancellationToken cancellationToken)
        {
            // No context argument is passed here. The filter set's MaxResults goes along with the
            // predicates.
            var result = await Repository.GetByFilterAsync<ColorStandard>(cancellationToken,
                    GetPredicateExpression(filterSet, cancellationToken),
                    GetIncludes(filterSet),
                    null,
                    null,
                    filterSet.MaxResults,
                    null)
                .ConfigureAwait(false);

            return result;
        }

        public override async Task<ColorStandard> GetSingleAsync(Guid oid, CancellationToken cancellationToken)
        {
            // The filter set is built from an array holding only the requested oid, then run
            // through the normal filtered query.
            var filterSet = new ColorStandardFilterSet(new[] { oid });
            // FirstOrDefault returns the type's default when nothing matches, instead of throwing.
            return (await GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false)).FirstOrDefault();
        }

        public override ColorStandard GetSingle(Guid oid, CancellationToken cancellationToken)
        {
            // Synchronous wrapper that blocks on GetSingleAsync.
            return Task.Run(() => GetSingleAsync(oid, cancellationToken), cancellationToken).Result;
        }
    }
}
