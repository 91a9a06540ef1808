/*
 * Reads and saves job results. Reads build a list of predicates from a ResultFilterSet, run them
 * in a database context and then add custom properties unless the filter excludes them. Saves pass
 * every result through the spectrum condition cache before and after the base write. The internal
 * overloads let a caller that already holds a context reuse it, and let it prepare results for
 * saving itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.Ef6Persistence.Context;
using LinqKit;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
    /// <summary>
    /// Repository for job results. Reads filter by key, folder (job), type, code, samples, colorant
    /// set, user and dates; the result pipelines load and save the blobs and samples. Jobs call
    /// the context-sharing read and the save preparation of their results.
    /// </summary>
    public class ResultEf6Repository : Ef6RepositoryBase<Result>, IResultRepository
    {
        /// <summary>
        /// Supplies the read-only connection for the context that the public filter read opens
        /// itself.
        /// </summary>
        private readonly IUserDbConnection userDbConnection;
        /// <summary>
        /// Used only around saves: before the write in PrepareResultForSaveAsync and after it in
        /// PostSavingOperationsAsync.
        /// </summary>
        private readonly ISpectrumConditionCache spectrumConditionCache;
        private readonly ICustomPropertyService customPropertyService;

        public ResultEf6Repository(
            IEntityRepository<Result, Guid> entityRepository,
            IUserDbConnection userDbConnection,
            ISpectrumConditionCache spectrumConditionCache,
            ICustomPropertyService customPropertyService)
            : base(entityRepository)
        {
            this.userDbConnection = userDbConnection;
            this.spectrumConditionCache = spectrumConditionCache;
            this.customPropertyService = customPropertyService;
        }

        /// <summary>
        /// Hands the same custom property service that this class uses for reads to the base class.
        /// </summary>
        protected override ICustomPropertyService CustomPropertyService => customPropertyService;

        /// <summary>
        /// A plain FilterSet is filtered by primary keys only. Folder, type, code, sample, user and
        /// date filters apply only when the static type is ResultFilterSet, because C# then picks
        /// the more specific private overload below.
        /// </summary>
        protected override IList<Expression<Func<Result, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
            => GetPrimaryKeyExpressions(filterSet);

        private IList<Expression<Func<Result, bool>>> GetPredicateExpression(ResultFilterSet filterSet, CancellationToken cancellationToken)
        {
            // Starts from the folder and key predicates the base builds from the filter set and
            // its quick search text. Later steps only append to this list.
            var predicates = GetPredicateExpressionFolderPk<Result>(filterSet, filterSet.QuickSearch, cancellationToken);

            // Each collection becomes an OR of equality tests, and the groups are ANDed together.
            // For example, ResultTypes {A, B} with ColorantSetOids {x} gives (type == A or type ==
            // B) and colorant set == x. RecipeType is cast to int? so it can be compared with the
            // filter's values.
            AttachToExpressionsAnd(ref predicates,
                GetCollectionExpression(filterSet.ResultTypes, (current, resultType) => current.Or(result => result.ResultType == resultType)),
                GetCollectionExpression(filterSet.RecipeTypes, (current, recipeType) => current.Or(result => (int?)result.RecipeType == recipeType)),
                GetCollectionExpression(filterSet.ResultCodes, (current, resultCode) => current.Or(result => result.ResultCode == resultCode)),
                GetCollectionExpression(filterSet.PhysicalSamplePk, (current, oid) => current.Or(result => result.PhysicalSampleOid == oid)),
                GetCollectionExpression(filterSet.PredictedSamplePk, (current, oid) => current.Or(result => result.PredictedSampleOid == oid)),
                GetCollectionExpression(filterSet.StandardSamplePk, (current, oid) => current.Or(result => result.StandardSampleOid == oid)),
                GetCollectionExpression(filterSet.ColorantSetOids, (current, oid) => current.Or(result => result.ColorantSetOid == oid)),
                GetCollectionExpression(filterSet.ColibriUserIds, (current, userId) => current.Or(result => result.ColibriUser == userId)));

            if (filterSet.CreationDateAfter != null)
            {
                // The bound is copied to a local so the expression captures a fixed DateTime
                // rather than the filter set. All four date bounds are inclusive, so equal After
                // and Before values match only results stamped at exactly that instant.
                var after = filterSet.CreationDateAfter.Value;
                AttachToExpressionsAnd(ref predicates, result => result.CreationDate >= after);
            }

            if (filterSet.CreationDateBefore != null)
            {
                var before = filterSet.CreationDateBefore.Value;
                AttachToExpressionsAnd(ref predicates, result => result.CreationDate <= before);
            }

            if (filterSet.ModificationDateAfter != null)
            {
                var after = filterSet.ModificationDateAfter.Value;
                AttachToExpressionsAnd(ref predicates, result => result.ModificationDate >= after);
            }

            if (filterSet.ModificationDateBefore != null)
            {
                var before = filterSet.ModificationDateBefore.Value;
                AttachToExpressionsAnd(ref predicates, result => result.ModificationDate <= before);
            }

            return predicates;
        }

        /// <summary>
        /// Blobs, samples and the colorant set name are filled in by the result load pipeline.
        /// </summary>
        protected override Expression<Func<Result, object>>[] GetIncludesFull() => new Expression<Func<Result, object>>[0];

        /// <summary>
        /// The context lives only for this call. The read is awaited inside the using block, so the
        /// context stays open until the results and their custom properties are loaded.
        /// </summary>
        public async Task<IList<Result>> GetByFilterAsync(ResultFilterSet filterSet, CancellationToken cancellationToken)
        {
            using IColibriDbContext ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection);
            return await GetByFilterAsync(ctx, filterSet, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The caller owns the context, so a job read loads its results in the same context.
        /// </summary>
        internal async Task<IList<Result>> GetByFilterAsync(IColibriDbContext ctx, ResultFilterSet filterSet, CancellationToken cancellationToken)
        {
            // MaxResults caps the number of rows. Includes come from GetIncludes for this filter
            // set, and the query runs on the caller's context.
            var results = await Repository.GetByFilterAsync<Result>(cancellationToken, ctx, GetPredicateExpression(filterSet, cancellationToken), GetIncludes(filterSet), null, null, filterSet.MaxResults, null, null, false).ConfigureAwait(false);

            // With no results, or with custom properties excluded, the list is returned as the
            // repository built it.
            if (results.Count == 0 || filterSet.ExcludeCustomProperties)
                return results;

            // The returned list is the one the custom property service gives back, built from a
            // copy of the results.
            return await customPropertyService.LoadCustomPropertiesAsync(results.ToList(), filterSet.ExcludePrivateCustomProperties, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Runs the async read on the thread pool and blocks on Result. Its continuations therefore
        /// don't need the caller's synchronization context, and failures surface wrapped in an
        /// AggregateException.
        /// </summary>
        public IList<Result> GetByFilter(ResultFilterSet filterSet, CancellationToken cancellationToken)
            => Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;

        /// <summary>
        /// Uses the same predicates but ignores MaxResults. No context is passed, so the repository
        /// supplies its own.
        /// </summary>
        public async Task<int> CountAsync(ResultFilterSet filterSet, CancellationToken cancellationToken)
            => await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);

        public int Count(ResultFilterSet filterSet, CancellationToken cancellationToken)
            => Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;

        /// <summary>
        /// Wraps the entity in an array so that a single save also runs the cache steps of the list
        /// overload.
        /// </summary>
        public override async Task<int> SaveAsync(Result entity, CancellationToken cancellationToken)
            => await SaveAsync(new[] { entity }, cancellationToken).ConfigureAwait(false);

        /// <summary>
        /// The order is fixed: conditions are swapped for cached ones, then written, then
        /// reattached. If the base save throws, the reattach step is not reached.
        /// </summary>
        public override async Task<int> SaveAsync(IList<Result> entities, CancellationToken cancellationToken)
        {
            await PrepareResultForSaveAsync(entities, cancellationToken).ConfigureAwait(false);
            var saveResult = await base.SaveAsync(entities, cancellationToken).ConfigureAwait(false);
            await PostSavingOperationsAsync(entities, cancellationToken).ConfigureAwait(false);
            return saveResult;
        }

        /// <summary>
        /// Swaps the spectrum conditions of the results' samples for the cached ones before writing.
        /// </summary>
        internal async Task PrepareResultForSaveAsync(IList<Result> results, CancellationToken cancellationToken)
        {
            // Results are handled one at a time, each awaited before the next.
            foreach (var result in results)
                await spectrumConditionCache.ApplySpectrumConditionsCacheAsync(result, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Re-attaches the cached spectrum conditions after writing.
        /// </summary>
        internal async Task PostSavingOperationsAsync(IList<Result> results, CancellationToken cancellationToken)
        {
            foreach (var result in results)
                await spectrumConditionCache.ReAttachSpectrumConditionsFromCacheAsync(result, cancellationToken).ConfigureAwait(false);
        }
    }
}
