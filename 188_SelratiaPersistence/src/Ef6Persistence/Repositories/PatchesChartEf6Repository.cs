/*
 * Reads and writes patches charts through an Entity Framework 6 repository base, and attaches each
 * chart's samples after loading. A read builds a list of predicates from the filter set: folder
 * and primary keys, colour quality, QC measurement, user-group folders and a CIE Lab distance. It
 * picks includes by ForNavigation, sorts every chart's patches by Index and, unless ExcludeSamples
 * is set, fetches the samples through the sample repository on the same context. Saving writes
 * each chart's samples before the chart itself. The synchronous variants run their async
 * counterparts on the thread pool and block on the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.PatchesChartAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.Ef6Persistence.Context;
using LinqKit;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

public class PatchesChartEf6Repository :
    Ef6RepositoryBase<PatchesChart>,
    IPatchesChartRepository
{
    /// <summary>
    /// Used both to load samples on the caller's context and to save samples ahead of their chart.
    /// </summary>
    private readonly SampleEf6Repository sampleRepository;
    /// <summary>
    /// Queried only while building the user-group predicate, to turn user groups into folder ids.
    /// </summary>
    private readonly FolderEf6Repository folderRepository;
    private readonly IColibriLoggerSingleton log;
    private readonly ICustomPropertyService customPropertyService;
    private readonly IUserDbConnection userDbConnection;
    /// <summary>
    /// Supplies the current principal, whose claim groups are added to the folder lookup.
    /// </summary>
    private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;

    public PatchesChartEf6Repository(
        IEntityRepository<PatchesChart, Guid> entityRepository,
        SampleEf6Repository sampleRepository,
        FolderEf6Repository folderRepository,
        IColibriLoggerSingleton logger,
        ICustomPropertyService customPropertyService,
        IUserDbConnection userDbConnection,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider
        ) : base(entityRepository)
    {
        this.sampleRepository = sampleRepository;
        this.folderRepository = folderRepository;
        log = logger;
        this.customPropertyService = customPropertyService;
        this.userDbConnection = userDbConnection;
        this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
    }

    protected override ICustomPropertyService CustomPropertyService => customPropertyService;

    /// <summary>
    /// Goes through the full read path, including patch sorting and sample loading, with a freshly
    /// created filter set.
    /// </summary>
    public override async Task<IList<PatchesChart>> GetAllAsync(CancellationToken cancellationToken)
    {
        return await GetByFilterAsync(new PatchesChartFilterSet(), cancellationToken).ConfigureAwait(false);
    }

    #region IPatchesChartRepository Members

    public async Task<IList<PatchesChart>> GetByFilterAsync(PatchesChartFilterSet filter, CancellationToken cancellationToken)
    {
        // The inner overload is awaited inside the using block, so the read-only context stays
        // open until the samples are loaded, then it is disposed.
        using (IColibriDbContext ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection))
        {
            return await GetByFilterAsync(ctx, filter, cancellationToken).ConfigureAwait(false);
        }
    }
    /// <summary>
    /// The chart query itself goes through Repository; only sample loading uses ctx, so the caller
    /// owns and disposes that context.
    /// </summary>
    public async Task<IList<PatchesChart>> GetByFilterAsync(
        IColibriDbContext ctx,
        PatchesChartFilterSet filter,
        CancellationToken cancellationToken
        )
    {
        IList<PatchesChart> res = await Repository.GetByFilterAsync<PatchesChart>(
            cancellationToken,
            GetPredicateExpression(filter, cancellationToken),
            includeProperties: GetIncludes(filter),
            skipResults: null,
            maxResults: filter.MaxResults
            ).ConfigureAwait(false);

        // An empty result returns a new empty list and skips patch sorting and sample loading.
        if (res.Count == 0)
        {
            log.DebugFormat("No PatchesCharts found on the database.");
            return new List<PatchesChart>();
        }

        foreach (PatchesChart pc in res)
        {
            log.InfoFormat("PatchesChartEf6Repository GetByFilterAsync order patches");
            // Sorting, clearing and re-adding makes the collection itself hold the order; for
            // example, patches with Index 3, 1, 2 end up stored as 1, 2, 3.
            List<Patch> orderedPatches = pc.Patches.OrderBy(p => p.Index).ToList();
            pc.Patches.ClearIKnowWhatIAmDoing();
            pc.Patches.AddRange(orderedPatches);
        }

        if (!filter.ExcludeSamples)
        {
            // Once the samples are attached, IsConsistent is invoked on every chart.
            if (await LoadSamplesAsync(ctx, res, cancellationToken).ConfigureAwait(false) > -1)
            {
                foreach (PatchesChart pc in res)
                {
                    pc.IsConsistent();
                }
            }
        }
        else
        {
            log.WarnFormat("PatchesChartEf6Repository> ExcludeSamples");
        }

        log.InfoFormat("PatchesChartEf6Repository> GetByFilterAsync {0}", res.Count);
        return res;
    }

    public IList<PatchesChart> GetByFilter(PatchesChartFilterSet filter, CancellationToken cancellationToken)
    {
        // Task.Run keeps the async chain off the caller's synchronization context; .Result blocks,
        // and any failure surfaces wrapped in an AggregateException.
        return Task.Run(() => GetByFilterAsync(filter, cancellationToken), cancellationToken).Result;
    }

    public async Task<int> CountAsync(PatchesChartFilterSet filterSet, CancellationToken cancellationToken)
    {
        // Uses the same predicates as GetByFilterAsync, but without includes, MaxResults or sample
        // loading.
        return await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);
    }

    public int Count(PatchesChartFilterSet filterSet, CancellationToken cancellationToken)
    {
        return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
    }

    public override async Task<int> SaveAsync(PatchesChart patchesChart, CancellationToken cancellationToken)
    {
        // Wraps the single chart in an array so it takes the same samples-then-chart path.
        return await SaveAsync(new PatchesChart[] { patchesChart }, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// The return value adds sample and chart counts per chart; for example, samples saving 4 and
    /// the chart saving 1 adds 5 to the total.
    /// </summary>
    public override async Task<int> SaveAsync(IList<PatchesChart> patchesCharts, CancellationToken cancellationToken)
    {
        int totalSaved = 0;
        // Save samples of all PatchesCharts
        foreach (PatchesChart patchesChart in patchesCharts)
        {
            int numSavedSamples = await sampleRepository.SaveAsync(
                    patchesChart.GetSamplesOfPatches(),
                    cancellationToken).ConfigureAwait(false);

            int numSaved = await base.SaveAsync(
                    patchesChart,
                    cancellationToken).ConfigureAwait(false);

            totalSaved += numSavedSamples + numSaved;
        }
        return totalSaved;
    }

    #endregion

    /// <summary>
    /// ForNavigation false selects the full includes, so Patches are loaded and samples get
    /// attached.
    /// </summary>
    public override async Task<PatchesChart> GetSingleAsync(Guid oid, CancellationToken cancellationToken)
    {
        PatchesChartFilterSet filterSet = new();
        filterSet.ForNavigation = false;
        filterSet.AddPrimaryKeys(oid);

        IList<PatchesChart> res = await GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);

        // More than one match logs an error and still returns the first; no match logs a warning
        // and returns null.
        if (res.Count == 1)
        {
            return res[0];
        }
        if (res.Count > 1)
        {
            log.ErrorFormat("PatchesChartEf6Repository GetSingleAsync more than one result! Oid: {0} qcs.Count: {1} -> returning first anyway", oid, res.Count);
            return res[0];
        }
        log.WarnFormat("PatchesChartEf6Repository GetSingleAsync none found! Oid: {0} qcs.Count: {1} -> returning null", oid, res.Count);
        return null;
    }

    public override PatchesChart GetSingle(Guid oid, CancellationToken cancellationToken)
    {
        return Task.Run(() => GetSingleAsync(oid, cancellationToken), cancellationToken).Result;
    }

    /// <summary>
    /// Handles a plain FilterSet by dropping empty guids and then applying only the primary key and
    /// name predicates; calls with a PatchesChartFilterSet bind to the private overload below.
    /// </summary>
    protected override IList<Expression<Func<PatchesChart, bool>>> GetPredicateExpression(
      FilterSet filterSet,
      CancellationToken cancellationToken
      )
    {
        RemoveEmptyGuids(filterSet);

        // get the default Predicate expressions
        return GetPrimaryKeyAndNameExpressions<PatchesChart>(filterSet);
    }

    private IList<Expression<Func<PatchesChart, bool>>> GetPredicateExpression(
        PatchesChartFilterSet filterSet,
        CancellationToken cancellationToken
        )
    {
        // get the default Predicate expressions
        IList<Expression<Func<PatchesChart, bool>>> expressions = GetPredicateExpressionFolderPk<PatchesChart>(filterSet, false, cancellationToken);

        // Colorquality
        Expression<Func<PatchesChart, bool>> qualityColorPredicate = GetCollectionExpression(filterSet.ColorQualityPk, (current, qcId) => current.Or(pc => pc.ColorQualityId == qcId));
        // QC Measurement
        Expression<Func<PatchesChart, bool>> qcMeasPredicate = GetCollectionExpression(filterSet.QcMeasurementPk, (current, qcMeasId) => current.Or(pc => pc.QcMeasurements_Oid == qcMeasId));


        // Starts as true, so a null UserGroups leaves the user-group filter neutral.
        Expression<Func<PatchesChart, bool>> ugPredicate = PredicateBuilder.New<PatchesChart>(true);

        if (filterSet.UserGroups != null)
        {
            // Once UserGroups is non-null, the predicate starts as false, so an empty list or no
            // matching folders matches no chart at all.
            ugPredicate = PredicateBuilder.New<PatchesChart>(false);

            if (filterSet.UserGroups.Count > 0)
            {
                //get user specific patchesCharts
                FolderFilterSet folderFilterSet = new();
                folderFilterSet.ForNavigation = true;
                // The folder query combines the principal's claim groups with the requested groups
                // and is limited to colour chart folders.
                folderFilterSet.AddUserGroups(colibriClaimsPrincipalProvider.ClaimsPrincipal.UserGroupsFromClaims());
                folderFilterSet.AddFolderTypes(FolderType.FolderTypeEnum.ColorChartId);
                folderFilterSet.AddUserGroups(filterSet.UserGroups);

                // A synchronous folder query runs while the predicate is being built, before the
                // chart query executes.
                List<Folder> folders = folderRepository.GetByFilter(folderFilterSet, cancellationToken).ToList();

                if (folders.Count > 0)
                {
                    // Each folder is ORed in; folders F1 and F2 give FolderOid == F1 || FolderOid
                    // == F2.
                    ugPredicate = folders.Aggregate(ugPredicate, (Expression<Func<PatchesChart, bool>> current, Folder folder) => current.Or(patchesChart => patchesChart.FolderOid == folder.Oid));
                }
            }
        }

        // Patch, cie lab inside
        Expression<Func<PatchesChart, bool>> labPredicate;

        // All four of L, a, b and DeltaE must be set; if any is missing, the Lab filter is
        // neutral.
        if (filterSet.L != null && filterSet.a != null && filterSet.b != null && filterSet.DeltaE != null)
        {
            // A chart matches if any patch lies within DeltaE of (L, a, b) in Euclidean Lab
            // distance, compared squared so no square root is needed. With L 50, a 0, b 0 and
            // DeltaE 2, a patch at (51, 1, 1) gives 1+1+1 = 3 ≤ 4 and matches. Patches with any
            // null Lab component never match.
            labPredicate = patchesChart => patchesChart.Patches.Any((Patch patch) =>
                patch.CieL != null &&
                patch.CieA != null &&
                patch.CieB != null &&
                Math.Pow(((double)(patch.CieL - filterSet.L ?? 0)), 2) +
                Math.Pow(((double)(patch.CieA - filterSet.a ?? 0)), 2) +
                Math.Pow(((double)(patch.CieB - filterSet.b ?? 0)), 2)
                <= Math.Pow((double)filterSet.DeltaE, 2)
                );
        }
        else
        {
            labPredicate = PredicateBuilder.New<PatchesChart>(true); //Neutral-Element
        }

        // The four predicates are ANDed onto the default list, so every active filter must hold.
        AttachToExpressionsAnd(ref expressions, qcMeasPredicate, qualityColorPredicate, ugPredicate, labPredicate);

        return expressions;
    }

    protected Expression<Func<PatchesChart, object>>[] GetIncludes(PatchesChartFilterSet filterSet)
    {
        // Navigation reads use the lighter include set; all other reads get the full includes.
        if (filterSet.ForNavigation)
        {
            return GetIncludesForNavigation();
        }

        return GetIncludesFull();

    }

    protected override Expression<Func<PatchesChart, object>>[] GetIncludesFull()
    {
        // no Folder included;         
        return new Expression<Func<PatchesChart, object>>[]
            {
                i => i.Patches
            };
    }

    /// <summary>
    /// Issues one sample query per chart and returns the total number of samples found. Each sample
    /// is attached to its patch by matching Oid; any exception is logged and rethrown.
    /// </summary>
    private async Task<int> LoadSamplesAsync(IColibriDbContext ctx, IEnumerable<PatchesChart> pcs, CancellationToken cancellationToken)
    {
        try
        {
            int loadedSamples = 0;

            foreach (PatchesChart pc in pcs)
            {
                IList<Guid> sampleOids = new List<Guid>(pc.Patches.Count);

                foreach (Patch p in pc.Patches)
                {
                    // An empty SampleOid means the patch has no sample, so no id is requested for
                    // it.
                    if (p.SampleOid != Guid.Empty)
                    {
                        sampleOids.Add(p.SampleOid);
                    }
                }

                if (sampleOids.Count > 0)
                {
                    SampleFilterSet filterSet = new(sampleOids);
                    var samples2 = (await sampleRepository.GetByFilterAsync(ctx, filterSet, cancellationToken).ConfigureAwait(false)).ToList();

                    // A mismatch only logs a warning. For example, two patches that share a sample
                    // give two ids, but the query may return that sample once.
                    if (samples2.Count != sampleOids.Count)
                    {
                        if (log.IsWarnEnabled)
                        {
                            log.WarnFormat("Could not load as many samples as expected ({0} instead of {1}) from PatchesChart {2}.", samples2.Count, sampleOids.Count, pc.Oid);
                        }
                    }

                    loadedSamples += samples2.Count;

                    foreach (Patch p in pc.Patches)
                    {
                        // Every patch is visited here; when no loaded sample matches its
                        // SampleOid, the lookup yields null and the reference below gets a null
                        // Entity.
                        Sample sample = samples2.Find(z => z.Oid == p.SampleOid);

                        if (sample == null)
                        {
                            log.ErrorFormat("Could not find Sample {0} while loading Samples of Patch {1} on PatchesChart", p.SampleOid, p.Oid, pc.Oid);
                        }

                        // An existing lazy reference is reused and only its Entity replaced;
                        // otherwise a new one is created around the sample.
                        if (p.LazySample != null)
                        {
                            p.LazySample.Entity = sample;
                        }
                        else
                        {
                            p.LazySample = new LazyLoadingReference<Sample> { Entity = sample };
                        }
                    }
                }
            }

            return loadedSamples;
        }
        catch (Exception e)
        {
            // A bare throw keeps the original stack trace after logging.
            log.Error("PatchesChartEf6Repository LoadSamplesAsync", e);
            throw;
        }
    }
}
