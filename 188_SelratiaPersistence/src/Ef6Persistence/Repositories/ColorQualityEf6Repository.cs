/*
 * Loads, counts and saves color quality jobs through a generic entity repository, working with
 * sibling repositories that hold the jobs' targets, measurement recipes, measurement data and
 * metadata, conditions and sequences. A save first gathers the child Oids each job reports as
 * removed, loads and deletes those rows through their own repositories, numbers jobs that lack a
 * business id, saves the jobs, and deletes the previous targets last. Queries turn a
 * ColorQualityFilterSet into a list of LINQ predicates, some built by hand as expression trees,
 * and choose include paths from the filter. Full (non-navigation) results then go through three
 * entity passes run in parallel under one shared degree limit. The synchronous methods block on
 * their async versions through Task.Run.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.Ef6Persistence.Context;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.SqlServer;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using JetBrains.Annotations;
using Selratia.Auth.Infrastructure.Extensions;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
    public class ColorQualityEf6Repository : Ef6RepositoryBase<ColorQuality>, IColorQualityRepository
    {
        private readonly IColibriLoggerSingleton log;
        /// <summary>
        /// These concrete child repositories are used only by SaveAsync to load and delete rows
        /// whose Oids the jobs report as removed, except the sequence repository, which also feeds
        /// LoadJobSequencesAsync.
        /// </summary>
        private readonly JobTargetEf6Repository jobTargetEf6Repository;
        private readonly FolderEf6Repository folderRepository;
        private readonly JobMeasurementRecipeEf6Repository jobMeasurementRecipeEf6Repository;
        private readonly JobMeasurementDataEf6Repository jobMeasurementDataEf6Repository;
        private readonly JobMeasurementMetaDataEf6Repository jobMeasurementMetaDataEf6Repository;
        private readonly JobConditionEf6Repository jobConditionEf6Repository;
        private readonly JobSequenceEf6Repository jobSequenceEf6Repository;
        /// <summary>
        /// Used only by SetBusinessId to find and replace the JobID key inside a job's name.
        /// </summary>
        private readonly IPathBuilderService pathBuilderService;
        private readonly ICustomPropertyService customPropertyService;
        /// <summary>
        /// Supplies the read-only connection for every query context created here and for the
        /// business id lookup.
        /// </summary>
        private readonly IUserDbConnection userDbConnection;
        /// <summary>
        /// Shared by the three post-load passes, so every Parallel.ForEach in this class runs under
        /// the same MaxDegreeOfParallelism.
        /// </summary>
        private readonly ParallelOptions parallelOptions = new ParallelOptions();
        /// <summary>
        /// The current principal's user groups are added to the folder lookup that limits results
        /// to accessible folders.
        /// </summary>
        private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;

        /// <summary>
        /// Stores the collaborators and passes the generic entity repository to the base class,
        /// which exposes it as Repository for the single loads, filtered loads and counts below.
        /// </summary>
        public ColorQualityEf6Repository(
            IEntityRepository<ColorQuality, Guid> entityRepository,
            FolderEf6Repository folderRepository,
            IColibriLoggerSingleton log,
            JobTargetEf6Repository jobTargetEf6Repository,
            JobMeasurementRecipeEf6Repository jobMeasurementRecipeEf6Repository,
            JobMeasurementDataEf6Repository jobMeasurementDataEf6Repository,
            JobMeasurementMetaDataEf6Repository jobMeasurementMetaDataEf6Repository,
            IParallelOptionsProvider parallelOptionsProvider,
            JobConditionEf6Repository jobConditionEf6Repository,
            IPathBuilderService pathBuilderService,
            ICustomPropertyService customPropertyService,
            JobSequenceEf6Repository jobSequenceEf6Repository,
            IUserDbConnection userDbConnection,
            IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
            : base(entityRepository)
        {
            this.folderRepository = folderRepository;
            this.log = log;
            this.jobTargetEf6Repository = jobTargetEf6Repository;
            this.jobMeasurementRecipeEf6Repository = jobMeasurementRecipeEf6Repository;
            this.jobMeasurementDataEf6Repository = jobMeasurementDataEf6Repository;
            this.jobMeasurementMetaDataEf6Repository = jobMeasurementMetaDataEf6Repository;
            this.jobConditionEf6Repository = jobConditionEf6Repository;
            this.pathBuilderService = pathBuilderService;
            this.customPropertyService = customPropertyService;
            this.jobSequenceEf6Repository = jobSequenceEf6Repository;
            this.userDbConnection = userDbConnection;
            this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
            // The provider is read once here, so a later change in its value does not reach this
            // instance.
            parallelOptions.MaxDegreeOfParallelism = parallelOptionsProvider.GetMaxDegreeOfParallelism();
        }
        /// <summary>
        /// Hands the injected custom property service to the base class through its overridable
        /// property.
        /// </summary>
        protected override ICustomPropertyService CustomPropertyService => customPropertyService;

        /// <summary>
        /// Wraps the single job in a one-element list so it goes through the same cascade of child
        /// deletions, business id assignment and target cleanup as a batch.
        /// </summary>
        public override async Task<int> SaveAsync(ColorQuality colorQuality, CancellationToken cancellationToken)
        {
            return await SaveAsync(new List<ColorQuality>() { colorQuality }, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the sum of the counts reported by every child save, the base save and the target
        /// save. Each step is awaited before the next starts, so nothing runs concurrently. Order:
        /// collect removed child Oids from all jobs, delete recipes, measurement data, metadata,
        /// conditions and sequences, assign business ids, save the jobs, clear the jobs'
        /// deleted-item lists, delete previous targets. An exception in any step propagates out of
        /// this method; steps already awaited are not undone here.
        /// </summary>
        public override async Task<int> SaveAsync(IList<ColorQuality> colorQualities, CancellationToken cancellationToken)
        {
            // HashSets merge Oids across every job in the batch, so an Oid reported by two jobs is
            // loaded and deleted only once.
            var deletedTargets = new HashSet<Guid>();
            var deletedJobMeasurementRecipeOids = new HashSet<Guid>();
            var deletedMeasurementDataOids = new HashSet<Guid>();
            var deletedMeasurementMetaDataOids = new HashSet<Guid>();
            var deletedJobConditionOids = new HashSet<Guid>();
            var deletedJobSequenceOids = new HashSet<Guid>();

            foreach (var colorQuality in colorQualities)
            {
                // Previous targets are only collected at this point; their rows are deleted after
                // the jobs themselves have been saved.
                deletedTargets.UnionWith(colorQuality.PreviousJobTargets);
                deletedJobMeasurementRecipeOids.UnionWith(colorQuality.GetDeletedJobMeasurementRecipeOids());
                deletedMeasurementDataOids.UnionWith(colorQuality.GetDeletedMeasurementDataOids());
                deletedMeasurementMetaDataOids.UnionWith(colorQuality.GetDeletedMeasurementMetaDataOids());
                deletedJobConditionOids.UnionWith(colorQuality.GetDeletedConditionOids());
                // The condition and sequence collections are cleared only after their deleted Oids
                // have been copied into the sets above, keeping those Oids for the child deletes
                // below.
                colorQuality.Conditions.ClearDeletedEntities();
                deletedJobSequenceOids.UnionWith(colorQuality.GetDeletedJobSequenceOids());
                colorQuality.JobSequences.ClearDeletedEntities();
                // Sequences still in the collection but marked Deleted are collected as well and
                // removed from the collection, so the job save does not carry them. ToList
                // materializes them first, because removing while enumerating the Where would
                // change the collection during enumeration.
                var deletedSequences = colorQuality.JobSequences.Where(i => i.TrackingState == TrackingState.Deleted).ToList();
                deletedJobSequenceOids.UnionWith(deletedSequences.Select(i => i.Oid));
                foreach (var sequence in deletedSequences)
                {
                    colorQuality.JobSequences.Remove(sequence);
                }
                colorQuality.RemoveInvalidProperties();
            }
            // Accumulates the counts returned by every SaveAsync call that follows.
            var res = 0;
            // Each child type follows one pattern: skip when no Oid was collected, load the rows
            // by key, mark each Deleted and save them through that type's repository. Only rows
            // actually found are deleted, so an Oid with no row adds nothing to the count.
            if (deletedJobMeasurementRecipeOids.Count != 0)
            {
                var deletedRecipes = await jobMeasurementRecipeEf6Repository.GetByFilterAsync(new FilterSet(deletedJobMeasurementRecipeOids), cancellationToken).ConfigureAwait(false);
                foreach (var jobMeasurementRecipe in deletedRecipes)
                {
                    jobMeasurementRecipe.SetTrackingStateToDeleted();
                }
                res += await jobMeasurementRecipeEf6Repository.SaveAsync(deletedRecipes, cancellationToken).ConfigureAwait(false);
            }

            if (deletedMeasurementDataOids.Count != 0)
            {
                var deletedData = await jobMeasurementDataEf6Repository.GetByFilterAsync(new FilterSet(deletedMeasurementDataOids), cancellationToken).ConfigureAwait(false);
                foreach (var jobMeasurementData in deletedData)
                {
                    jobMeasurementData.SetTrackingStateToDeleted();
                }
                res += await jobMeasurementDataEf6Repository.SaveAsync(deletedData, cancellationToken).ConfigureAwait(false);
            }

            if (deletedMeasurementMetaDataOids.Count != 0)
            {
                var deletedMetaData = await jobMeasurementMetaDataEf6Repository.GetByFilterAsync(new FilterSet(deletedMeasurementMetaDataOids), cancellationToken).ConfigureAwait(false);
                foreach (var jmMetaData in deletedMetaData)
                {
                    jmMetaData.SetTrackingStateToDeleted();
                }
                res += await jobMeasurementMetaDataEf6Repository.SaveAsync(deletedMetaData, cancellationToken).ConfigureAwait(false);
            }

            if (deletedJobConditionOids.Count != 0)
            {
                // Conditions and sequences are loaded with their own filter set types built from
                // the Oid sets, rather than the plain FilterSet used for recipes, data and
                // metadata.
                var deletedConditions = await jobConditionEf6Repository.GetByFilterAsync(new JobConditionFilterSet(deletedJobConditionOids), cancellationToken).ConfigureAwait(false);
                foreach (var condition in deletedConditions)
                {
                    condition.SetTrackingStateToDeleted();
                }

                res += await jobConditionEf6Repository.SaveAsync(deletedConditions, cancellationToken).ConfigureAwait(false);
            }

            if (deletedJobSequenceOids.Count != 0)
            {
                var sequences = await jobSequenceEf6Repository.GetByFilterAsync(new JobSequenceFilterSet(deletedJobSequenceOids), cancellationToken).ConfigureAwait(false);
                foreach (var seq in sequences)
                {
                    seq.SetTrackingStateToDeleted();
                }

                res += await jobSequenceEf6Repository.SaveAsync(sequences, cancellationToken).ConfigureAwait(false);
            }

            // Business ids must be assigned before the base save so the new rows are written with
            // them. The database maximum is read once per batch and each further new job takes
            // the next number.
            int? nextBusinessId = null;
            // Example: three new jobs in a batch and a stored maximum of 41. The first job
            // triggers the lookup and gets 42, then 43 and 44 follow without further queries. Jobs
            // that already carry a BusinessId keep it and do not advance the counter.
            foreach (var colorQuality in colorQualities)
            {
                if (string.IsNullOrEmpty(colorQuality.BusinessId))
                {
                    // When the lookup fails it returns 0, so the new jobs of that batch are
                    // numbered 0, 1, 2 and so on.
                    var businessId = nextBusinessId ?? await GetNewBusinessIdAsync().ConfigureAwait(false);
                    nextBusinessId = businessId + 1;
                    // Also rewrites the job name when it contains the JobID key, so the new rows
                    // are written with the updated name.
                    SetBusinessId(colorQuality, businessId);
                }
            }

            // Runs only after every child deletion and the business id assignment; its count is
            // added to the running total.
            res += await base.SaveAsync(colorQualities, cancellationToken).ConfigureAwait(false);

            // Reached only when the base save returned; if it throws, the jobs keep their
            // deleted-item lists.
            foreach (var colorQuality in colorQualities)
            {
                colorQuality.ClearAllDeletedItemsAfterSuccessfulSave();
            }
            if (deletedTargets.Count != 0)
            {
                // The target Oids are loaded as primary keys through a JobSequenceFilterSet; each
                // target found is marked Deleted and saved, and its count joins the total.
                var filterSet = new JobSequenceFilterSet();
                filterSet.AddPrimaryKeys(deletedTargets);
                var deletedTargetObjects = await jobTargetEf6Repository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
                foreach (var target in deletedTargetObjects)
                {
                    target.SetTrackingStateToDeleted();
                }

                res += await jobTargetEf6Repository.SaveAsync(deletedTargetObjects, cancellationToken).ConfigureAwait(false);
            }
            return res;
        }

        /// <summary>
        /// Runs the async version on a thread-pool thread and blocks on Result, so any exception
        /// reaches the caller wrapped in an AggregateException.
        /// </summary>
        public override ColorQuality GetSingle(Guid id, CancellationToken cancellationToken)
        {
            return Task.Run(() => GetSingleAsync(id, cancellationToken)).Result;
        }

        /// <summary>
        /// Loads with the full include set, measurement and sequence paths together, and returns
        /// null when no row matches. A found job is wrapped in a one-element list so
        /// GetByFilterPostOperations applies the same post-load passes as a filtered query; which
        /// passes run depends on the ForNavigation value of the filter built from the id.
        /// </summary>
        public override async Task<ColorQuality> GetSingleAsync(Guid id, CancellationToken cancellationToken)
        {
            var colorQuality = await Repository.GetSingleAsync(cancellationToken, id, GetIncludesFull()).ConfigureAwait(false);
            if (colorQuality == null)
            {
                return null;
            }

            return GetByFilterPostOperations(new ColorQualityFilterSet(id),
                new List<ColorQuality> { colorQuality }).Single();
        }

        /// <summary>
        /// Creates a context on the read-only connection for this call and passes it to the
        /// repository; it is disposed when the method returns, after the optional sequence loading.
        /// The predicate is built asynchronously because access filtering may query folders first.
        /// </summary>
        public async Task<IList<ColorQuality>> GetByFilterAsync(ColorQualityFilterSet filter, CancellationToken cancellationToken)
        {
            using IColibriDbContext ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection);

            var predicateExpression = await GetCqPredicateExpressionAsync(filter, cancellationToken).ConfigureAwait(false);

            // Any SortDirection other than Ascending sorts descending.
            var sortAsc = filter.SortDirection == SortingDirectionEnum.Ascending;

            IList<ColorQuality> colorQualities;
            // Only the sort key expression differs between the cases; an unrecognized key falls
            // back to sorting by Name, like the Name case. SkipResults and MaxResults are passed
            // through for paging.
            switch (filter.SortKey)
            {
                case ColorQualitySortingKeyEnum.Name:
                    colorQualities = await Repository.GetByFilterAsync(cancellationToken, ctx, predicateExpression, GetIncludes(filter), c => c.Name, filter.SkipResults, filter.MaxResults, null, null, sortAsc).ConfigureAwait(false);
                    break;
                case ColorQualitySortingKeyEnum.Status:
                    colorQualities = await Repository.GetByFilterAsync(cancellationToken, ctx, predicateExpression, GetIncludes(filter), c => c.Status, filter.SkipResults, filter.MaxResults, null, null, sortAsc).ConfigureAwait(false);
                    break;
                case ColorQualitySortingKeyEnum.ModificationDate:
                    colorQualities = await Repository.GetByFilterAsync(cancellationToken, ctx, predicateExpression, GetIncludes(filter), c => c.ModificationDate, filter.SkipResults, filter.MaxResults, null, null, sortAsc).ConfigureAwait(false);
                    break;
                default:
                    colorQualities = await Repository.GetByFilterAsync(cancellationToken, ctx, predicateExpression, GetIncludes(filter), c => c.Name, filter.SkipResults, filter.MaxResults, null, null, sortAsc).ConfigureAwait(false);
                    break;
            }
            // Sequences are fetched separately only for full queries that set MaxJobSequences; in
            // that case GetIncludes left the sequence paths out of the main query, so without this
            // step those sequences would not be eager-loaded.
            if (!filter.ForNavigation)
            {
                if (filter.MaxJobSequences.HasValue)
                {
                    await LoadJobSequencesAsync(colorQualities, filter.MaxJobSequences, cancellationToken).ConfigureAwait(false);
                }                
            }
            return GetByFilterPostOperations(filter, colorQualities);
        }

        /// <summary>
        /// Marked UsedImplicitly for the JetBrains analyzer; it blocks on the async overload
        /// through Task.Run.
        /// </summary>
        [UsedImplicitly]
        public IList<ColorQuality> GetByFilter(ColorQualityFilterSet filter, CancellationToken cancellationToken)
        {
            return Task.Run(() => GetByFilterAsync(filter, cancellationToken), cancellationToken).Result;
        }
        
        /// <summary>
        /// Filters only by primary keys and names, passes no sort key or skip, and limits by
        /// MaxResults. Because the argument is typed FilterSet, the
        /// GetIncludes(ColorQualityFilterSet) overload in this class is not chosen here even when a
        /// ColorQualityFilterSet is passed at runtime.
        /// </summary>
        public override async Task<IList<ColorQuality>> GetByFilterAsync(FilterSet filter, CancellationToken cancellationToken)
        {
            using IColibriDbContext ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection);
            var predicateExpression = GetPredicateExpression(filter, cancellationToken);
            var list = await Repository.GetByFilterAsync<ColorQuality>(cancellationToken, ctx, predicateExpression, GetIncludes(filter), null, null, filter.MaxResults).ConfigureAwait(false);
            return GetByFilterPostOperations(filter, list);
        }

        /// <summary>
        /// Navigation results are returned as loaded apart from a debug log line. Full results get
        /// three passes in order: convenience properties, target measurement ordering, sequence
        /// classification fixes. Each pass is a separate Parallel.ForEach over the whole list, so
        /// one pass finishes for all jobs before the next starts. The same list instance is
        /// returned.
        /// </summary>
        private IList<ColorQuality> GetByFilterPostOperations(FilterSet filter, IList<ColorQuality> colorQualities)
        {
            if (filter.ForNavigation)
            {
                log.DebugFormat("GetByFilterAsync only ForNavigation {0}", filter);
            }
            else
            {
                SetConvenienceProperties(colorQualities);
                OrderTargetJobMeasurements(colorQualities);
                FixJobSequenceClassifications(colorQualities);
            }

            return colorQualities;
        }

        public override IList<ColorQuality> GetByFilter(FilterSet filter, CancellationToken cancellationToken)
        {
            return Task.Run(() => GetByFilterAsync(filter, cancellationToken), cancellationToken).Result;
        }

        /// <summary>
        /// Both overloads reuse the shared primary-key-and-name expressions; the quickSearch flag
        /// of the second is forwarded unchanged.
        /// </summary>
        protected override IList<Expression<Func<ColorQuality, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
        {
            return GetPrimaryKeyAndNameExpressions<ColorQuality>(filterSet);
        }

        protected override IList<Expression<Func<ColorQuality, bool>>> GetPredicateExpression(FilterSet filterSet, bool quickSearch, CancellationToken cancellationToken)
        {
            return GetPrimaryKeyAndNameExpressions<ColorQuality>(filterSet, quickSearch);
        }

        /// <summary>
        /// Starts from the key-and-name predicates and attaches every further criterion to that
        /// list. In quick search the business id, property, measurement property, status and
        /// assessment-group clauses go through AttachToExpressionsOr, otherwise through
        /// AttachToExpressionsAnd. Folder access, delta E, folder, date, template, SKU and
        /// original-standard clauses always go through AttachToExpressionsAnd. Absent criteria
        /// become constant predicates so the lists can be attached unconditionally.
        /// </summary>
        private async Task<IList<Expression<Func<ColorQuality, bool>>>> GetCqPredicateExpressionAsync(ColorQualityFilterSet filterSet, CancellationToken cancellationToken)
        {
            // Wildcard preparation works on the caller's filter object; BusinessIds is replaced in
            // place, so the prepared list stays on the filter after this call.
            if (filterSet.WildcardSearch)
            {
                filterSet.BusinessIds = PrepareWildcardSearch(filterSet.BusinessIds);
                PrepareWildcardSearch(filterSet.PropertyTypeIdValues);
                PrepareWildcardSearch(filterSet.MeasurementPropertyTypeIdValues);
            }

            // Quick search applies only when the filter asks for it and at least one of primary
            // keys, names, business ids or property values is set. Example: QuickSearch true with
            // only a folder set gives false, and every clause is then ANDed.
            var useQuickSearch = ((filterSet.PrimaryKeys != null || filterSet.Names != null || (filterSet.BusinessIds != null) || filterSet.PropertyTypeIdValues != null) && filterSet.QuickSearch);
            var predicateExpression = GetPredicateExpression(filterSet, useQuickSearch, cancellationToken);

            // Cancellation is checked between building stages; the expression construction itself
            // does not observe the token.
            cancellationToken.ThrowIfCancellationRequested();

            // A business id matches by PATINDEX when QuickSearch is set and by exact equality
            // otherwise; the choice sits inside the expression tree, while useQuickSearch is
            // handed to GetCollectionExpression.
            var whereClauseBid = GetCollectionExpression(
                filterSet.BusinessIds,
                (current, businessIdQuery) =>
                    current.Or(entity => filterSet.QuickSearch
                        ? SqlFunctions.PatIndex(businessIdQuery, entity.BusinessId) > 0
                        : entity.BusinessId == businessIdQuery),
                useQuickSearch);



            // A job matches when its FolderOid equals any of the given folder keys.
            var whereClauseFolderPk = GetCollectionExpression(
                filterSet.FolderPk,
                (current, folderPkQuery) =>
                    current.Or(entity => entity.FolderOid == folderPkQuery));

            cancellationToken.ThrowIfCancellationRequested();

            Expression<Func<ColorQuality, bool>> whereClauseSearchDeltaE;

            // The delta E clause is built only when all four values are present; otherwise an
            // always-true predicate leaves the AND chain unchanged.
            if (filterSet.L.HasValue && filterSet.a.HasValue && filterSet.b.HasValue && filterSet.DeltaE.HasValue)
            {
                var colorQualityParameter = Expression.Parameter(typeof(ColorQuality), "colorQuality");
                // Reflection picks Enumerable.Any<T>(IEnumerable<T>, Func<T, bool>) by its shape,
                // which excludes the one-argument Any<T>, and closes it over JobMeasurement.
                // Single throws if no overload or more than one has that shape.
                var anyJobMeasureMethod = typeof(Enumerable).GetMethods(
                    System.Reflection.BindingFlags.DeclaredOnly |
                    System.Reflection.BindingFlags.Static |
                    System.Reflection.BindingFlags.Public)
                    .Single(m => m.Name == "Any" &&
                     m.IsGenericMethodDefinition &&
                     m.IsStatic &&
                     m.GetGenericArguments().Length == 1 &&
                     m.GetParameters().Length == 2 &&
                     m.ReturnType == typeof(bool) &&
                     m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new Type[]
                        { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]),
                          typeof(Func<,>).MakeGenericType(m.GetGenericArguments()[0],typeof(bool))

                        }))
                    .MakeGenericMethod(typeof(JobMeasurement));

                var jobMeasurementParameter = Expression.Parameter(typeof(JobMeasurement), "jobMeasurement");
                // The same lookup, closed over JobMeasurementEvaluation for the innermost Any.
                var anyJobMeasureEvaluationMethod = typeof(Enumerable).GetMethods(
                    System.Reflection.BindingFlags.DeclaredOnly |
                    System.Reflection.BindingFlags.Static |
                    System.Reflection.BindingFlags.Public)
                    .Single(m => m.Name == "Any" &&
                     m.IsGenericMethodDefinition &&
                     m.IsStatic &&
                     m.GetGenericArguments().Length == 1 &&
                     m.GetParameters().Length == 2 &&
                     m.ReturnType == typeof(bool) &&
                     m.GetParameters().Select(p => p.ParameterType).SequenceEqual(new Type[]
                        { typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments()[0]),
                          typeof(Func<,>).MakeGenericType(m.GetGenericArguments()[0],typeof(bool))

                        }))
                    .MakeGenericMethod(typeof(JobMeasurementEvaluation));

                var jobMeasureEvaluationParameter = Expression.Parameter(typeof(JobMeasurementEvaluation), "jobMeasurementEvaluation");

                // lambda expression for sqrt((L*-L*)^2+(a*-a*)^2+(b*-b*)^2) <= DeltaE
                var conditionExpressionOnJobMeasureEvaluation = Expression.Lambda<Func<JobMeasurementEvaluation, bool>>(
                    Expression.AndAlso(
                        Expression.AndAlso(
                            Expression.AndAlso(
                                Expression.AndAlso(
                                    Expression.NotEqual(
                                        Expression.Property(jobMeasureEvaluationParameter, typeof(JobMeasurementEvaluation).GetMethod("get_CieL", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)),
                                        Expression.Constant(null, typeof(double?))),
                                    Expression.NotEqual(
                                        Expression.Property(jobMeasureEvaluationParameter, typeof(JobMeasurementEvaluation).GetMethod("get_CieA", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)),
                                        Expression.Constant(null, typeof(double?)))),
                                Expression.NotEqual(
                                    Expression.Property(jobMeasureEvaluationParameter, typeof(JobMeasurementEvaluation).GetMethod("get_CieB", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)),
                                    Expression.Constant(null, typeof(double?)))),
                            Expression.NotEqual(
                                Expression.Property(Expression.Constant(filterSet), typeof(ColorQualityFilterSet).GetMethod("get_DeltaE", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)),
                                Expression.Constant(null, typeof(double?)))),
                        Expression.LessThanOrEqual(
                            Expression.Add(
                                Expression.Add(
                                    Expression.Call(null, typeof(Math).GetMethod("Pow", new[] { typeof(double), typeof(double) }),
                                        Expression.Coalesce(
                                            Expression.Subtract(
                                                Expression.Property(jobMeasureEvaluationParameter, typeof(JobMeasurementEvaluation).GetMethod("get_CieL", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)),
                                                Expression.Property(Expression.Constant(filterSet), typeof(ColorQualityFilterSet).GetMethod("get_L", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))),
                                            Expression.Constant(0.0)),
                                        Expression.Constant(2.0)),
                                    Expression.Call(null, typeof(Math).GetMethod("Pow", new[] { typeof(double), typeof(double) }),
                                        Expression.Coalesce(
                                            Expression.Subtract(
                                                Expression.Property(jobMeasureEvaluationParameter, typeof(JobMeasurementEvaluation).GetMethod("get_CieA", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)),
                                                Expression.Property(Expression.Constant(filterSet), typeof(ColorQualityFilterSet).GetMethod("get_a", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))),
                                            Expression.Constant(0.0)),
                                        Expression.Constant(2.0))),
                                Expression.Call(null, typeof(Math).GetMethod("Pow", new[] { typeof(double), typeof(double) }),
                                    Expression.Coalesce(
                                        Expression.Subtract(
                                            Expression.Property(jobMeasureEvaluationParameter, typeof(JobMeasurementEvaluation).GetMethod("get_CieB", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)),
                                            Expression.Property(Expression.Constant(filterSet), typeof(ColorQualityFilterSet).GetMethod("get_b", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))),
                                        Expression.Constant(0.0)),
                                    Expression.Constant(2.0))),
                            Expression.Call(null, typeof(Math).GetMethod("Pow", new[] { typeof(double), typeof(double) }),
                                Expression.Convert(
                                    Expression.Property(Expression.Constant(filterSet), typeof(ColorQualityFilterSet).GetMethod("get_DeltaE", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)), typeof(double)),
                                Expression.Constant(2.0)))),
                    jobMeasureEvaluationParameter);

                // A measurement matches when any of its JobMeasurementEvaluations passes the
                // distance test.
                var conditionExpressionOnJobMeasure = Expression.Lambda<Func<JobMeasurement, bool>>(
                                Expression.Call(null, anyJobMeasureEvaluationMethod,
                                Expression.Property(jobMeasurementParameter, typeof(JobMeasurement).GetMethod("get_JobMeasurementEvaluations", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)),
                                conditionExpressionOnJobMeasureEvaluation),
                                jobMeasurementParameter);

                // A job matches when any measurement of its Target matches; Measurements is read
                // through AbstractJobSequence's getter. Sequences in JobSequences are not searched
                // by this clause.
                var conditionExpressionOnColorQuality = Expression.Lambda<Func<ColorQuality, bool>>(
                    Expression.Call(null, anyJobMeasureMethod,
                    Expression.Property(
                        Expression.Property(colorQualityParameter, typeof(ColorQuality).GetMethod("get_Target", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)),
                        typeof(AbstractJobSequence).GetMethod("get_Measurements", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
                    , conditionExpressionOnJobMeasure), colorQualityParameter);

                whereClauseSearchDeltaE = conditionExpressionOnColorQuality;
            }
            else
            {
                // PredicateBuilder.New(true) is an always-true predicate, the neutral member for
                // an AND; New(false) below is the neutral member for an OR.
                whereClauseSearchDeltaE = PredicateBuilder.New<ColorQuality>(true);
            }


            // Both property clauses depend on useQuickSearch and WildcardSearch; see the two
            // helpers for their four variants.
            var whereClausePropertyTypeIdValues = GetWhereClausePropertyTypeIdValues(filterSet, useQuickSearch);
            var whereClauseMeasurementPropertyTypeIdValues = GetWhereClauseMeasurementPropertyTypeIdValues(filterSet, useQuickSearch);

            cancellationToken.ThrowIfCancellationRequested();

            Expression<Func<ColorQuality, bool>> whereClauseModificationDateBefore;
            // The before bound is inclusive (<=) and the after bound below is exclusive (>), so
            // two windows sharing a boundary date count a row in exactly one of them. A row whose
            // ModificationDate is null fails both clauses.
            if (filterSet.ModificationDateBefore is not null)
            {
                var parameter = Expression.Parameter(typeof(ColorQuality), "colorQuality");

                // colorQuality => colorQuality.ModificationDate != null && colorQuality.ModificationDate <= filterSet.ModificationDateBefore
                whereClauseModificationDateBefore = Expression.Lambda<Func<ColorQuality, bool>>(
                    Expression.AndAlso(
                        Expression.NotEqual(
                            Expression.Property(parameter, typeof(ColorQuality).GetMethod("get_ModificationDate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)),
                            Expression.Constant(null, typeof(DateTime?))
                        ),
                        Expression.LessThanOrEqual(
                            Expression.Property(parameter, typeof(ColorQuality).GetMethod("get_ModificationDate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)),
                            Expression.Property(Expression.Constant(filterSet), typeof(ColorQualityFilterSet).GetMethod("get_ModificationDateBefore", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
                        )
                    ), parameter
                );
            }
            else
            {
                whereClauseModificationDateBefore = PredicateBuilder.New<ColorQuality>(true);
            }

            Expression<Func<ColorQuality, bool>> whereClauseModificationDateAfter;
            if (filterSet.ModificationDateAfter is not null)
            {
                var parameter = Expression.Parameter(typeof(ColorQuality), "colorQuality");

                // colorQuality => colorQuality.ModificationDate != null && colorQuality.ModificationDate > filterSet.ModificationDateAfter
                whereClauseModificationDateAfter = Expression.Lambda<Func<ColorQuality, bool>>(
                    Expression.AndAlso(
                        Expression.NotEqual(
                            Expression.Property(parameter, typeof(ColorQuality).GetMethod("get_ModificationDate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)),
                            Expression.Constant(null, typeof(DateTime?))
                        ),
                        Expression.GreaterThan(
                            Expression.Property(parameter, typeof(ColorQuality).GetMethod("get_ModificationDate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)),
                            Expression.Property(Expression.Constant(filterSet), typeof(ColorQualityFilterSet).GetMethod("get_ModificationDateAfter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
                        )
                    ), parameter
                );
            }
            else
            {
                whereClauseModificationDateAfter = PredicateBuilder.New<ColorQuality>(true);
            }

            // Creation date bounds follow the same inclusive-before and exclusive-after rule,
            // written as plain lambdas without the explicit null check.
            Expression<Func<ColorQuality, bool>> whereClauseCreationDateBefore = filterSet.CreationDateBefore.HasValue ?
                colorQuality => colorQuality.CreationDate <= filterSet.CreationDateBefore
                : PredicateBuilder.New<ColorQuality>(true);

            Expression<Func<ColorQuality, bool>> whereClauseCreationDateAfter = filterSet.CreationDateAfter.HasValue ?
                colorQuality => colorQuality.CreationDate > filterSet.CreationDateAfter :
                PredicateBuilder.New<ColorQuality>(true);


            // A job without a ClassicDesignOid is compared as Guid.Empty, so it matches only when
            // the SKU list contains Guid.Empty.
            Expression<Func<ColorQuality, bool>> whereClauseSkuOids = filterSet.SkuOids != null ?
                colorQuality => filterSet.SkuOids.Contains(colorQuality.ClassicDesignOid ?? Guid.Empty) :
                PredicateBuilder.New<ColorQuality>(true);


            // Only the Target's measurements are searched. Color standards without an
            // OriginalStandardOid map to Guid.Empty and are filtered out, so Guid.Empty in the
            // filter list never matches here.
            Expression<Func<ColorQuality, bool>> whereClauseOriginalColorStandardOids = filterSet.OriginalColorStandardOids != null ?
                colorQuality => colorQuality.Target.Measurements.Select(m => m.ColorStandard.OriginalStandardOid ?? Guid.Empty).Where(oid => oid != Guid.Empty).Any(oid => filterSet.OriginalColorStandardOids.Contains(oid)) :
                PredicateBuilder.New<ColorQuality>(true);

            // A job matches when its ColorQualityReportTemplateOid equals any listed template Oid.
            var whereClauseColorQualityReportTemplateOid = GetCollectionExpression(
                filterSet.ColorQualityReportTemplateOids,
                (current, colorQualityReportTemplateOidQuery) =>
                    current.Or(entity => entity.ColorQualityReportTemplateOid == colorQualityReportTemplateOidQuery));

            // With statuses given, a job matches when its CurrentStatusType is listed. With a null
            // or empty list the fallback is always-false in quick search and always-true
            // otherwise, the neutral values for the OR and AND joins below; the assessment-group
            // clause uses the same rule.
            Expression<Func<ColorQuality, bool>> whereClauseColorQualityJobStatuses = filterSet.ColorQualityJobStatuses != null && filterSet.ColorQualityJobStatuses.Count > 0 ?
                colorQuality => filterSet.ColorQualityJobStatuses.Contains(colorQuality.CurrentStatusType) :
                useQuickSearch ? PredicateBuilder.New<ColorQuality>(false) : PredicateBuilder.New<ColorQuality>(true);


            Expression<Func<ColorQuality, bool>> whereClauseAssessmentGroupTypes = filterSet.AssessmentGroupTypes != null && filterSet.AssessmentGroupTypes.Count > 0 ?
                            colorQuality => filterSet.AssessmentGroupTypes.Contains(colorQuality.AssessmentGroupTypeEnum) :
                            useQuickSearch ? PredicateBuilder.New<ColorQuality>(false) : PredicateBuilder.New<ColorQuality>(true);

            // These five clauses join the key-and-name predicates already in the list: through
            // AttachToExpressionsOr in quick search, so any one of them can match, and through
            // AttachToExpressionsAnd otherwise.
            if (useQuickSearch)
            {
                AttachToExpressionsOr(ref predicateExpression,
                   whereClauseBid,
                   whereClausePropertyTypeIdValues,
                   whereClauseMeasurementPropertyTypeIdValues,
                   whereClauseColorQualityJobStatuses,
                   whereClauseAssessmentGroupTypes);
            }
            else
            {
                AttachToExpressionsAnd(ref predicateExpression,
                    whereClauseBid,
                    whereClausePropertyTypeIdValues,
                    whereClauseMeasurementPropertyTypeIdValues,
                    whereClauseColorQualityJobStatuses,
                    whereClauseAssessmentGroupTypes);
            }

            cancellationToken.ThrowIfCancellationRequested();

            //User group handling
            Expression<Func<ColorQuality, bool>> whereClauseUserGroupFolderPk = PredicateBuilder.New<ColorQuality>(true);

            if (filterSet.UserGroups != null)//users without a usergroup cannot access folders
            {
                // A non-null UserGroups starts from always-false, so an empty list, or a lookup
                // that finds no folder, excludes every job. A null UserGroups keeps the
                // always-true clause and applies no folder restriction.
                whereClauseUserGroupFolderPk = PredicateBuilder.New<ColorQuality>(false);

                if (filterSet.UserGroups.Count > 0)
                {
                    // Folders are looked up in navigation mode, limited to the ColorQuality folder
                    // type, with both the current principal's claim groups and the filter's groups
                    // added.
                    var folderFilter = new FolderFilterSet();
                    folderFilter.ForNavigation = true;
                    folderFilter.AddFolderTypes(FolderType.ColorQuality);
                    folderFilter.AddUserGroups(colibriClaimsPrincipalProvider.ClaimsPrincipal.UserGroupsFromClaims());
                    folderFilter.AddUserGroups(filterSet.UserGroups);
                    var folders = await folderRepository.GetByFilterAsync(folderFilter, cancellationToken).ConfigureAwait(false);

                    if (folders.Count > 0)
                    {
                        // Each accessible folder adds one OR on FolderOid; folder is the Aggregate
                        // lambda's own parameter, so each OR keeps its own Oid. Example: folders
                        // f1 and f2 give false OR FolderOid == f1 OR FolderOid == f2.
                        whereClauseUserGroupFolderPk = folders.ToList().Aggregate(whereClauseUserGroupFolderPk, (current, folder) =>
                                            current.Or(colorQuality => colorQuality.FolderOid == folder.Oid));
                    }
                }
            }

            cancellationToken.ThrowIfCancellationRequested();

            // These clauses always join with AND, whether or not quick search is in use; absent
            // criteria were set to always-true above.
            AttachToExpressionsAnd(ref predicateExpression,
                whereClauseUserGroupFolderPk,
                whereClauseSearchDeltaE,
                whereClauseFolderPk,
                whereClauseModificationDateBefore, whereClauseModificationDateAfter, whereClauseColorQualityReportTemplateOid, whereClauseCreationDateBefore, whereClauseCreationDateAfter, whereClauseSkuOids, whereClauseOriginalColorStandardOids);

            return predicateExpression;
        }

        /// <summary>
        /// Four variants from two flags: in quick search the per-entry clauses are ORed and true is
        /// passed to GetCollectionAndExpression, otherwise they are ANDed and false is passed. An
        /// entry matches when any of the job's Properties has the entry's PropertyTypeId and the
        /// value test passes. Wildcard search also accepts a PATINDEX match for Text, STRING and
        /// LongText data types; other types still need an exact value. Example: entries A="red" and
        /// B="5" without quick search need both properties on the job.
        /// </summary>
        private Expression<Func<ColorQuality, bool>> GetWhereClausePropertyTypeIdValues(ColorQualityFilterSet filterSet, bool useQuickSearch)
        {
            var whereClausePropertyTypeIdValues = useQuickSearch
                    ? (filterSet.WildcardSearch
                        ? GetCollectionAndExpression(filterSet.PropertyTypeIdValues, (current, propertyTypeIdValue) => current.Or(
                            colorQuality => colorQuality.Properties.Any(property => property.PropertyTypeId == propertyTypeIdValue.Key && (
                                            (property.PropertyTypeId == propertyTypeIdValue.Key) && (property.PropertyValue == propertyTypeIdValue.Value || (
                                                (property.PropertyType.DataType == PropertyDataType.Text
                                              || property.PropertyType.DataType == PropertyDataType.STRING
                                              || property.PropertyType.DataType == PropertyDataType.LongText)
                                                    && SqlFunctions.PatIndex(propertyTypeIdValue.Value, property.PropertyValue) > 0)
                                            )
                                          )
                            )), true)
                        : GetCollectionAndExpression(filterSet.PropertyTypeIdValues, (current, propertyTypeIdValue) => current.Or(
                           colorQuality => colorQuality.Properties.Any(property => property.PropertyTypeId == propertyTypeIdValue.Key && property.PropertyValue == propertyTypeIdValue.Value
                                           )), true))
                    : (filterSet.WildcardSearch
                        ? GetCollectionAndExpression(filterSet.PropertyTypeIdValues, (current, propertyTypeIdValue) => current.And(
                            colorQuality => colorQuality.Properties.Any(property => property.PropertyTypeId == propertyTypeIdValue.Key && (
                                            (property.PropertyTypeId == propertyTypeIdValue.Key) && (property.PropertyValue == propertyTypeIdValue.Value || (
                                                (property.PropertyType.DataType == PropertyDataType.Text
                                              || property.PropertyType.DataType == PropertyDataType.STRING
                                              || property.PropertyType.DataType == PropertyDataType.LongText)
                                                    && SqlFunctions.PatIndex(propertyTypeIdValue.Value, property.PropertyValue) > 0)
                                            )
                                          )
                            )), false)
                        : GetCollectionAndExpression(filterSet.PropertyTypeIdValues, (current, propertyTypeIdValue) => current.And(
                           colorQuality => colorQuality.Properties.Any(property => property.PropertyTypeId == propertyTypeIdValue.Key && property.PropertyValue == propertyTypeIdValue.Value
                                           )), false));
            return whereClausePropertyTypeIdValues;
        }

        /// <summary>
        /// The same four variants as the job property clause, but the property is searched in every
        /// measurement of every sequence in JobSequences; the Target's measurements are not
        /// searched here.
        /// </summary>
        private Expression<Func<ColorQuality, bool>> GetWhereClauseMeasurementPropertyTypeIdValues(ColorQualityFilterSet filterSet, bool useQuickSearch)
        {
            var whereClausePropertyTypeIdValues = useQuickSearch
                    ? (filterSet.WildcardSearch
                        ? GetCollectionAndExpression(filterSet.MeasurementPropertyTypeIdValues, (current, propertyTypeIdValue) => current.Or(
                            cq => cq.JobSequences.Any(sequence => sequence.Measurements.Any(measurement => measurement.Properties.Any(property => property.PropertyTypeId == propertyTypeIdValue.Key && (
                                            (property.PropertyTypeId == propertyTypeIdValue.Key) && (property.PropertyValue == propertyTypeIdValue.Value || (
                                                (property.PropertyType.DataType == PropertyDataType.Text
                                              || property.PropertyType.DataType == PropertyDataType.STRING
                                              || property.PropertyType.DataType == PropertyDataType.LongText)
                                                    && SqlFunctions.PatIndex(propertyTypeIdValue.Value, property.PropertyValue) > 0)
                                            )
                                          )
                            )))), true)
                        : GetCollectionAndExpression(filterSet.MeasurementPropertyTypeIdValues, (current, propertyTypeIdValue) => current.Or(
                           cq => cq.JobSequences.Any(sequence => sequence.Measurements.Any(measurement => measurement.Properties.Any(property => property.PropertyTypeId == propertyTypeIdValue.Key && property.PropertyValue == propertyTypeIdValue.Value)))
                                           ), true))
                    : (filterSet.WildcardSearch
                        ? GetCollectionAndExpression(filterSet.MeasurementPropertyTypeIdValues, (current, propertyTypeIdValue) => current.And(
                            cq => cq.JobSequences.Any(sequence => sequence.Measurements.Any(measurement => measurement.Properties.Any(property => property.PropertyTypeId == propertyTypeIdValue.Key && (
                                            (property.PropertyTypeId == propertyTypeIdValue.Key) && (property.PropertyValue == propertyTypeIdValue.Value || (
                                                (property.PropertyType.DataType == PropertyDataType.Text
                                              || property.PropertyType.DataType == PropertyDataType.STRING
                                              || property.PropertyType.DataType == PropertyDataType.LongText)
                                                    && SqlFunctions.PatIndex(propertyTypeIdValue.Value, property.PropertyValue) > 0)
                                            )
                                          )
                            )))), false)
                        : GetCollectionAndExpression(filterSet.MeasurementPropertyTypeIdValues, (current, propertyTypeIdValue) => current.And(
                           cq => cq.JobSequences.Any(sequence => sequence.Measurements.Any(measurement => measurement.Properties.Any(property => property.PropertyTypeId == propertyTypeIdValue.Key && property.PropertyValue == propertyTypeIdValue.Value)))
                                           ), false));
            return whereClausePropertyTypeIdValues;
        }

        /// <summary>
        /// Union compares expressions by reference, and the two arrays hold distinct lambda
        /// instances, so the result holds all 18 measurement paths followed by all 8 sequence
        /// paths.
        /// </summary>
        protected override Expression<Func<ColorQuality, object>>[] GetIncludesFull()
        {
            return GetMeasurementIncludes().Union(GetIncludesSequences()).ToArray();
        }

        /// <summary>
        /// Covers the Target's metadata, evaluations, images and every measurement's children, the
        /// Substrate's single measurement and its children, the job's Properties and Settings,
        /// conditions down to their limits' custom attributes, and JobEvaluations. A Select inside
        /// a path walks into collection elements, the EF6 form for nested includes.
        /// </summary>
        private Expression<Func<ColorQuality, object>>[] GetMeasurementIncludes()
        {
            return new Expression<Func<ColorQuality, object>>[]
            {
            colorQuality => colorQuality.Target.JobSequenceMetaData,
            colorQuality => colorQuality.Target.JobSequenceEvaluations,
            colorQuality => colorQuality.Target.Measurements.Select(jm => jm.Properties),
            colorQuality => colorQuality.Target.Measurements.Select(jm => jm.ColorStandard),
            colorQuality => colorQuality.Target.Measurements.Select(jm => jm.JobMeasurementData),
            colorQuality => colorQuality.Target.Measurements.Select(jm => jm.JobMeasurementMetaData),
            colorQuality => colorQuality.Target.Measurements.Select(jm => jm.JobMeasurementEvaluations),
            colorQuality => colorQuality.Target.Measurements.Select(jm => jm.MeasurementRecipe.Ingredients),
            colorQuality => colorQuality.Target.Images,

            colorQuality => colorQuality.Substrate.Measurement,
            colorQuality => colorQuality.Substrate.Measurement.ColorStandard,
            colorQuality => colorQuality.Substrate.Measurement.JobMeasurementData,
            colorQuality => colorQuality.Substrate.Measurement.JobMeasurementMetaData,
            colorQuality => colorQuality.Substrate.Measurement.JobMeasurementEvaluations,

            colorQuality => colorQuality.Properties,
            colorQuality => colorQuality.Settings,

            colorQuality => colorQuality.Conditions.Select(condition => condition.QcColorQualityLimits.Select(qcColorQualityLimit => qcColorQualityLimit.CustomAttribute)),
            colorQuality => colorQuality.JobEvaluations
            };
        }

        /// <summary>
        /// Paths for each sequence's measurements and their children plus the sequences' metadata
        /// and evaluations; left out when MaxJobSequences is set, where LoadJobSequencesAsync
        /// fetches sequences instead.
        /// </summary>
        private Expression<Func<ColorQuality, object>>[] GetIncludesSequences()
        {
            return new Expression<Func<ColorQuality, object>>[]
            {
            colorQuality => colorQuality.JobSequences.Select(jobSequence => jobSequence.Measurements.Select(jm => jm.Properties)),
            colorQuality => colorQuality.JobSequences.Select(jobSequence => jobSequence.Measurements.Select(jm => jm.ColorStandard)),
            colorQuality => colorQuality.JobSequences.Select(jobSequence => jobSequence.Measurements.Select(jm => jm.JobMeasurementData)),
            colorQuality => colorQuality.JobSequences.Select(jobSequence => jobSequence.Measurements.Select(jm => jm.JobMeasurementMetaData)),
            colorQuality => colorQuality.JobSequences.Select(jobSequence => jobSequence.Measurements.Select(jm => jm.JobMeasurementEvaluations)),
            colorQuality => colorQuality.JobSequences.Select(jobSequence => jobSequence.Measurements.Select(jm => jm.MeasurementRecipe.Ingredients)),
            colorQuality => colorQuality.JobSequences.Select(jobSequence => jobSequence.JobSequenceMetaData),
            colorQuality => colorQuality.JobSequences.Select(jobSequence => jobSequence.JobSequenceEvaluations)
            };
        }

        /// <summary>
        /// Navigation queries load either the navigation include set, when custom properties are
        /// excluded, or only Properties. Full queries with MaxJobSequences set take only the
        /// measurement paths; every other query takes the full set. Example: ForNavigation false
        /// and MaxJobSequences 5 give the 18 measurement paths, and sequences come later.
        /// </summary>
        private Expression<Func<ColorQuality, object>>[] GetIncludes(ColorQualityFilterSet filterSet)
        {
            if (filterSet.ForNavigation)
            {
                return filterSet.ExcludeCustomProperties
                    ? GetIncludesForNavigation()
                    : new Expression<Func<ColorQuality, object>>[]{ colorQuality => colorQuality.Properties };
            }

            if (filterSet.MaxJobSequences.HasValue)
            {
                return GetMeasurementIncludes();
            }

            return GetIncludesFull();
        }

        /// <summary>
        /// Builds the same predicates as the filtered load, including the folder lookup and any
        /// wildcard preparation of the filter, then counts without sorting, paging, includes or an
        /// explicit context.
        /// </summary>
        public async Task<int> CountAsync(ColorQualityFilterSet filterSet, CancellationToken cancellationToken)
        {
            var predicateExpression = await GetCqPredicateExpressionAsync(filterSet, cancellationToken).ConfigureAwait(false);
            return await Repository.CountAsync(cancellationToken, predicateExpression).ConfigureAwait(false);
        }

        /// <summary>
        /// Blocks on CountAsync through Task.Run; exceptions surface wrapped in an
        /// AggregateException.
        /// </summary>
        public int Count(ColorQualityFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        #region Helper methods

        /// <summary>
        /// Each helper runs the entity's own method for every job in parallel up to the shared
        /// limit, so these entity methods must not touch state shared between jobs.
        /// </summary>
        private void SetConvenienceProperties(IEnumerable<ColorQuality> colorQualities)
        {
            Parallel.ForEach(colorQualities, parallelOptions, cq => { cq.SetConvenienceProperties(); });
        }

        private void OrderTargetJobMeasurements(IEnumerable<ColorQuality> colorQualities)
        {
            Parallel.ForEach(colorQualities, parallelOptions, cq => { cq.OrderTargetJobMeasurements(); });
        }

        private void FixJobSequenceClassifications(IEnumerable<ColorQuality> colorQualities)
        {
            Parallel.ForEach(colorQualities, parallelOptions, cq => { cq.FixJobSequenceClassifications(); });
        }

        /// <summary>
        /// Stores the number as a decimal string, so 42 becomes "42". When the path builder finds
        /// the JobID key in the name, the key is replaced in a StringBuilder copy and the result is
        /// written back; names without the key are left unchanged.
        /// </summary>
        private void SetBusinessId(ColorQuality colorQuality, int businessId)
        {
            colorQuality.BusinessId = businessId.ToString();
            var name = new StringBuilder(colorQuality.Name);
            if (pathBuilderService.ContainsKey(name, "JobID"))
            {
                pathBuilderService.ReplaceJobId(name, colorQuality.BusinessId);
                colorQuality.Name = name.ToString();
            }
        }

        /// <summary>
        /// Opens its own context on the read-only connection, reads the largest BusinessId that
        /// converts to int, and returns it plus one. No convertible value yields null and a first
        /// id of 1. Example: stored ids "7", "41" and "abc" give 41 and return 42. Any exception is
        /// logged at debug level and 0 is returned, which the caller uses as an ordinary id.
        /// </summary>
        private async Task<int> GetNewBusinessIdAsync(CancellationToken ct = default)
        {
            try
            {
                var selectQuery = GetNewIdQuery();

                int? maxId = null;
                using var context = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection);
                using var command = context.Database.Connection.CreateCommand();
                command.CommandText = selectQuery;
                await context.Database.Connection.OpenAsync(ct).ConfigureAwait(false);
                using var result = command.ExecuteReader();
                // MAX always returns one row; its value is DBNull when no row holds a convertible
                // BusinessId.
                if (result.Read())
                {
                    maxId = result.IsDBNull(0) ? null : result.GetInt32(0);
                }
                return (maxId ?? 0) + 1;
            }
            catch (Exception e)
            {
                log.DebugFormat("Could not create new ID.", e);
                return 0;
            }
        }

        /// <summary>
        /// The table name is built from the default schema constant and the fixed ColorQuality
        /// name. TRY_CAST turns non-numeric BusinessId values into NULL, which MAX ignores instead
        /// of failing the query.
        /// </summary>
        private static String GetNewIdQuery()
        {
            var dbTable = $"[{DbSchema.DefaultSchema}].[{"ColorQuality"}]";
            var selectQuery = "SELECT MAX(TRY_CAST(BusinessId AS int)) FROM " + dbTable;
            return selectQuery;
        }

        #endregion

        /// <summary>
        /// Runs one sequence query per job, one after another, each restricted to the job's Oid and
        /// capped by MaxSequences, and appends the results to the job's JobSequences with AddRange.
        /// Called only for full queries with MaxJobSequences set, whose main query left sequence
        /// includes out.
        /// </summary>
        private async Task LoadJobSequencesAsync(IList<ColorQuality> colorQualities, int? maxJobSequences,  CancellationToken ct)
        {
            foreach (var colorQuality in colorQualities)
            {
               var sequenceFilter = new JobSequenceFilterSet();
               sequenceFilter.AddColorQualityOid(colorQuality.Oid);
               sequenceFilter.MaxSequences = maxJobSequences;

               var jobSequences = colorQuality.JobSequences;
               var sequences = await jobSequenceEf6Repository.GetByFilterAsync(sequenceFilter, ct);
               jobSequences.AddRange(sequences);
            }
        }
    }
}
