/*
 * Reads, counts and saves job entities through Entity Framework 6: it turns filter sets into LINQ
 * predicates, queries jobs with a chosen set of includes, and then loads related data. Each read
 * opens a context on the read-only connection. Unless navigation-only results are requested, it
 * then loads results, limit holders and slots through other repositories on that same context,
 * followed by report-settings relations; custom properties are loaded last. The job filter
 * combines folder, folder type, user group, id or name, physical sample, creation and modification
 * date, contrast-range and color-distance criteria. The last two are built by hand as expression
 * trees over a job's results, once per sample kind the filter selects. Saves store report-settings
 * relations before the jobs; list saves also wrap the base save between preparing and
 * post-processing the jobs' results.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.SqlServer;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using static Selratia.Domain.Constants.FolderType;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.Ef6Persistence.Context;
using Selratia.Persistence.Ef6Persistence.Interfaces;
using LinqKit;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

/// <summary>
/// Job repository on top of Ef6RepositoryBase&lt;JobBase&gt;: the base runs the generic query and
/// save calls, and this class supplies job predicates, include sets and the follow-up loads that
/// fill in related data.
/// </summary>
public class JobEf6Repository : Ef6RepositoryBase<JobBase>, IJobRepository
{
    /// <summary>
    /// Loads a job's results on the caller's context during reads, and prepares and post-processes
    /// results around list saves.
    /// </summary>
    private readonly ResultEf6Repository resultRepository;

    /// <summary>
    /// Queried with a SampleFilterSet keyed by job folder ids in LoadLimitHolderAsync; the returned
    /// list itself is not kept.
    /// </summary>
    private readonly StandardEf6Repository standardEf6Repository;

    /// <summary>
    /// Queried with the slot keys of the loaded jobs in LoadSlotAsync; skipped when no job has a
    /// slot.
    /// </summary>
    private readonly SlotEf6Repository slotEf6Repository;

    /// <summary>
    /// Loads report-settings relations for read jobs and saves them ahead of the jobs themselves.
    /// </summary>
    private readonly IReportSettingsRelationService<JobBase> jobBaseReportSettingsRelationService;

    /// <summary>
    /// Source of the read-only connection every read in this class opens its own context on;
    /// CountAsync does not use it.
    /// </summary>
    private readonly IUserDbConnection userDbConnection;

    /// <summary>
    /// Used both directly, as the last step of each read, and through the CustomPropertyService
    /// override by the base class.
    /// </summary>
    private readonly ICustomPropertyService customPropertyService;

    /// <summary>
    /// All collaborators come in through the constructor; entityRepository goes to the base class,
    /// which exposes it as Repository.
    /// </summary>
    public JobEf6Repository(IEntityRepository<JobBase, Guid> entityRepository, ResultEf6Repository resultRepository, IReportSettingsRelationService<JobBase> jobBaseReportSettingsRelationService,
        StandardEf6Repository standardEf6Repository, SlotEf6Repository slotEf6Repository, ICustomPropertyService customPropertyService, IUserDbConnection userDbConnection) :
        base(entityRepository)
    {
        this.resultRepository = resultRepository;
        this.jobBaseReportSettingsRelationService = jobBaseReportSettingsRelationService;
        this.standardEf6Repository = standardEf6Repository;
        this.slotEf6Repository = slotEf6Repository;
        this.customPropertyService = customPropertyService;
        this.userDbConnection = userDbConnection;
    }

    /// <summary>
    /// Hands the same custom property service to Ef6RepositoryBase so base-class operations use the
    /// instance this repository uses.
    /// </summary>
    protected override ICustomPropertyService CustomPropertyService => customPropertyService;

    /// <summary>
    /// Generic filter read. Because filterSet is statically typed FilterSet, the FilterSet overload
    /// of GetPredicateExpression is chosen, so job-only criteria (colors, dates, user groups) are
    /// not applied even if a JobFilterSet is passed in.
    /// </summary>
    public override async Task<IList<JobBase>> GetByFilterAsync(FilterSet filterSet, CancellationToken cancellationToken)
    {
        using IColibriDbContext ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection);

        {
            // The jobs are queried on ctx, and the loaders below run on ctx as well, so they all
            // work with the context that holds these jobs. MaxResults caps the row count; the null
            // arguments leave the remaining query options unset.
            var jobs = await Repository.GetByFilterAsync<JobBase>(cancellationToken, ctx, GetPredicateExpression(filterSet, cancellationToken), GetIncludes(filterSet), null, null, filterSet.MaxResults, null, null, false).ConfigureAwait(false);

            // Navigation reads stop after the main query and skip every related-data load; custom
            // properties are still handled below.
            if (!filterSet.ForNavigation)
            {
                // Unlike the JobFilterSet overload, there is no ExcludeResults switch here and no
                // early return on an empty job list.
                await LoadResultsAsync(ctx, jobs, cancellationToken).ConfigureAwait(false);
                // The service returns a list that replaces jobs, so the later loaders and the
                // return value use its output, not the original query list.
                jobs = await jobBaseReportSettingsRelationService.LoadReportSettingsRelationAsync(jobs, cancellationToken).ConfigureAwait(false);
                // These two awaits carry no ConfigureAwait(false), unlike the calls around them.
                await LoadLimitHolderAsync(ctx, jobs, cancellationToken);
                await LoadSlotAsync(ctx, jobs, cancellationToken);
            }

            // When custom properties are loaded, the service's returned list is the result;
            // otherwise the job list itself is returned.
            if (!filterSet.ExcludeCustomProperties)
            {
                // ExcludePrivateCustomProperties is forwarded so the caller decides whether
                // private properties are loaded.
                return await customPropertyService.LoadCustomPropertiesAsync(jobs.ToList(), filterSet.ExcludePrivateCustomProperties, cancellationToken).ConfigureAwait(false);
            }

            return jobs;
        }
    }

    /// <summary>
    /// The job is loaded with all its includes. When no job exists, null is returned without
    /// running the loaders.
    /// </summary>
    public override async Task<JobBase> GetSingleAsync(Guid id, CancellationToken cancellationToken)
    {
        using IColibriDbContext ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection);

        // Full includes are always used here; no filter set exists to narrow them.
        var job = await Repository.GetSingleAsync(cancellationToken, ctx, id, GetIncludesFull()).ConfigureAwait(false);

        if (job == null)
        {
            return null;
        }

        // The single-job wrapper puts the job in a one-element list and runs the list loader.
        await LoadResultsAsync(ctx, job, cancellationToken).ConfigureAwait(false);

        // The job is replaced by the instance the service returns, and the later steps work on
        // that instance.
        job = await jobBaseReportSettingsRelationService.LoadReportSettingsRelationAsync(job, cancellationToken).ConfigureAwait(false);

        // The job is wrapped in a collection expression because the limit-holder and slot loaders
        // take sequences.
        await LoadLimitHolderAsync(ctx, [job], cancellationToken);
        await LoadSlotAsync(ctx, [job], cancellationToken);

        // Passing false means private custom properties are not excluded for a single-job read.
        return await customPropertyService.LoadCustomPropertyAsync(job, false, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Loads every job with full includes and all follow-up data; no navigation or exclusion
    /// switches apply.
    /// </summary>
    public override async Task<IList<JobBase>> GetAllAsync(CancellationToken cancellationToken)
    {
        using IColibriDbContext ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection);

        // No MaxResults or predicate is given, so the query size depends only on the table.
        var jobs = await Repository.GetAllAsync(cancellationToken, ctx, GetIncludesFull()).ConfigureAwait(false);

        // The result count returned by the loader is discarded.
        await LoadResultsAsync(ctx, jobs, cancellationToken).ConfigureAwait(false);
        jobs = await jobBaseReportSettingsRelationService.LoadReportSettingsRelationAsync(jobs, cancellationToken).ConfigureAwait(false);
        await LoadLimitHolderAsync(ctx, jobs, cancellationToken);
        await LoadSlotAsync(ctx, jobs, cancellationToken);

        // ToList copies the sequence before the custom-property service receives it; private
        // properties are included because false is passed.
        return await customPropertyService.LoadCustomPropertiesAsync(jobs.ToList(), false, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Base-class override for a plain FilterSet that always runs as a non-quick search.
    /// </summary>
    protected override IList<Expression<Func<JobBase, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
    {
        // Forwards with quickSearch false, which reaches the three-argument overload below.
        return GetPredicateExpression(filterSet, false, cancellationToken);
    }

    /// <summary>
    /// Only primary-key and name criteria are applied for a FilterSet; the base helper builds them,
    /// taking quickSearch into account.
    /// </summary>
    protected override IList<Expression<Func<JobBase, bool>>> GetPredicateExpression(FilterSet filterSet, bool quickSearch, CancellationToken cancellationToken)
    {
        // GetPrimaryKeyAndNameExpressions comes from the base class; this method adds nothing to
        // its list.
        var predicates = GetPrimaryKeyAndNameExpressions<JobBase>(filterSet, quickSearch);

        return predicates;
    }

    /// <summary>
    /// Builds the folder filter: a job matches when its ParentFolderOid equals any key in FolderPk.
    /// The base overload then receives this as the first entry of the predicate list.
    /// </summary>
    protected override IList<Expression<Func<JobBase, bool>>> GetPredicateExpressionFolderPk<T>(FolderPkFilterSet filterSet, bool filterSetQuickSearch, CancellationToken cancellationToken)
    {
        // Each entity is cast to T before ParentFolderOid is read, so T must expose that member
        // and the entity must be a T at run time.
        var basePredicate = GetCollectionExpression(filterSet.FolderPk, (current, folderPkQuery) => current.Or(entity => ((T)entity).ParentFolderOid == folderPkQuery));

        var predicates = new List<Expression<Func<JobBase, bool>>>
        {
            basePredicate,
        };

        // The base overload receives the list with the folder predicate already in place and
        // extends it.
        return GetPredicateExpressionFolderPk<T>(filterSet, filterSetQuickSearch, predicates, cancellationToken);
    }

    /// <summary>
    /// Builds the full job filter. Folder predicates come first, and every other criterion is then
    /// attached to them. Criteria whose inputs are null default to a true predicate and so do not
    /// narrow the search.
    /// </summary>
    private IList<Expression<Func<JobBase, bool>>> GetPredicateExpression(JobFilterSet filterSet, CancellationToken cancellationToken)
    {
        // With wildcard search on, ids are matched as patterns against Name further down rather
        // than by equality on Id.
        if (filterSet.WildcardSearch)
        {
            // This overwrites the caller's Ids. If the same filter set is passed again,
            // PrepareWildcardSearch runs on its own earlier output.
            filterSet.Ids = PrepareWildcardSearch(filterSet.Ids);
        }

        // Computed after the wildcard step, so it sees the prepared Ids. It is true only for a
        // quick search that has no keys, names, ids or physical sample keys. In that case the id
        // and physical-sample predicates are left out entirely.
        bool blankJobSearch = filterSet.PrimaryKeys == null && filterSet.Names == null && filterSet.Ids == null && filterSet.PhysicalSamplePk == null && filterSet.QuickSearch;

        // QuickSearch is passed through so the base folder overload can build its part of the list
        // for quick or exact search.
        var predicates = GetPredicateExpressionFolderPk<JobBase>(filterSet, filterSet.QuickSearch, cancellationToken);

        // A job matches when its FolderType equals any requested type.
        var folderTypeExpressions = GetCollectionExpression(filterSet.FolderTypes, (current, folderTypeQuery) => current.Or(entity => entity.FolderType == folderTypeQuery));

        // A starter that is true, so when the color inputs are incomplete the color criterion lets
        // every job through.
        var colorDifferenceExpression = PredicateBuilder.New<JobBase>(true);

        // All four values must be set for a color search; with any one of them missing the true
        // starter above stays in place.
        if (filterSet.L != null && filterSet.a != null && filterSet.b != null && filterSet.DeltaE != null)
        {
            // Switches to a false starter so the per-sample alternatives below can be OR'ed onto
            // it. If none of the four SearchColorBy flags is set, the criterion matches no job.
            colorDifferenceExpression = PredicateBuilder.New<JobBase>(false);
            {
                // Each enabled sample kind adds one alternative, so a job passes if any selected
                // kind of sample is within range on any of its results.
                if (filterSet.SearchColorByStandardSample)
                {
                    // The cast takes the current expression from the LinqKit starter. Expand
                    // inlines any invoked sub-expressions, so the tree built so far can be
                    // combined with the new one and translated.
                    var original = ((Expression<Func<JobBase, bool>>)colorDifferenceExpression).Expand();

                    // A fresh job parameter is made per block; the new lambda is combined with the
                    // existing expression by LinqKit's Or, not by sharing parameters.
                    var job = Expression.Parameter(typeof(JobBase), "job");

                    // This resolves Enumerable.Any<Result>(IEnumerable<Result>, Func<Result,
                    // bool>). Single throws if no overload, or more than one, matches the name,
                    // generic-count and parameter-count test.
                    var method = typeof(Enumerable).GetMethods(BindingFlags.Static | BindingFlags.Public)
                        .Single(m => m.Name == "Any" && m.IsGenericMethodDefinition && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 2)
                        .MakeGenericMethod(typeof(Result));

                    // Define the inner expression for the lambda function
                    var result = Expression.Parameter(typeof(Result), "result");

                    // Builds job => job.Results.Any(r => sample set && L, a, b set && dL² + da² +
                    // db² <= DeltaE²). Example: filter L 50, a 10, b -5 with DeltaE 3, and sample
                    // L 51, a 12, b -5, gives 1 + 4 + 0 = 5 <= 9, so the job matches. Comparing
                    // squares avoids a square root, and a negative DeltaE acts like its absolute
                    // value.
                    var expressionFunc = Expression.Lambda<Func<JobBase, bool>>(
                        Expression.Call(
                            null,
                            method,
                            // Parameters to the inner expression
                            Expression.Property(job, typeof(AbstractFolder).GetProperty("Results")!),
                            // Inner expression with the lambda function
                            Expression.Lambda<Func<Result, bool>>(
                                Expression.AndAlso(
                                    Expression.AndAlso(
                                        Expression.AndAlso(
                                            Expression.AndAlso(
                                                Expression.NotEqual(
                                                    Expression.Property(result, "StandardSample"),
                                                    Expression.Constant(null)
                                                ),
                                                Expression.NotEqual(
                                                    Expression.Property(Expression.Property(result, "StandardSample"), "L"),
                                                    Expression.Constant(null, typeof(double?))
                                                )
                                            ),
                                            Expression.NotEqual(
                                                Expression.Property(Expression.Property(result, "StandardSample"), "a"),
                                                Expression.Constant(null, typeof(double?))
                                            )
                                        ),
                                        Expression.NotEqual(
                                            Expression.Property(Expression.Property(result, "StandardSample"), "b"),
                                            Expression.Constant(null, typeof(double?))
                                        )
                                    ),
                                    Expression.LessThanOrEqual(
                                        Expression.Add(
                                            Expression.Add(
                                                Expression.Call(
                                                    null,
                                                    typeof(Math).GetMethod("Pow", new[] { typeof(double), typeof(double) }),
                                                    Expression.Coalesce(
                                                        Expression.Subtract(
                                                            Expression.Property(Expression.Property(result, "StandardSample"), "L"),
                                                            Expression.Property(Expression.Constant(filterSet), typeof(JobFilterSet).GetProperty("L"))
                                                        ),
                                                        Expression.Constant(0.0)
                                                    ),
                                                    Expression.Constant(2.0)
                                                ),
                                                Expression.Call(
                                                    null,
                                                    typeof(Math).GetMethod("Pow", new[] { typeof(double), typeof(double) }),
                                                    Expression.Coalesce(
                                                        Expression.Subtract(
                                                            Expression.Property(Expression.Property(result, "StandardSample"), "a"),
                                                            Expression.Property(Expression.Constant(filterSet), typeof(JobFilterSet).GetProperty("a"))
                                                        ),
                                                        Expression.Constant(0.0)
                                                    ),
                                                    Expression.Constant(2.0)
                                                )
                                            ),
                                            Expression.Call(
                                                null,
                                                typeof(Math).GetMethod("Pow", new[] { typeof(double), typeof(double) }),
                                                Expression.Coalesce(
                                                    Expression.Subtract(
                                                        Expression.Property(Expression.Property(result, "StandardSample"), "b"),
                                                        Expression.Property(Expression.Constant(filterSet), typeof(JobFilterSet).GetProperty("b"))
                                                    ),
                                                    Expression.Constant(0.0)
                                                ),
                                                Expression.Constant(2.0)
                                            )
                                        ),
                                        Expression.Call(
                                            null,
                                            typeof(Math).GetMethod("Pow", new[] { typeof(double), typeof(double) }),
                                            Expression.Convert(
                                                Expression.Property(Expression.Constant(filterSet), typeof(JobFilterSet).GetProperty("DeltaE")),
                                                typeof(double)
                                            ),
                                            Expression.Constant(2.0)
                                        )
                                    )
                                ),
                                result
                            )
                        ),
                        job
                    );
                    // The new alternative is OR'ed onto everything collected so far, and the
                    // result becomes the starting point for the next sample kind.
                    colorDifferenceExpression = original.Or(expressionFunc);
                }

                // Same distance test as the standard sample block, read from PredictedSample
                // instead.
                if (filterSet.SearchColorByPredictedSample)
                {
                    // The expression is re-expanded here so the predicted-sample alternative joins
                    // the standard-sample one, if that was added.
                    var original = ((Expression<Func<JobBase, bool>>)colorDifferenceExpression).Expand();

                    var job = Expression.Parameter(typeof(JobBase), "job");

                    var method = typeof(Enumerable).GetMethods(BindingFlags.Static | BindingFlags.Public)
                        .Single(m => m.Name == "Any" && m.IsGenericMethodDefinition && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 2)
                        .MakeGenericMethod(typeof(Result));

                    // Define the inner expression for the lambda function
                    var result = Expression.Parameter(typeof(Result), "result");

                    // The null checks run before the arithmetic inside AndAlso. The Coalesce to
                    // 0.0 only turns each double? difference into the double Math.Pow takes,
                    // because null components are already excluded.
                    var expressionFunc = Expression.Lambda<Func<JobBase, bool>>(
                        Expression.Call(
                            null,
                            method,
                            // Parameters to the inner expression
                            Expression.Property(job, typeof(AbstractFolder).GetProperty("Results")!),
                            // Inner expression with the lambda function
                            Expression.Lambda<Func<Result, bool>>(
                                Expression.AndAlso(
                                    Expression.AndAlso(
                                        Expression.AndAlso(
                                            Expression.AndAlso(
                                                Expression.NotEqual(
                                                    Expression.Property(result, "PredictedSample"),
                                                    Expression.Constant(null)
                                                ),
                                                Expression.NotEqual(
                                                    Expression.Property(Expression.Property(result, "PredictedSample"), "L"),
                                                    Expression.Constant(null, typeof(double?))
                                                )
                                            ),
                                            Expression.NotEqual(
                                                Expression.Property(Expression.Property(result, "PredictedSample"), "a"),
                                                Expression.Constant(null, typeof(double?))
                                            )
                                        ),
                                        Expression.NotEqual(
                                            Expression.Property(Expression.Property(result, "PredictedSample"), "b"),
                                            Expression.Constant(null, typeof(double?))
                                        )
                                    ),
                                    Expression.LessThanOrEqual(
                                        Expression.Add(
                                            Expression.Add(
                                                Expression.Call(
                                                    null,
                                                    typeof(Math).GetMethod("Pow", new[] { typeof(double), typeof(double) }),
                                                    Expression.Coalesce(
                                                        Expression.Subtract(
                                                            Expression.Property(Expression.Property(result, "PredictedSample"), "L"),
                                                            Expression.Property(Expression.Constant(filterSet), typeof(JobFilterSet).GetProperty("L"))
                                                        ),
                                                        Expression.Constant(0.0)
                                                    ),
                                                    Expression.Constant(2.0)
                                                ),
                                                Expression.Call(
                                                    null,
                                                    typeof(Math).GetMethod("Pow", new[] { typeof(double), typeof(double) }),
                                                    Expression.Coalesce(
                                                        Expression.Subtract(
                                                            Expression.Property(Expression.Property(result, "PredictedSample"), "a"),
                                                            Expression.Property(Expression.Constant(filterSet), typeof(JobFilterSet).GetProperty("a"))
                                                        ),
                                                        Expression.Constant(0.0)
                                                    ),
                                                    Expression.Constant(2.0)
                                                )
                                            ),
                                            Expression.Call(
                                                null,
                                                typeof(Math).GetMethod("Pow", new[] { typeof(double), typeof(double) }),
                                                Expression.Coalesce(
                                                    Expression.Subtract(
                                                        Expression.Property(Expression.Property(result, "PredictedSample"), "b"),
                                                        Expression.Property(Expression.Constant(filterSet), typeof(JobFilterSet).GetProperty("b"))
                                                    ),
                                                    Expression.Constant(0.0)
                                                ),
                                                Expression.Constant(2.0)
                                            )
                                        ),
                                        Expression.Call(
                                            null,
                                            typeof(Math).GetMethod("Pow", new[] { typeof(double), typeof(double) }),
                                            Expression.Convert(
                                                Expression.Property(Expression.Constant(filterSet), typeof(JobFilterSet).GetProperty("DeltaE")),
                                                typeof(double)
                                            ),
                                            Expression.Constant(2.0)
                                        )
                                    )
                                ),
                                result
                            )
                        ),
                        job
                    );
                    // OR'ed in, so a match on either the standard or the predicted sample is
                    // enough.
                    colorDifferenceExpression = original.Or(expressionFunc);
                }

                // Same distance test, read from PhysicalSample.
                if (filterSet.SearchColorByPhysicalSample)
                {
                    var original = ((Expression<Func<JobBase, bool>>)colorDifferenceExpression).Expand();

                    var job = Expression.Parameter(typeof(JobBase), "job");

                    var method = typeof(Enumerable).GetMethods(BindingFlags.Static | BindingFlags.Public)
                        .Single(m => m.Name == "Any" && m.IsGenericMethodDefinition && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 2)
                        .MakeGenericMethod(typeof(Result));

                    // Define the inner expression for the lambda function
                    var result = Expression.Parameter(typeof(Result), "result");

                    // The filter values are read from the filterSet constant through its L, a, b
                    // and DeltaE properties, not copied into the tree, so they are taken from the
                    // object when the expression is evaluated.
                    var expressionFunc = Expression.Lambda<Func<JobBase, bool>>(
                        Expression.Call(
                            null,
                            method,
                            // Parameters to the inner expression
                            Expression.Property(job, typeof(AbstractFolder).GetProperty("Results")!),
                            // Inner expression with the lambda function
                            Expression.Lambda<Func<Result, bool>>(
                                Expression.AndAlso(
                                    Expression.AndAlso(
                                        Expression.AndAlso(
                                            Expression.AndAlso(
                                                Expression.NotEqual(
                                                    Expression.Property(result, "PhysicalSample"),
                                                    Expression.Constant(null)
                                                ),
                                                Expression.NotEqual(
                                                    Expression.Property(Expression.Property(result, "PhysicalSample"), "L"),
                                                    Expression.Constant(null, typeof(double?))
                                                )
                                            ),
                                            Expression.NotEqual(
                                                Expression.Property(Expression.Property(result, "PhysicalSample"), "a"),
                                                Expression.Constant(null, typeof(double?))
                                            )
                                        ),
                                        Expression.NotEqual(
                                            Expression.Property(Expression.Property(result, "PhysicalSample"), "b"),
                                            Expression.Constant(null, typeof(double?))
                                        )
                                    ),
                                    Expression.LessThanOrEqual(
                                        Expression.Add(
                                            Expression.Add(
                                                Expression.Call(
                                                    null,
                                                    typeof(Math).GetMethod("Pow", new[] { typeof(double), typeof(double) }),
                                                    Expression.Coalesce(
                                                        Expression.Subtract(
                                                            Expression.Property(Expression.Property(result, "PhysicalSample"), "L"),
                                                            Expression.Property(Expression.Constant(filterSet), typeof(JobFilterSet).GetProperty("L"))
                                                        ),
                                                        Expression.Constant(0.0)
                                                    ),
                                                    Expression.Constant(2.0)
                                                ),
                                                Expression.Call(
                                                    null,
                                                    typeof(Math).GetMethod("Pow", new[] { typeof(double), typeof(double) }),
                                                    Expression.Coalesce(
                                                        Expression.Subtract(
                                                            Expression.Property(Expression.Property(result, "PhysicalSample"), "a"),
                                                            Expression.Property(Expression.Constant(filterSet), typeof(JobFilterSet).GetProperty("a"))
                                                        ),
                                                        Expression.Constant(0.0)
                                                    ),
                                                    Expression.Constant(2.0)
                                                )
                                            ),
                                            Expression.Call(
                                                null,
                                                typeof(Math).GetMethod("Pow", new[] { typeof(double), typeof(double) }),
                                                Expression.Coalesce(
                                                    Expression.Subtract(
                                                        Expression.Property(Expression.Property(result, "PhysicalSample"), "b"),
                                                        Expression.Property(Expression.Constant(filterSet), typeof(JobFilterSet).GetProperty("b"))
                                                    ),
                                                    Expression.Constant(0.0)
                                                ),
                                                Expression.Constant(2.0)
                                            )
                                        ),
                                        Expression.Call(
                                            null,
                                            typeof(Math).GetMethod("Pow", new[] { typeof(double), typeof(double) }),
                                            Expression.Convert(
                                                Expression.Property(Expression.Constant(filterSet), typeof(JobFilterSet).GetProperty("DeltaE")),
                                                typeof(double)
                                            ),
                                            Expression.Constant(2.0)
                                        )
                                    )
                                ),
                                result
                            )
                        ),
                        job
                    );
                    // Adds the physical-sample alternative to those already OR'ed together.
                    colorDifferenceExpression = original.Or(expressionFunc);
                }

                // Same distance test, read from TargetSample; this is the last alternative.
                if (filterSet.SearchColorByTargetSample)
                {
                    var original = ((Expression<Func<JobBase, bool>>)colorDifferenceExpression).Expand();

                    var job = Expression.Parameter(typeof(JobBase), "job");

                    var method = typeof(Enumerable).GetMethods(BindingFlags.Static | BindingFlags.Public)
                        .Single(m => m.Name == "Any" && m.IsGenericMethodDefinition && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 2)
                        .MakeGenericMethod(typeof(Result));

                    // Define the inner expression for the lambda function
                    var result = Expression.Parameter(typeof(Result), "result");

                    // DeltaE is converted from its nullable type to double for Math.Pow; the outer
                    // null check guarantees it has a value.
                    var expressionFunc = Expression.Lambda<Func<JobBase, bool>>(
                        Expression.Call(
                            null,
                            method,
                            // Parameters to the inner expression
                            Expression.Property(job, typeof(AbstractFolder).GetProperty("Results")!),
                            // Inner expression with the lambda function
                            Expression.Lambda<Func<Result, bool>>(
                                Expression.AndAlso(
                                    Expression.AndAlso(
                                        Expression.AndAlso(
                                            Expression.AndAlso(
                                                Expression.NotEqual(
                                                    Expression.Property(result, "TargetSample"),
                                                    Expression.Constant(null)
                                                ),
                                                Expression.NotEqual(
                                                    Expression.Property(Expression.Property(result, "TargetSample"), "L"),
                                                    Expression.Constant(null, typeof(double?))
                                                )
                                            ),
                                            Expression.NotEqual(
                                                Expression.Property(Expression.Property(result, "TargetSample"), "a"),
                                                Expression.Constant(null, typeof(double?))
                                            )
                                        ),
                                        Expression.NotEqual(
                                            Expression.Property(Expression.Property(result, "TargetSample"), "b"),
                                            Expression.Constant(null, typeof(double?))
                                        )
                                    ),
                                    Expression.LessThanOrEqual(
                                        Expression.Add(
                                            Expression.Add(
                                                Expression.Call(
                                                    null,
                                                    typeof(Math).GetMethod("Pow", new[] { typeof(double), typeof(double) }),
                                                    Expression.Coalesce(
                                                        Expression.Subtract(
                                                            Expression.Property(Expression.Property(result, "TargetSample"), "L"),
                                                            Expression.Property(Expression.Constant(filterSet), typeof(JobFilterSet).GetProperty("L"))
                                                        ),
                                                        Expression.Constant(0.0)
                                                    ),
                                                    Expression.Constant(2.0)
                                                ),
                                                Expression.Call(
                                                    null,
                                                    typeof(Math).GetMethod("Pow", new[] { typeof(double), typeof(double) }),
                                                    Expression.Coalesce(
                                                        Expression.Subtract(
                                                            Expression.Property(Expression.Property(result, "TargetSample"), "a"),
                                                            Expression.Property(Expression.Constant(filterSet), typeof(JobFilterSet).GetProperty("a"))
                                                        ),
                                                        Expression.Constant(0.0)
                                                    ),
                                                    Expression.Constant(2.0)
                                                )
                                            ),
                                            Expression.Call(
                                                null,
                                                typeof(Math).GetMethod("Pow", new[] { typeof(double), typeof(double) }),
                                                Expression.Coalesce(
                                                    Expression.Subtract(
                                                        Expression.Property(Expression.Property(result, "TargetSample"), "b"),
                                                        Expression.Property(Expression.Constant(filterSet), typeof(JobFilterSet).GetProperty("b"))
                                                    ),
                                                    Expression.Constant(0.0)
                                                ),
                                                Expression.Constant(2.0)
                                            )
                                        ),
                                        Expression.Call(
                                            null,
                                            typeof(Math).GetMethod("Pow", new[] { typeof(double), typeof(double) }),
                                            Expression.Convert(
                                                Expression.Property(Expression.Constant(filterSet), typeof(JobFilterSet).GetProperty("DeltaE")),
                                                typeof(double)
                                            ),
                                            Expression.Constant(2.0)
                                        )
                                    )
                                ),
                                result
                            )
                        ),
                        job
                    );
                    // After this block the color criterion holds every selected sample kind as one
                    // OR chain.
                    colorDifferenceExpression = original.Or(expressionFunc);
                }
            }
        }

        // A job matches when its parent folder, not the job itself, is linked to any requested
        // user group.
        var userGroupExpressions = GetCollectionExpression(filterSet.UserGroups, (current, userGroupOid) => current.Or(job => job.ParentFolder.UserGroupFolder.Any(userGroupFolder => userGroupFolder.ColibriUserGroupOid == userGroupOid)));

        // Wildcard ids are matched with SQL Server PATINDEX against Name, where a result above 0
        // means the pattern was found. Otherwise each id must equal the job's Id. QuickSearch is
        // passed to GetCollectionExpression in both cases.
        var idExpressions = filterSet.WildcardSearch ? GetCollectionExpression(filterSet.Ids, (current, idQuery) => current.Or(entity => SqlFunctions.PatIndex(idQuery, entity.Name) > 0), filterSet.QuickSearch) : GetCollectionExpression(filterSet.Ids, (current, idQuery) => current.Or(entity => entity.Id == idQuery), filterSet.QuickSearch);

        // Like the color criterion, this starts true, so it imposes no restriction unless both
        // contrast values are given.
        var contrastDifferenceExpression = PredicateBuilder.New<JobBase>(true);

        // Both Contrast and DeltaContrast must be set; the casts below rely on that check.
        if (filterSet.Contrast != null && filterSet.DeltaContrast != null)
        {
            // The bounds are symmetric around Contrast, whatever the sign of DeltaContrast.
            // Example: Contrast 40 with DeltaContrast -5 gives 35 to 45, both ends inclusive.
            var contrastLower = (double)filterSet.Contrast - Math.Abs((double)filterSet.DeltaContrast);
            var contrastUpper = (double)filterSet.Contrast + Math.Abs((double)filterSet.DeltaContrast);
            // A false starter, so without any SearchColorBy flag the contrast criterion matches no
            // job. The same sample flags as the color search select the alternatives.
            contrastDifferenceExpression = PredicateBuilder.New<JobBase>(false);
            {
                // The standard-sample contrast test is added as the first alternative when its
                // flag is set.
                if (filterSet.SearchColorByStandardSample)
                {
                    var original = ((Expression<Func<JobBase, bool>>)contrastDifferenceExpression).Expand();

                    var job = Expression.Parameter(typeof(JobBase), "job");

                    var method = typeof(Enumerable).GetMethods(BindingFlags.Static | BindingFlags.Public)
                        .Single(m => m.Name == "Any" && m.IsGenericMethodDefinition && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 2)
                        .MakeGenericMethod(typeof(Result));

                    // Define the inner expression for the lambda function
                    var result = Expression.Parameter(typeof(Result), "result");

                    // Builds job => job.Results.Any(r => r.StandardSample set && Contrast set &&
                    // lower <= Contrast <= upper). The bounds are converted to double? because the
                    // comparison operands must match the nullable Contrast type. Unlike the color
                    // filter, the bounds are fixed constants computed above.
                    var expressionFunc = Expression.Lambda<Func<JobBase, bool>>(
                        Expression.Call(
                            null,
                            method,
                            // Parameters to the inner expression
                            Expression.Property(job, typeof(AbstractFolder).GetProperty("Results")!),
                            // Inner expression with the lambda function
                            Expression.Lambda<Func<Result, bool>>(
                                Expression.AndAlso(
                                    Expression.AndAlso(
                                        Expression.AndAlso(
                                            Expression.NotEqual(
                                                Expression.Property(result, "StandardSample"),
                                                Expression.Constant(null)
                                            ),
                                            Expression.NotEqual(
                                                Expression.Property(Expression.Property(result, "StandardSample"), "Contrast"),
                                                Expression.Constant(null, typeof(double?))
                                            )
                                        ),
                                        Expression.LessThanOrEqual(
                                            Expression.Convert(Expression.Constant(contrastLower), typeof(double?)),
                                            Expression.Property(Expression.Property(result, "StandardSample"), "Contrast")
                                        )
                                    ),
                                    Expression.LessThanOrEqual(
                                        Expression.Property(Expression.Property(result, "StandardSample"), "Contrast"),
                                        Expression.Convert(Expression.Constant(contrastUpper), typeof(double?))
                                    )
                                ),
                                result
                            )
                        ),
                        job
                    );
                    // The standard-sample contrast test becomes the first alternative in the OR
                    // chain.
                    contrastDifferenceExpression = original.Or(expressionFunc);
                }

                // Same contrast range test, read from PredictedSample.
                if (filterSet.SearchColorByPredictedSample)
                {
                    var original = ((Expression<Func<JobBase, bool>>)contrastDifferenceExpression).Expand();

                    var job = Expression.Parameter(typeof(JobBase), "job");

                    var method = typeof(Enumerable).GetMethods(BindingFlags.Static | BindingFlags.Public)
                        .Single(m => m.Name == "Any" && m.IsGenericMethodDefinition && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 2)
                        .MakeGenericMethod(typeof(Result));

                    // Define the inner expression for the lambda function
                    var result = Expression.Parameter(typeof(Result), "result");

                    var expressionFunc = Expression.Lambda<Func<JobBase, bool>>(
                        Expression.Call(
                            null,
                            method,
                            // Parameters to the inner expression
                            Expression.Property(job, typeof(AbstractFolder).GetProperty("Results")!),
                            // Inner expression with the lambda function
                            Expression.Lambda<Func<Result, bool>>(
                                Expression.AndAlso(
                                    Expression.AndAlso(
                                        Expression.AndAlso(
                                            Expression.NotEqual(
                                                Expression.Property(result, "PredictedSample"),
                                                Expression.Constant(null)
                                            ),
                                            Expression.NotEqual(
                                                Expression.Property(Expression.Property(result, "PredictedSample"), "Contrast"),
                                                Expression.Constant(null, typeof(double?))
                                            )
                                        ),
                                        Expression.LessThanOrEqual(
                                            Expression.Convert(Expression.Constant(contrastLower), typeof(double?)),
                                            Expression.Property(Expression.Property(result, "PredictedSample"), "Contrast")
                                        )
                                    ),
                                    Expression.LessThanOrEqual(
                                        Expression.Property(Expression.Property(result, "PredictedSample"), "Contrast"),
                                        Expression.Convert(Expression.Constant(contrastUpper), typeof(double?))
                                    )
                                ),
                                result
                            )
                        ),
                        job
                    );
                    contrastDifferenceExpression = original.Or(expressionFunc);
                }

                // Same contrast range test, read from PhysicalSample.
                if (filterSet.SearchColorByPhysicalSample)
                {
                    var original = ((Expression<Func<JobBase, bool>>)contrastDifferenceExpression).Expand();

                    var job = Expression.Parameter(typeof(JobBase), "job");

                    var method = typeof(Enumerable).GetMethods(BindingFlags.Static | BindingFlags.Public)
                        .Single(m => m.Name == "Any" && m.IsGenericMethodDefinition && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 2)
                        .MakeGenericMethod(typeof(Result));

                    // Define the inner expression for the lambda function
                    var result = Expression.Parameter(typeof(Result), "result");

                    var expressionFunc = Expression.Lambda<Func<JobBase, bool>>(
                        Expression.Call(
                            null,
                            method,
                            // Parameters to the inner expression
                            Expression.Property(job, typeof(AbstractFolder).GetProperty("Results")!),
                            // Inner expression with the lambda function
                            Expression.Lambda<Func<Result, bool>>(
                                Expression.AndAlso(
                                    Expression.AndAlso(
                                        Expression.AndAlso(
                                            Expression.NotEqual(
                                                Expression.Property(result, "PhysicalSample"),
                                                Expression.Constant(null)
                                            ),
                                            Expression.NotEqual(
                                                Expression.Property(Expression.Property(result, "PhysicalSample"), "Contrast"),
                                                Expression.Constant(null, typeof(double?))
                                            )
                                        ),
                                        Expression.LessThanOrEqual(
                                            Expression.Convert(Expression.Constant(contrastLower), typeof(double?)),
                                            Expression.Property(Expression.Property(result, "PhysicalSample"), "Contrast")
                                        )
                                    ),
                                    Expression.LessThanOrEqual(
                                        Expression.Property(Expression.Property(result, "PhysicalSample"), "Contrast"),
                                        Expression.Convert(Expression.Constant(contrastUpper), typeof(double?))
                                    )
                                ),
                                result
                            )
                        ),
                        job
                    );
                    contrastDifferenceExpression = original.Or(expressionFunc);
                }

                // Same contrast range test, read from TargetSample; this is the last alternative.
                if (filterSet.SearchColorByTargetSample)
                {
                    var original = ((Expression<Func<JobBase, bool>>)contrastDifferenceExpression).Expand();

                    var job = Expression.Parameter(typeof(JobBase), "job");

                    var method = typeof(Enumerable).GetMethods(BindingFlags.Static | BindingFlags.Public)
                        .Single(m => m.Name == "Any" && m.IsGenericMethodDefinition && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 2)
                        .MakeGenericMethod(typeof(Result));

                    // Define the inner expression for the lambda function
                    var result = Expression.Parameter(typeof(Result), "result");

                    var expressionFunc = Expression.Lambda<Func<JobBase, bool>>(
                        Expression.Call(
                            null,
                            method,
                            // Parameters to the inner expression
                            Expression.Property(job, typeof(AbstractFolder).GetProperty("Results")!),
                            // Inner expression with the lambda function
                            Expression.Lambda<Func<Result, bool>>(
                                Expression.AndAlso(
                                    Expression.AndAlso(
                                        Expression.AndAlso(
                                            Expression.NotEqual(
                                                Expression.Property(result, "TargetSample"),
                                                Expression.Constant(null)
                                            ),
                                            Expression.NotEqual(
                                                Expression.Property(Expression.Property(result, "TargetSample"), "Contrast"),
                                                Expression.Constant(null, typeof(double?))
                                            )
                                        ),
                                        Expression.LessThanOrEqual(
                                            Expression.Convert(Expression.Constant(contrastLower), typeof(double?)),
                                            Expression.Property(Expression.Property(result, "TargetSample"), "Contrast")
                                        )
                                    ),
                                    Expression.LessThanOrEqual(
                                        Expression.Property(Expression.Property(result, "TargetSample"), "Contrast"),
                                        Expression.Convert(Expression.Constant(contrastUpper), typeof(double?))
                                    )
                                ),
                                result
                            )
                        ),
                        job
                    );
                    contrastDifferenceExpression = original.Or(expressionFunc);
                }
            }
        }


        // A job matches when any of its results points at any requested physical sample;
        // QuickSearch is passed to GetCollectionExpression.
        var physicalSampleExpressions = GetCollectionExpression(filterSet.PhysicalSamplePk, (current, physicalSamplePkQuery) => current.Or(job => job.Results.Any(result => (result.PhysicalSampleOid == physicalSamplePkQuery))), filterSet.QuickSearch);

        // Jobs without a ModificationDate are excluded once this bound is set. The bound is
        // inclusive.
        var modificationDateBefore = filterSet.ModificationDateBefore != null ?
            (Expression<Func<JobBase, bool>>)(entity => entity.ModificationDate != null && entity.ModificationDate <= filterSet.ModificationDateBefore) :
            (Expression<Func<JobBase, bool>>)PredicateBuilder.New<JobBase>(true);

        // This bound is exclusive: with ModificationDateAfter equal to a job's exact
        // ModificationDate, that job does not match.
        var modificationDateAfter = filterSet.ModificationDateAfter != null ?
            (Expression<Func<JobBase, bool>>)(entity => entity.ModificationDate != null && entity.ModificationDate > filterSet.ModificationDateAfter) :
            (Expression<Func<JobBase, bool>>)PredicateBuilder.New<JobBase>(true);

        // Inclusive upper bound on CreationDate. Unlike the modification filters, it has no null
        // check on the job's date.
        var creationDateBefore = filterSet.CreationDateBefore != null ?
            (Expression<Func<JobBase, bool>>)(job => job.CreationDate <= filterSet.CreationDateBefore) :
            (Expression<Func<JobBase, bool>>)PredicateBuilder.New<JobBase>(true);

        // Exclusive lower bound on CreationDate; an unset filter yields a true predicate.
        var creationDateAfter = filterSet.CreationDateAfter != null ?
            (Expression<Func<JobBase, bool>>)(job => job.CreationDate > filterSet.CreationDateAfter) :
            (Expression<Func<JobBase, bool>>)PredicateBuilder.New<JobBase>(true);


        // Quick search treats the id and physical-sample criteria as alternatives, while an exact
        // search requires them all.
        if (filterSet.QuickSearch)
        {
            // A blank quick search attaches nothing here, so these two criteria do not limit the
            // result.
            if (!blankJobSearch)
            {
                // Both collections go through AttachToExpressionsOr with the predicate list, which
                // is passed by ref.
                AttachToExpressionsOr(ref predicates, idExpressions, physicalSampleExpressions);
            }
        }
        else
        {
            // In a non-quick search the id and physical-sample predicates go through
            // AttachToExpressionsAnd.
            AttachToExpressionsAnd(ref predicates, idExpressions, physicalSampleExpressions);
        }

        // These criteria are always attached with AttachToExpressionsAnd, whatever the search
        // mode; the ones left as true starters do not narrow the result.
        AttachToExpressionsAnd(ref predicates, folderTypeExpressions, colorDifferenceExpression, userGroupExpressions, contrastDifferenceExpression, modificationDateBefore,
            modificationDateAfter, creationDateBefore, creationDateAfter);

        // The list is handed to Repository.GetByFilterAsync or Repository.CountAsync as the query
        // filter.
        return predicates;
    }

    /// <summary>
    /// Full include set for detail reads, used for single and all-job reads and for filter reads
    /// without navigation or blob exclusion.
    /// </summary>
    protected override Expression<Func<JobBase, object>>[] GetIncludesFull()
    {
        // The FolderSamples.Select(fs => fs.Sample) entry is the EF6 include form that loads each
        // folder sample together with its Sample.
        Expression<Func<JobBase, object>>[] includes = [
            job => job.SharedBlob,
            job => job.ParentFolder,
            job => job.FolderSamples.Select(fs => fs.Sample),
            job => job.UserGroupFolder,
            job => job.FolderReportSettings,
            job => job.DesignJob
        ];

        return includes;
    }

    /// <summary>
    /// When the shared blob is excluded, only ParentFolder is included. Samples, user-group links,
    /// report settings and the design job are dropped as well.
    /// </summary>
    protected Expression<Func<JobBase, object>>[] GetIncludesWithParentFolder()
    {
        Expression<Func<JobBase, object>>[] includes = [
            job => job.ParentFolder,
        ];

        return includes;
    }

    /// <summary>
    /// Adapter that lets GetSingleAsync reuse the list-based loader.
    /// </summary>
    private async Task<int> LoadResultsAsync(IColibriDbContext ctx, JobBase job, CancellationToken cancellationToken)
    {
        return await LoadResultsAsync(ctx, new List<JobBase>() { job }, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Fetches every result whose folder key is one of the jobs' Oid values. The query runs on the
    /// caller's context, which is the only link between the fetched results and the jobs here.
    /// </summary>
    private async Task<int> LoadResultsAsync(IColibriDbContext ctx, IEnumerable<JobBase> jobs, CancellationToken cancellationToken)
    {
        var resultFilterSet = new ResultFilterSet();
        // One folder key per job; the key is the job's Oid.
        resultFilterSet.AddFolderPks(jobs.Select(s => s.Oid));

        // Runs on ctx, the same context the jobs were read with.
        var results = await resultRepository.GetByFilterAsync(ctx, resultFilterSet, cancellationToken).ConfigureAwait(false);
        // Only the count leaves this method, and the callers shown ignore it.
        return results.Count;
    }

    /// <summary>
    /// Job-specific filter read. Here the full job predicate applies, and ExcludeResults,
    /// ExcludeSharedBlob and ForNavigation control what is loaded.
    /// </summary>
    public async Task<IList<JobBase>> GetByFilterAsync(JobFilterSet filterSet, CancellationToken cancellationToken)
    {
        using IColibriDbContext ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection);
        {
            // GetIncludes picks the include set from the filter switches; MaxResults caps the row
            // count.
            var jobs = await Repository.GetByFilterAsync<JobBase>(cancellationToken, ctx, GetPredicateExpression(filterSet, cancellationToken), GetIncludes(filterSet), null, null, filterSet.MaxResults, null, null, false).ConfigureAwait(false);

            // An empty result returns at once, so none of the loaders or the custom-property
            // service run for it.
            if (jobs.Count == 0)
            {
                return jobs;
            }

            // Results are skipped both for navigation reads and when ExcludeResults is set.
            if (!filterSet.ForNavigation && !filterSet.ExcludeResults)
            {
                await LoadResultsAsync(ctx, jobs, cancellationToken).ConfigureAwait(false);
            }

            // Report settings, limit holders and slots follow the navigation switch only, and
            // still load when ExcludeResults is set.
            if (!filterSet.ForNavigation)
            {
                // The returned list replaces jobs, so the limit-holder and slot loaders below run
                // on the service's output.
                jobs = await jobBaseReportSettingsRelationService.LoadReportSettingsRelationAsync(jobs, cancellationToken).ConfigureAwait(false);
                await LoadLimitHolderAsync(ctx, jobs, cancellationToken);
                await LoadSlotAsync(ctx, jobs, cancellationToken);
            }

            // Custom properties load for navigation reads as well unless ExcludeCustomProperties
            // is set.
            if (!filterSet.ExcludeCustomProperties)
            {
                return await customPropertyService.LoadCustomPropertiesAsync(jobs.ToList(), filterSet.ExcludePrivateCustomProperties, cancellationToken).ConfigureAwait(false);
            }

            return jobs;
        }
    }

    /// <summary>
    /// Blocking version of the JobFilterSet read.
    /// </summary>
    public IList<JobBase> GetByFilter(JobFilterSet filterSet, CancellationToken cancellationToken)
    {
        // This blocks the caller until the async read finishes. Failures arrive wrapped in an
        // AggregateException, and a token already cancelled before the task starts also surfaces
        // through Result.
        return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
    }

    /// <summary>
    /// Counts matching jobs without opening a context here or loading anything related; the query
    /// runs through the base Repository.
    /// </summary>
    public async Task<int> CountAsync(JobFilterSet filterSet, CancellationToken cancellationToken)
    {
        // Uses the same predicate builder as the filter read, so a wildcard search rewrites the
        // filter set's Ids here too.
        return await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);
    }

    /// <summary>
    /// Blocking count, run with Task.Run and waited on through Result.
    /// </summary>
    public int Count(JobFilterSet filterSet, CancellationToken cancellationToken)
    {
        // The same blocking pattern as GetByFilter, so exceptions also arrive wrapped in an
        // AggregateException.
        return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    }

    /// <summary>
    /// Saves a batch of jobs: report-settings relations, then result preparation, the base save and
    /// result post-processing, in that order. The returned total counts only the relation rows and
    /// the base save.
    /// </summary>
    public override async Task<int> SaveAsync(IList<JobBase> entities, CancellationToken cancellationToken)
    {
        // Relations are saved before the jobs, and their count starts the total.
        int res = await jobBaseReportSettingsRelationService.SaveReportSettingRelationsDictionaryAsync(entities, cancellationToken).ConfigureAwait(false);
        // Every job's Results must be non-null, because SelectMany throws on a null inner
        // sequence. This await has no ConfigureAwait(false).
        await resultRepository.PrepareResultForSaveAsync(entities.SelectMany(j => j.Results).ToList(), cancellationToken);
        // The base save runs after the results have been prepared, so the prepared state is what
        // gets stored.
        res += await base.SaveAsync(entities, cancellationToken).ConfigureAwait(false);
        // Post-processing runs only after the base save has completed; the results are flattened
        // again from the same jobs.
        await resultRepository.PostSavingOperationsAsync(entities.SelectMany(j => j.Results).ToList(), cancellationToken);
        return res;
    }

    /// <summary>
    /// Single-job save: it only saves the report-settings relations and then the entity, without
    /// the result preparation and post-processing the list overload performs.
    /// </summary>
    public override async Task<int> SaveAsync(JobBase entity, CancellationToken cancellationToken)
    {
        // The relation count is added to the base save's count to form the return value.
        int res = await jobBaseReportSettingsRelationService.SaveReportSettingRelationsDictionaryAsync(entity, cancellationToken).ConfigureAwait(false);
        res += await base.SaveAsync(entity, cancellationToken).ConfigureAwait(false);
        return res;
    }

    /// <summary>
    /// Chooses the include set. ForNavigation wins over ExcludeSharedBlob, and the full set is the
    /// fallback.
    /// </summary>
    protected Expression<Func<JobBase, object>>[] GetIncludes(JobFilterSet filterSet)
    {
        // Navigation reads include only the user-group links, whatever ExcludeSharedBlob says.
        if (filterSet.ForNavigation)
        {
            return GetIncludesForNavigation();
        }

        // Excluding the shared blob drops every include except ParentFolder.
        if (filterSet.ExcludeSharedBlob)
        {
            return GetIncludesWithParentFolder();
        }

        return GetIncludesFull();
    }

    /// <summary>
    /// Navigation include set: only UserGroupFolder, so navigation reads load just the job rows and
    /// their user-group links.
    /// </summary>
    protected override Expression<Func<JobBase, object>>[] GetIncludesForNavigation()
    {
        return new Expression<Func<JobBase, object>>[] {
            job => job.UserGroupFolder
        };
    }

    /// <summary>
    /// Loads the limit-holder samples of the given jobs' folders on ctx and discards the returned
    /// list. It has no empty-input check, unlike LoadSlotAsync.
    /// </summary>
    private async Task LoadLimitHolderAsync(IColibriDbContext ctx, IEnumerable<JobBase> jobs, CancellationToken cancellationToken)
    {
        var limitHolderFilterSet = new SampleFilterSet();
        // Keys are job Oid values, used as folder keys in the sample filter.
        limitHolderFilterSet.AddFolderPks(jobs.Select(j => j.Oid));

        // Runs on the shared context; nothing from the result is kept in this method.
        await standardEf6Repository.GetByFilterAsync(ctx, limitHolderFilterSet, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Loads the slots referenced by the given jobs on ctx and discards the returned list.
    /// </summary>
    private async Task LoadSlotAsync(IColibriDbContext ctx, IEnumerable<JobBase> jobs, CancellationToken cancellationToken)
    {
        var slotFilterSet = new SlotFilterSet();
        // Jobs without a slot are dropped before the nullable key is unwrapped, so the fallback in
        // the Select is never used.
        slotFilterSet.AddPrimaryKeys(jobs.Where(k => k.SlotOid != null).Select(j => j.SlotOid ?? Guid.Empty));

        // Returns early when no job has a slot, whether AddPrimaryKeys left PrimaryKeys null or
        // empty, so no slot query runs.
        if (slotFilterSet.PrimaryKeys == null || slotFilterSet.PrimaryKeys.Count == 0) return;

        // Runs the slot query on the shared context; nothing from the result is kept in this
        // method.
        await slotEf6Repository.GetByFilterAsync(ctx, slotFilterSet, cancellationToken).ConfigureAwait(false);
    }
}
