/*
 * Builds query predicates and eager-load lists for Design entities and hands them to the base
 * class's Repository for filtered lists, single lookups and counts. Queries by DesignFilterSet go
 * through the private overload. That overload starts from the base class's predicates and adds a
 * brand condition and a sample condition, each an OR over the given keys. Single lookups by key
 * load the job, result, sample and feasibility collections.
 */
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.EntitySearchParameters;
using LinqKit;
using System.Linq.Expressions;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
    public class DesignEf6Repository : Ef6RepositoryBase<Design>, IDesignRepository
    {
        private readonly ICustomPropertyService customPropertyService;

        public DesignEf6Repository(
            IEntityRepository<Design, Guid> entityRepository,
            ICustomPropertyService customPropertyService)
            : base(entityRepository) =>
                this.customPropertyService = customPropertyService;

        /// <summary>
        /// Gives the base class the service injected through the constructor.
        /// </summary>
        protected override ICustomPropertyService CustomPropertyService => customPropertyService;

        protected override IList<Expression<Func<Design, bool>>> GetPredicateExpression(
            FilterSet filterSet,
            CancellationToken cancellationToken)
        {
            RemoveEmptyGuids(filterSet);

            return GetPrimaryKeyAndNameExpressions<Design>(filterSet);
        }

        private IList<Expression<Func<Design, bool>>> GetPredicateExpression(
            DesignFilterSet filterSet,
            CancellationToken cancellationToken)
        {
            // Calls the base class implementation directly, so the override above is bypassed for
            // this filter set.
            var predicateExpressions = base.GetPredicateExpression(filterSet, cancellationToken);
            // For brand keys A and B this yields design.BrandOid == A or design.BrandOid == B.
            var brandDesigns = GetCollectionExpression(
                filterSet.BrandKeys,
                (current, folderQuery) =>
                    current.Or(
                        design => design.BrandOid == folderQuery));

            // A design matches a sample key when any of its Design_Sample links carries that
            // SampleOid.
            var samples = GetCollectionExpression(
                filterSet.StandardKeys,
                (current, sampleOid) =>
                    current.Or(
                        design =>
                            (design.Design_Sample.FirstOrDefault(
                                i => i.SampleOid == sampleOid) != null)));

            // The brand condition is attached first, then the sample condition.
            AttachToExpressionsAnd(ref predicateExpressions, brandDesigns);
            AttachToExpressionsAnd(ref predicateExpressions, samples);
            return predicateExpressions;
        }
        protected override Expression<Func<Design, object>>[] GetIncludesFull()
        {
            Expression<Func<Design, object>>[] includes =
            {
            d => d.Design_Job,
            d => d.Design_Result,
            d => d.Design_Sample,
            d => d.Feasibilities
            };
            return includes;
        }

        public async Task<IList<Design>> GetByFilterAsync(
            DesignFilterSet filter,
            CancellationToken cancellationToken)
        {
            // Since filter is a DesignFilterSet, overload resolution picks the private overload,
            // so brand and sample keys apply, and MaxResults is passed as the result cap.
            return await Repository.GetByFilterAsync<Design>(cancellationToken,
                GetPredicateExpression(filter, cancellationToken),
                GetIncludes(filter),
                maxResults: filter.MaxResults).ConfigureAwait(false);
        }

        public override async Task<Design> GetSingleAsync(
            Guid oid,
            CancellationToken cancellationToken)
        {
            // Uses the full include list instead of filter-driven includes.
            return await Repository.GetSingleAsync(cancellationToken, oid
                , GetIncludesFull()).ConfigureAwait(false);
        }

        public async Task<int> CountAsync(
            DesignFilterSet filterSet,
            CancellationToken cancellationToken)
        {
            // Uses the same predicates as GetByFilterAsync but passes no includes or cap.
            return await Repository.CountAsync(cancellationToken,
                GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);
        }
    }
}
