/*
 * Runs one combined search over standards, catalog shades, substrates, brand and design items,
 * recipes, QC jobs, color quality records, physical samples and predicted samples, and returns
 * them as one flat list of SearchResult rows. GetByFilterAsync calls each enabled per-kind search
 * in a fixed order. Each search turns the ExtendedSearchFilterSet into a repository-specific
 * filter set, queries its EF6 repository and appends rows to a shared result list, while also
 * collecting the folders those rows sit in. When a target L, a, b is given, rows get color
 * differences against it; the combined list is then sorted, pruned by the requested tolerance, cut
 * to MaxResults, given folder paths from the collected folders and filled with custom properties.
 * Custom property criteria are first resolved into record oids and added as primary-key
 * restrictions, and a filter builder that returns null means that kind contributes no rows.
 */
using System.Diagnostics;
using System.Globalization;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Constants;
using Selratia.Domain.Converters;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Search;
using Selratia.Domain.Tracking;
using Selratia.Domain.Tuples;
using Selratia.Framework.Collections;
using Selratia.Persistence.Common;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
    /// <summary>
    /// Serves both the async and the blocking search and count entry points. All fields are
    /// injected dependencies set once in the constructor; every list, cache and stopwatch used by a
    /// search is local to that call.
    /// </summary>
    public class ExtendedSearchEf6Repository :
        IExtendedSearchRepository, IEf6Repository
    {
        /// <summary>
        /// Concrete EF6 repositories for each entity kind. abstractSampleRepository serves
        /// standards, catalog shades, physical samples and predictions, while sampleRepository is
        /// used only when the standard filter set carries a substrate key.
        /// </summary>
        private readonly AbstractSampleEf6Repository abstractSampleRepository;
        private readonly SampleEf6Repository sampleRepository;
        private readonly PropertyEf6Repository propertyRepository;
        private readonly FolderEf6Repository folderRepository;
        private readonly ResultEf6Repository resultEf6Repository;
        private readonly JobEf6Repository jobEf6Repository;
        private readonly ColorQualityEf6Repository colorQualityEf6Repository;
        private readonly PatchesChartEf6Repository patchesChartEf6Repository;
        private readonly SubstrateEf6Repository substrateEf6Repository;
        private readonly MasterStandardEf6Repository masterStandardEf6Repository;
        private readonly DependentStandardEf6Repository dependentStandardEf6Repository;
        /// <summary>
        /// Color services: the coordinate calculator turns Lab into LabCh, and the three difference
        /// calculators fill the deltaE, DeltaE2000 and DeltaECmc values that GetByFilterAsync later
        /// sorts and prunes by.
        /// </summary>
        private readonly IColorCoordinateCalculator colorCoordinateCalculator;
        private readonly IColorDifferenceCalculator colorDifferenceCalculator;
        private readonly Compute.Abstractions.Common.Colorimetry.Interfaces.IDeltaE2000Calculator deltaE2000Calculator;
        private readonly IDeltaECmcCalculator deltaECmcCalculator;
        private readonly IColibriLoggerSingleton log;
        /// <summary>
        /// Other collaborators: brand and design lookups, the current user's claims for user-group
        /// restricted folder and standard lookups, the default illuminant and observer for
        /// DeltaE2000, colorant set names for recipe rows, and the Lab bounding box used when no
        /// DeltaE radius is set.
        /// </summary>
        private readonly IBrandAndDesignService brandAndDesignService;
        private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
        private readonly IColibriStatusPoco colibriStatusPoco;
        private readonly IStdIlluminantObserverMapper stdIlluminantObserverMapper;
        private readonly IColorantSetPreviewCache colorantSetPreviewCache;
        private readonly ILabBoundingBoxCalculator labBoundingBoxCalculator;

        /// <summary>
        /// Only stores the injected dependencies. No query runs until a search or count method is
        /// called.
        /// </summary>
        public ExtendedSearchEf6Repository(
            AbstractSampleEf6Repository abstractSampleRepository,
            PropertyEf6Repository propertyRepository,
            FolderEf6Repository folderRepository,
            ResultEf6Repository resultEf6Repository,
            JobEf6Repository jobEf6Repository,
            ColorQualityEf6Repository colorQualityEf6Repository,
            PatchesChartEf6Repository patchesChartEf6Repository,
            IColorCoordinateCalculator colorCoordinateCalculator,
            IColorDifferenceCalculator colorDifferenceCalculator,
            IColibriLoggerSingleton log,
            SubstrateEf6Repository substrateEf6Repository,
            SampleEf6Repository sampleRepository,
            MasterStandardEf6Repository masterStandardEf6Repository,
            DependentStandardEf6Repository dependentStandardEf6Repository,
            Compute.Abstractions.Common.Colorimetry.Interfaces.IDeltaE2000Calculator deltaE2000Calculator,
            IDeltaECmcCalculator deltaECmcCalculator,
            IBrandAndDesignService brandAndDesignService,
            IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider,
            IColibriStatusPoco colibriStatusPoco,
            IStdIlluminantObserverMapper stdIlluminantObserverMapper,
            IColorantSetPreviewCache colorantSetPreviewCache,
            ILabBoundingBoxCalculator labBoundingBoxCalculator)
        {
            this.abstractSampleRepository = abstractSampleRepository;
            this.propertyRepository = propertyRepository;
            this.folderRepository = folderRepository;
            this.resultEf6Repository = resultEf6Repository;
            this.jobEf6Repository = jobEf6Repository;
            this.colorQualityEf6Repository = colorQualityEf6Repository;
            this.patchesChartEf6Repository = patchesChartEf6Repository;
            this.colorCoordinateCalculator = colorCoordinateCalculator;
            this.colorDifferenceCalculator = colorDifferenceCalculator;
            this.log = log;
            this.substrateEf6Repository = substrateEf6Repository;
            this.sampleRepository = sampleRepository;
            this.masterStandardEf6Repository = masterStandardEf6Repository;
            this.dependentStandardEf6Repository = dependentStandardEf6Repository;
            this.deltaE2000Calculator = deltaE2000Calculator;
            this.deltaECmcCalculator = deltaECmcCalculator;
            this.brandAndDesignService = brandAndDesignService;
            this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
            this.colibriStatusPoco = colibriStatusPoco;
            this.stdIlluminantObserverMapper = stdIlluminantObserverMapper;
            this.colorantSetPreviewCache = colorantSetPreviewCache;
            this.labBoundingBoxCalculator = labBoundingBoxCalculator;
        }

        /// <summary>
        /// Rows are appended kind by kind in the fixed order below, so without a color distance
        /// sort the output is grouped by kind in that order. Each per-kind method also checks its
        /// own flag, and a kind whose filter builder returns null adds nothing without stopping the
        /// others.
        /// </summary>
        public async Task<IList<SearchResult>> GetByFilterAsync(
            ExtendedSearchFilterSet filterSet,
            CancellationToken cancellationToken)
        {
            // Both scopes wrap the whole search, including the final custom property load, and are
            // disposed when the method returns or throws.
            using (new ReadonlyRepositoryContext())
            using (new LoadSaveHandlersDisabledContext())
            {
                // sw times each step and is restarted after each log line; swTotal times the whole
                // call for the final log entry.
                var sw = new Stopwatch();
                var swTotal = new Stopwatch();
                swTotal.Start();

                log.Debug("Performing extended search async.");

                log.Debug(filterSet);

                // searchResults collects rows from every kind. folders collects the folder
                // entities behind those rows, so that paths for all of them can be resolved in a
                // single call near the end.
                var searchResults = new List<SearchResult>();
                var folders = new List<IPreviewFolder>();
                // Cancellation is checked here only, returning an empty list. Later steps pass the
                // token to their queries instead, and some per-kind methods check it between their
                // own steps.
                if (cancellationToken.IsCancellationRequested) return searchResults;
                // The target stays null unless all three of L, a and b are set. With a null target
                // no row gets L/a/b delta values, so a distance sort has nothing computed to order
                // by.
                IColorCoordLabCh? colorCoordinateTarget = null;
                if (filterSet.L != null && filterSet.a != null && filterSet.b != null)
                {
                    log.Debug("Create color coordinate for target.");
                    colorCoordinateTarget = colorCoordinateCalculator.LabChFromLab(filterSet.L.Value,
                        filterSet.a.Value, filterSet.b.Value);
                }

                sw.Start();
                // count holds the list size before each kind runs, so each log line reports only
                // that kind's additions. For example, 12 rows before catalogs and 30 after gives
                // "18 catalogs found".
                var count = 0;
                // Standards must run first: their grouping step rebuilds the whole shared list,
                // and at this point that list holds only standard rows.
                if (filterSet.SearchStandards)
                {
                    await SearchStandardsAsync(filterSet, searchResults, folders, colorCoordinateTarget,
                        cancellationToken).ConfigureAwait(false);
                }

                

                log.DebugFormat("{0} standards found. Time elapsed {1}", searchResults.Count - count, sw.Elapsed);

                count = searchResults.Count;
                sw.Restart();
                if (filterSet.SearchCatalogs)
                {
                    await SearchCatalogsAsync(filterSet, searchResults, folders, colorCoordinateTarget, cancellationToken)
                        .ConfigureAwait(false);
                }

                

                log.DebugFormat("{0} catalogs found. Time elapsed {1}", searchResults.Count - count, sw.Elapsed);

                count = searchResults.Count;
                sw.Restart();
                if (filterSet.SearchSubstrates)
                {
                    await SearchSubstratesAsync(filterSet, searchResults, folders, colorCoordinateTarget,
                        cancellationToken).ConfigureAwait(false);
                }



                log.DebugFormat("{0} substrates found. Time elapsed {1}", searchResults.Count - count, sw.Elapsed);

                count = searchResults.Count;
                sw.Restart();
                // Brand, sub-brand and SKU rows come ready-made from the brand and design service.
                // No folders are collected for them here and no color differences are computed
                // here.
                if (filterSet.SearchBrands || filterSet.SearchSubBrands || filterSet.SearchSkus)
                {
                    await SearchBrandAndDesignAsync(filterSet, searchResults, cancellationToken)
                        .ConfigureAwait(false);
                }

                

                log.DebugFormat("{0} Brands/SubBrands/SKUs found. Time elapsed {1}", searchResults.Count - count,
                    sw.Elapsed);

                count = searchResults.Count;
                sw.Restart();
                if (filterSet.SearchRecipes)
                {
                    await SearchRecipesAsync(filterSet, searchResults, folders, colorCoordinateTarget, cancellationToken)
                        .ConfigureAwait(false);
                }



                log.DebugFormat("{0} recipes found. Time elapsed {1}", searchResults.Count - count, sw.Elapsed);

                count = searchResults.Count;
                sw.Restart();
                if (filterSet.SearchQcJobs)
                {
                    await SearchQcJobsAsync(filterSet, searchResults, folders, cancellationToken).ConfigureAwait(false);
                }



                log.DebugFormat("{0} qc jobs found. Time elapsed {1}", searchResults.Count - count, sw.Elapsed);

                count = searchResults.Count;
                sw.Restart();
                if (filterSet.SearchColorQuality)
                {
                    await SearchColorQualityAsync(filterSet, searchResults, folders, cancellationToken)
                        .ConfigureAwait(false);
                }



                log.DebugFormat("{0} color quality found. Time elapsed {1}", searchResults.Count - count, sw.Elapsed);

                count = searchResults.Count;
                sw.Restart();
                if (filterSet.SearchSample)
                {
                    await SearchSampleAsync(filterSet, searchResults, folders, colorCoordinateTarget, cancellationToken)
                        .ConfigureAwait(false);
                }



                log.DebugFormat("{0} samples found. Time elapsed {1}", searchResults.Count - count, sw.Elapsed);

                count = searchResults.Count;
                sw.Restart();
                if (filterSet.SearchPrediction)
                {
                    await SearchPredictionAsync(filterSet, searchResults, folders, colorCoordinateTarget,
                        cancellationToken).ConfigureAwait(false);
                }



                log.DebugFormat("{0} predictions found. Time elapsed {1}", searchResults.Count - count, sw.Elapsed);

                sw.Restart();

                // The three checks come from the filter set. When more than one is true, the
                // DeltaE2000 key decides the sort first, then deltaE, then DeltaECmc.
                var deltaE00Search = filterSet.IsDeltaE00Search();
                var deltaESearch = filterSet.IsDeltaESearch();
                var deltaECmcSearch = filterSet.IsDeltaECmcSearch();

                if (deltaE00Search || deltaESearch || deltaECmcSearch)
                {
                    log.Debug("Sorting search results.");

                    if (deltaE00Search)
                    {
                        // Ascending order puts the smallest color difference first, which is what
                        // the later MaxResults cut relies on to keep the closest matches.
                        searchResults = searchResults.OrderBy(i => i["DeltaE2000"]).ToList();
                    }
                    else if (deltaESearch)
                    {
                        searchResults = searchResults.OrderBy(i => i["deltaE"]).ToList();
                    }
                    else
                    {
                        searchResults = searchResults.OrderBy(i => i["DeltaECmc"]).ToList();
                    }

                    // Only DeltaE2000 and DeltaECmc rows are pruned here. A plain DeltaE tolerance
                    // is passed to the repositories through SetLabBoundingBox instead. The other
                    // two limits reach the queries only as the widened range from
                    // GetDeltaECatchRange, so the exact limit is applied at this point.
                    if (deltaE00Search)
                    {
                        // Walks backwards so that RemoveAt does not shift rows that have yet to be
                        // checked. A row is removed only when both its value and the limit are
                        // present and the value is larger. Example: limit 1.0 with values 0.4 and
                        // 1.3 keeps only the 0.4 row. A value that is not a double is never
                        // removed.
                        for (var i = searchResults.Count - 1; i >= 0; i--)
                        {
                            var deltaECalculated = searchResults[i]["DeltaE2000"] as double?;
                            if (deltaECalculated > filterSet.DeltaE00 &&
                                deltaECalculated != null &&
                                filterSet.DeltaE00 != null)
                            {
                                searchResults.RemoveAt(i);
                            }
                        }
                    }

                    if (deltaECmcSearch)
                    {
                        // Same backward pruning for CMC. For example, limit 2.0 with values 1.1,
                        // 2.5 and 1.9 keeps the rows with 1.1 and 1.9.
                        for (var i = searchResults.Count - 1; i >= 0; i--)
                        {
                            var deltaECmcCalculated = searchResults[i]["DeltaECmc"] as double?;
                            if (deltaECmcCalculated > filterSet.DeltaECmc &&
                                deltaECmcCalculated != null &&
                                filterSet.DeltaECmc != null)
                            {
                                searchResults.RemoveAt(i);
                            }
                        }
                    }
                }

                
                // The cut comes after sorting, so a color distance search keeps the closest rows.
                // For example, 1200 rows with MaxResults 50 keeps the 50 smallest differences. The
                // repository queries ran with GetMaxResults, which is 1000 for distance searches,
                // so enough candidates reach this sort.
                if (filterSet.MaxResults != null && searchResults.Count > filterSet.MaxResults)
                {
                    log.DebugFormat("Restrict maximum number of search results of '{0}' to '{1}'.", searchResults.Count,
                        filterSet.MaxResults);
                    searchResults = searchResults.Take(filterSet.MaxResults.Value).ToList();
                }

                // Paths for all collected folders are resolved in one call. A row whose FolderOid
                // is missing from the returned map gets an empty path, and rows without a
                // FolderOid keep whatever Path they already had.
                if (filterSet.FillInFolderPaths)
                {
                    log.Debug("Creating folder paths for search results.");
                    var paths = await folderRepository.GetFolderPaths(folders, cancellationToken).ConfigureAwait(false);

                    foreach (var i in searchResults)
                    {
                        if (i.FolderOid != null)
                        {
                            i.Path = paths.TryGetValue(i.FolderOid.Value, out var path) ? path : "";

                            // Recipe-sample rows sit inside a result, so the container name is
                            // appended to the folder path. For example, folder path "Lab/Blue"
                            // with container "R1" gives "Lab/Blue/R1".
                            if (i.SearchContainerTypeEnum == SearchContainerTypeEnum.RecipeSample)
                            {
                                i.Path = $"{i.Path}/{i.ContainerName}";
                            }
                        }
                    }

                    log.DebugFormat("Create folder patch for search results finished. Time elapsed {0}", sw.Elapsed);
                    sw.Restart();
                }

                log.DebugFormat("Sorting search results finished. Time elapsed {0}", sw.Elapsed);
                sw.Restart();

                // Custom properties are loaded last, so they are fetched only for rows that
                // survived pruning and the MaxResults cut.
                await LoadCustomPropertiesAsync(searchResults, cancellationToken).ConfigureAwait(false);

                log.DebugFormat("Load custom properties finished. Time elapsed {0}", sw.Elapsed);

                sw.Stop();

                swTotal.Stop();
                log.DebugFormat("Search finished. {0} items found. Time elapsed {1}", searchResults.Count,
                    swTotal.Elapsed);

                return searchResults;
            }
        }

        /// <summary>
        /// Blocks the caller until the async search finishes. Task.Run starts the search on the
        /// thread pool, so its continuations do not need the caller's synchronization context. Any
        /// failure surfaces from Result wrapped in an AggregateException.
        /// </summary>
        public IList<SearchResult> GetByFilter(
            ExtendedSearchFilterSet filterSet,
            CancellationToken cancellationToken)
        {
            log.Debug("Performing extended search.");
            return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        /// <summary>
        /// Collects standards in stages. First come the matching standards and their dependent
        /// standards, then an optional master/dependent expansion, then a full reload by primary
        /// key. That reload is turned into folder rows, recipe/QC rows and dependent-standard rows,
        /// and dependents can optionally be grouped under their master.
        /// </summary>
        private async Task SearchStandardsAsync(
            ExtendedSearchFilterSet filterSet,
            List<SearchResult> searchResults,
            List<IPreviewFolder> folders,
            IColorCoordLabCh? colorCoordinateTarget,
            CancellationToken cancellationToken)
        {
            // The flag is checked again here, so the method adds nothing when standards are off,
            // whoever calls it.
            if (!filterSet.SearchStandards) return;

            log.Debug("Searching standards.");

            // Both branches build the filter set while a StandardInFolderOnlySearchContext is
            // active. This makes GetRecordOidsForCustomPropertyFilter use the
            // standards-and-dependents-in-folders property query, and the scope ends when the
            // branch returns. Null means the custom property filter left nothing to find. Every
            // call rebuilds the set from scratch, so brand and property lookups run again each
            // time.
            async Task<SampleFilterSet?> CreateStandardFilterSet(bool forNavigation = false)
            {
                if (filterSet.SearchStandardInFolder)
                {
                    using var _ = new StandardInFolderOnlySearchContext();
                    var f = await CreateFilterSetAsync(filterSet, filterSet.StandardPropertyTypeIdValues,
                        SAMPLE_TYPE.Standard, cancellationToken).ConfigureAwait(false);
                    if (f == null)
                        return null;
                    f.ForNavigation = forNavigation;
                    return f;
                }

                using var _2 = new StandardInFolderOnlySearchContext();
                var f2 = await CreateFilterSetAsync(filterSet, filterSet.StandardPropertyTypeIdValues,
                    SAMPLE_TYPE.Standard, cancellationToken).ConfigureAwait(false);
                if (f2 == null)
                    return null;
                f2.ForNavigation = forNavigation;
                return f2;
            }

            // forNavigationSamples gathers every standard, dependent and master to include. Only
            // their oids are used later, for the full reload.
            List<AbstractSample> forNavigationSamples = new();

            // Every filter set built in this method uses forNavigation true. A null set ends the
            // standard search with no rows.
            SampleFilterSet? sampleFilterSet = await CreateStandardFilterSet(forNavigation: true);

            if (sampleFilterSet == null) return;

            HashSet<Guid> nowIn;

            // With a substrate key on the filter set, the typed sample repository is queried
            // instead of the abstract one. Dependent standards are then fetched with a freshly
            // built filter set.
            if (sampleFilterSet.SubstratePk != null)
            {
                var samplesNavigation = (
                    await sampleRepository.GetByFilterAsync(sampleFilterSet, cancellationToken)
                        .ConfigureAwait(false)).ToList();
                
                forNavigationSamples.AddRange(samplesNavigation);
                // nowIn holds the oids already collected, so a dependent standard that also
                // matched the first query is not added twice.
                nowIn = new HashSet<Guid>(forNavigationSamples.Select((i) => i.Oid));

                var dependentStandardFilterSetForNavigation =
                    await CreateStandardFilterSet(forNavigation: true);

                var dependentStandardsForNavigation = await dependentStandardEf6Repository
                    .GetByFilterAsync(dependentStandardFilterSetForNavigation, cancellationToken)
                    .ConfigureAwait(false);

                foreach (var dependentStandard in dependentStandardsForNavigation)
                {
                    if (!nowIn.Contains(dependentStandard.Oid))
                    {
                        forNavigationSamples.Add(dependentStandard);
                    }
                }
            }
            else
            {
                var sampleFilterSetForNavigation =
                    await CreateStandardFilterSet(forNavigation: true);


                var samplesForNavigation = (await abstractSampleRepository
                    .GetByFilterAsync(sampleFilterSetForNavigation, cancellationToken)
                    .ConfigureAwait(false)).ToList();

                forNavigationSamples.AddRange(samplesForNavigation);

                nowIn = new HashSet<Guid>(forNavigationSamples.Select((i) => i.Oid));

                // Dependent standards are first found with the full filter. They are then loaded
                // again by their oids alone, with ForNavigation, so the list that gets merged
                // carries only that primary-key restriction.
                var dependentStandardFilterSetForNavigation = await CreateStandardFilterSet(forNavigation: true);
                var dependentStandardsForNavigation = await dependentStandardEf6Repository
                    .GetByFilterAsync(dependentStandardFilterSetForNavigation, cancellationToken)
                    .ConfigureAwait(false);
                
                var dependentStandardOids = new HashSet<Guid>(dependentStandardsForNavigation.Select((i) => i.Oid));
                
                dependentStandardsForNavigation = await dependentStandardEf6Repository
                    .GetByFilterAsync(new SampleFilterSet(dependentStandardOids) { ForNavigation = true }, cancellationToken)
                    .ConfigureAwait(false);

                foreach (var dependentStandard in dependentStandardsForNavigation)
                {
                    if (!nowIn.Contains(dependentStandard.Oid))
                    {
                        forNavigationSamples.Add(dependentStandard);
                    }
                }
            }

            // Expansion works from the oids collected so far. Dependents of matched masters are
            // added first, then masters of the dependents now in the list.
            if (filterSet.IncludeMasterStandard || filterSet.IncludeDependentStandard)
            {
                // samplePksForLoad is a snapshot taken before expansion, so masters are looked up
                // only among the originally matched oids.
                var samplePksForLoad = new HashSet<Guid>(forNavigationSamples.Select((i) => i.Oid));

                if (filterSet.IncludeDependentStandard) // for master standard
                {
                    // The master lookup loads identity data only. Measurements, substrate,
                    // whitebase, custom properties and breakdowns are all excluded.
                    var sampleFilterSetMaster = new SampleFilterSet(samplePksForLoad)
                    {
                        ExcludeMeasurements = true,
                        ExcludeSubstrate = true,
                        ExcludeWhitebase = true,
                        ExcludeCustomProperties = true,
                        ExcludePrivateCustomProperties = true,
                        ExcludeBreakdowns = true
                    };

                    // Each loaded master's Dependents are flattened into one array. Those whose
                    // oid is already collected are skipped before the rest are appended.
                    var masterStandards = (
                            await masterStandardEf6Repository.GetByFilterAsync(sampleFilterSetMaster, cancellationToken)
                                .ConfigureAwait(false))
                        .SelectMany((i) => i.Dependents).ToArray();

                    var alreadyIn = new HashSet<Guid>(forNavigationSamples.Select((i) => i.Oid));
                    var masterStandardsToAdd = masterStandards.Where((i) => !alreadyIn.Contains(i.Oid)).ToArray();

                    forNavigationSamples.AddRange(masterStandardsToAdd);
                }

                // Runs after the dependent expansion, so dependents added there are also used to
                // find masters. Only DependentStandard entries are reloaded to read MasterSample.
                // A dependent without a master contributes Guid.Empty to the key set.
                if (filterSet.IncludeMasterStandard) // for dependent standard
                {
                    var samplesNavigation = new HashSet<Guid>(forNavigationSamples.Where((i) => i is DependentStandard)
                        .Select(j => j.Oid));

                    var dependentStandardFilterSet1 = new SampleFilterSet(samplesNavigation)
                    {
                        ExcludeBreakdowns = true,
                        ExcludeMeasurements = true,
                        ExcludeSubstrate = true,
                        ExcludeWhitebase = true,
                        ExcludeCustomProperties = true,
                        ExcludePrivateCustomProperties = true
                    };

                    var dependentStandards = await dependentStandardEf6Repository
                        .GetByFilterAsync(dependentStandardFilterSet1, cancellationToken).ConfigureAwait(false);

                    var masterStandardPks = new HashSet<Guid>();

                    foreach (var dependentStandard in dependentStandards)
                    {
                        var masterOid = dependentStandard.MasterSample?.Oid ?? Guid.Empty;
                        masterStandardPks.Add(masterOid);
                    }

                    var sampleFilterSet1 = new SampleFilterSet(masterStandardPks)
                    {
                        ForNavigation = true
                    };

                    var masterStandards =
                        await masterStandardEf6Repository.GetByFilterAsync(sampleFilterSet1, cancellationToken)
                            .ConfigureAwait(false);

                    var alreadyIn = new HashSet<Guid>(forNavigationSamples.Select((i) => i.Oid));
                    var masterStandardsToAdd = masterStandards.Where((i) => !alreadyIn.Contains(i.Oid)).ToArray();

                    forNavigationSamples.AddRange(masterStandardsToAdd);
                }
            }

            // All collected oids are loaded again in one query with a plain primary-key filter set
            // that is not marked for navigation. This list feeds every row built below.
            var samplePks = new HashSet<Guid>(forNavigationSamples.Select((i) => i.Oid));

            var samples =
                await abstractSampleRepository
                    .GetByFilterAsync(new SampleFilterSet(samplePks), cancellationToken)
                    .ConfigureAwait(false);

            // Folder rows are made only for standards that are in at least one folder; see
            // CreateSearchResultsAsync.
            if (filterSet.SearchStandardInFolder)
            {
                await CreateSearchResultsAsync(samples, folders, searchResults, colorCoordinateTarget,
                        SearchDataTypeEnum.Standard, SearchContainerTypeEnum.StandardFolder, cancellationToken)
                    .ConfigureAwait(false);
            }

            // Standards referenced by recipe or QC results also yield rows for those results, so a
            // standard can appear once as a folder row and again for each referencing result.
            if (filterSet.SearchStandardInQcJob || filterSet.SearchStandardInRecipe)
            {
                var resultTypes = new List<RESULT_TYPE>();
                if (filterSet.SearchStandardInRecipe) resultTypes.Add(RESULT_TYPE.RECIPE);
                if (filterSet.SearchStandardInQcJob) resultTypes.Add(RESULT_TYPE.QC);

                var results = await LoadResultsBySample(samples, SAMPLE_TYPE.Standard, resultTypes, filterSet,
                    cancellationToken).ConfigureAwait(false);

                CreateSearchResults(results, folders, searchResults, colorCoordinateTarget,
                    SearchDataTypeEnum.Standard, filterSet);
            }

            // masterStandardCache lives for this loop only, so each master is loaded at most once
            // per search. Dependent standards that earlier steps did not turn into a row get one
            // here, with their master as container. The ItemOid check sees only standard rows,
            // because this kind runs first.
            var masterStandardCache = new Dictionary<Guid, MasterStandard>();
            nowIn = new HashSet<Guid>(searchResults.Select((i) => i.ItemOid));

            foreach (var i in samples)
            {
                if (i is DependentStandard dependent and not null)
                {
                    if (!nowIn.Contains(dependent.Oid))
                    {
                        var (dto, _) = await CreateSearchResultForDependentStandardsAsync(masterStandardCache, dependent,
                            colorCoordinateTarget, SearchDataTypeEnum.Standard,
                            SearchContainerTypeEnum.DependentStandard, cancellationToken).ConfigureAwait(false);
                        searchResults.Add(dto!);
                    }
                }
            }

            // Grouping keeps all non-dependent rows in order and inserts each master's dependents
            // right after that master's row. Example: rows [M1, S2], with D1 and D2 under M1 and
            // D3 under M9, become [M1, D1, D2, S2]. D3 is left out because M9 has no row of its
            // own.
            if (filterSet.GroupStandards)
            {
                try
                {
                    List<SearchResult> newSearchResults = new();
                    var standardSearchResults =
                        searchResults.Where(i => i.SearchContainerTypeEnum != SearchContainerTypeEnum.DependentStandard)
                            .ToArray();
                    var dependentStandardSearchResults = searchResults
                        .Where(i => i.SearchContainerTypeEnum == SearchContainerTypeEnum.DependentStandard)
                        .ToArray();
                    newSearchResults.AddRange(standardSearchResults);

                    // Dependents without a container fall into the Guid.Empty group. Rows with an
                    // empty ItemOid are skipped below, so that group is never inserted.
                    var dependentStandardSearchResultGroups = dependentStandardSearchResults.GroupBy((i) =>
                        i.ContainerOid != null ? i.ContainerOid.Value : Guid.Empty).ToArray();

                    var containers = new HashSet<Guid>(dependentStandardSearchResultGroups.Select((i) => i.Key));

                    // The loop runs over the growing list, so inserted dependent rows are visited
                    // as well. Their ItemOid is compared against the container keys like any other
                    // row.
                    for (int i = 0; i < newSearchResults.Count; i++)
                    {
                        var dto = newSearchResults[i];
                        var possibleContainerOid = dto.ItemOid;

                        if (possibleContainerOid == Guid.Empty) continue;

                        if (containers.Contains(possibleContainerOid))
                        {
                            var group = dependentStandardSearchResultGroups.FirstOrDefault((i) =>
                                i.Key == possibleContainerOid)?.ToArray();

                            if (group != null)
                            {
                                newSearchResults.InsertRange(i + 1, group);
                            }
                        }
                    }

                    // The shared list is replaced only after the new order is complete. If an
                    // exception is thrown before this point, it is logged and the list stays as it
                    // was.
                    searchResults.Clear();
                    searchResults.AddRange(newSearchResults);
                }
                catch (Exception e)
                {
                    log.Error("Grouping of Standards failed.", e);
                }
            }
        }

        /// <summary>
        /// Counts by running the full search, including sorting, pruning, paths and custom property
        /// loading. It therefore costs as much as GetByFilterAsync, and its result never exceeds
        /// MaxResults.
        /// </summary>
        public async Task<int> CountAsync(ExtendedSearchFilterSet filterSet,
            CancellationToken cancellationToken)
        {
            log.Debug("Performing extended search count async.");
            return (await GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false)).Count;
        }

        /// <summary>
        /// Blocking wrapper with the same Task.Run and Result pattern as GetByFilter. Failures come
        /// back wrapped in an AggregateException.
        /// </summary>
        public int Count(ExtendedSearchFilterSet filterSet, CancellationToken cancellationToken)
        {
            log.Debug("Performing extended search count.");
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        /// <summary>
        /// Same flow as the standard search without any master/dependent handling. One filter set
        /// selects catalog shades, folder rows are added when SearchCatalogInFolder is set, and
        /// rows are added for recipe or QC results that reference the shades.
        /// </summary>
        private async Task SearchCatalogsAsync(ExtendedSearchFilterSet filterSet, IList<SearchResult> searchResults,
            List<IPreviewFolder> folders, IColorCoordLabCh? colorCoordinateTarget, CancellationToken cancellationToken)
        {
            log.Debug("Searching catalogs.");

            if (!filterSet.SearchCatalogs) return;

            // Both branches build the same filter set, but only the in-folder branch does so
            // inside StandardInFolderOnlySearchContext. That context switches the custom property
            // lookup to the in-folders query.
            async Task<SampleFilterSet?> CreateCatalogFilterSet()
            {
                if (filterSet.SearchCatalogInFolder)
                {
                    using var _ = new StandardInFolderOnlySearchContext();
                    return await CreateFilterSetAsync(filterSet, filterSet.CatalogPropertyTypeIdValues,
                        SAMPLE_TYPE.CatalogShade, cancellationToken).ConfigureAwait(false);
                }

                return await CreateFilterSetAsync(filterSet, filterSet.CatalogPropertyTypeIdValues, SAMPLE_TYPE.CatalogShade,
                    cancellationToken).ConfigureAwait(false);
            }

            var s1 = await CreateCatalogFilterSet();
            if (s1 == null) return;
            var samples = await abstractSampleRepository.GetByFilterAsync(s1, cancellationToken)
                .ConfigureAwait(false);

            if (filterSet.SearchCatalogInFolder)
            {
                await CreateSearchResultsAsync(samples, folders, searchResults, colorCoordinateTarget,
                        SearchDataTypeEnum.Catalog, SearchContainerTypeEnum.CatalogFolder, cancellationToken)
                    .ConfigureAwait(false);
            }

            if (filterSet.SearchCatalogInQcJob || filterSet.SearchCatalogInRecipe)
            {
                var resultTypes = new List<RESULT_TYPE>();
                if (filterSet.SearchCatalogInQcJob) resultTypes.Add(RESULT_TYPE.QC);
                if (filterSet.SearchCatalogInRecipe) resultTypes.Add(RESULT_TYPE.RECIPE);

                var results = await LoadResultsBySample(samples.ToList(), SAMPLE_TYPE.CatalogShade, resultTypes, filterSet,
                    cancellationToken).ConfigureAwait(false);
                CreateSearchResults(results, folders, searchResults, colorCoordinateTarget,
                    SearchDataTypeEnum.Catalog, filterSet);
            }
        }

        /// <summary>
        /// Substrates are queried through their own repository and become rows only when
        /// SearchSubstratesInFolder is set. No recipe or QC lookup is made for them.
        /// </summary>
        private async Task SearchSubstratesAsync(ExtendedSearchFilterSet filterSet, IList<SearchResult> searchResults,
            List<IPreviewFolder> folders, IColorCoordLabCh? colorCoordinateTarget, CancellationToken cancellationToken)
        {
            log.Debug("Searching substrates.");

            if (!filterSet.SearchSubstrates) return;

            // CreateFilterSetAsync has no case for SUBSTRATE, so this filter set always gets
            // ExcludeSamplesInResults true.
            var sampleFilterSet = await CreateFilterSetAsync(filterSet, filterSet.SubstratePropertyTypeIdValues,
                SAMPLE_TYPE.SUBSTRATE, cancellationToken).ConfigureAwait(false);
            if (sampleFilterSet == null) return;

            var samples = await substrateEf6Repository.GetByFilterAsync(sampleFilterSet, cancellationToken)
                .ConfigureAwait(false);

            if (filterSet.SearchSubstratesInFolder)
            {
                await CreateSearchResultsAsync(samples, folders, searchResults, colorCoordinateTarget,
                    SearchDataTypeEnum.Substrate, SearchContainerTypeEnum.SubstrateFolder, cancellationToken)
                    .ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The service turns the whole filter set into finished rows, which are appended as
        /// returned.
        /// </summary>
        private async Task SearchBrandAndDesignAsync(ExtendedSearchFilterSet filterSet,
            List<SearchResult> searchResults, CancellationToken cancellationToken)
        {
            var brands =
                await brandAndDesignService.SearchAsync(filterSet, cancellationToken).ConfigureAwait(false);
            searchResults.AddRange(brands);
        }

        /// <summary>
        /// Recipes are matched as recipe results, which are reduced to one row per result oid. Each
        /// row's color comes from the sample chosen in CreateSearchResult.
        /// </summary>
        private async Task SearchRecipesAsync(ExtendedSearchFilterSet filterSet, IList<SearchResult> searchResults,
            List<IPreviewFolder> folders, IColorCoordLabCh? colorCoordinateTarget, CancellationToken cancellationToken)
        {
            log.Debug("Searching recipes.");

            if (!filterSet.SearchRecipes) return;

            IList<Result>? results;
            // A non-quick search that also has user group, primary key, name or id criteria
            // queries recipes first and applies recipe custom properties afterwards. Every other
            // case turns the property matches into primary keys before querying.
            if (!filterSet.QuickSearch &&
                (filterSet.UserGroups != null ||
                    filterSet.PrimaryKeys != null ||
                    filterSet.Names != null ||
                    filterSet.Ids != null))
            {
                results = await SearchRecipesPostCustomPropertyFilter(filterSet, cancellationToken)
                    .ConfigureAwait(false);
            }
            else
            {
                results = await SearchRecipesPreCustomPropertyFilter(filterSet, cancellationToken)
                    .ConfigureAwait(false);
            }

            if (results != null)
            {
                // Results with the same Oid are reduced to the one with the highest Sequence. For
                // example, entries for X with Sequence 1, 3 and 2 leave the Sequence 3 entry. With
                // equal sequences the first one seen is kept.
                var lastSequenceResults = new Dictionary<Guid, Result>();
                foreach (var i in results)
                {
                    if (lastSequenceResults.ContainsKey(i.Oid))
                    {
                        if (lastSequenceResults[i.Oid].Sequence < i.Sequence)
                        {
                            lastSequenceResults[i.Oid] = i;
                        }
                    }
                    else
                    {
                        lastSequenceResults.Add(i.Oid, i);
                    }
                }

                // Colorant set previews are loaded once for all recipe rows and used to fill
                // ColorantSetName.
                var colorantSetPreviews = await colorantSetPreviewCache
                    .GetAllAccessibleColorantSetPreviewsAsync(cancellationToken).ConfigureAwait(false);

                foreach (var kvp in lastSequenceResults)
                {
                    var result = kvp.Value;
                    // Results without a folder produce no row. Only Folder instances are collected
                    // for path building, though the row is still added for other folder types.
                    if (result.Folder != null)
                    {
                        var dto = CreateSearchResult(result, colorCoordinateTarget, SearchDataTypeEnum.Recipe,
                            filterSet, colorantSetPreviews);

                        if (result.Folder is Folder folder)
                        {
                            folders.Add(folder);
                        }

                        searchResults.Add(dto);
                    }
                }
            }
        }

        /// <summary>
        /// Custom property matches become primary keys inside the query filter before the query
        /// runs. Null means recipes are off or the property filter ruled out every recipe.
        /// </summary>
        private async Task<IList<Result>?> SearchRecipesPreCustomPropertyFilter(
            ExtendedSearchFilterSet filterSet, CancellationToken cancellationToken)
        {
            log.Debug("Searching recipes with pre custom property filter.");

            if (!filterSet.SearchRecipes) return null;

            var resultFilterSet =
                await CreateRecipeFilterSetAsync(filterSet, true, cancellationToken).ConfigureAwait(false);
            if (resultFilterSet == null) return null;

            var results = await resultEf6Repository.GetByFilterAsync(resultFilterSet, cancellationToken)
                .ConfigureAwait(false);

            return results;
        }

        /// <summary>
        /// Queries recipes with the other criteria first. It then asks the property repository
        /// which of those oids also match the recipe custom properties, which keeps the property
        /// lookup limited to the loaded oids.
        /// </summary>
        private async Task<IList<Result>?> SearchRecipesPostCustomPropertyFilter(
            ExtendedSearchFilterSet filterSet, CancellationToken cancellationToken)
        {
            log.Debug("Searching recipes with post custom property filter.");

            if (!filterSet.SearchRecipes) return null;

            var resultFilterSet = await CreateRecipeFilterSetAsync(filterSet, false, cancellationToken)
                .ConfigureAwait(false);
            if (resultFilterSet == null) return null;

            var results = await resultEf6Repository.GetByFilterAsync(resultFilterSet, cancellationToken)
                .ConfigureAwait(false);

            IList<Result>? filteredResults;
            if (filterSet.ResultPropertyTypeIdValues != null)
            {
                var oids = new HashSet<Guid>(results.Select((i) => i.Oid));
                var resultOids =
                    await GetRecordOidsForCustomPropertyFilterForRecipe(oids, filterSet.ResultPropertyTypeIdValues,
                        filterSet, cancellationToken).ConfigureAwait(false);

                // No matching oid means no recipe rows at all, rather than an unfiltered list.
                if (resultOids == null || resultOids.Count == 0) return null;

                filteredResults = new List<Result>();
                foreach (var i in results)
                {
                    if (resultOids.Contains(i.Oid))
                    {
                        filteredResults.Add(i);
                    }
                }
            }
            else
            {
                // Without recipe property criteria, the query result is used unchanged.
                filteredResults = results;
            }

            return filteredResults;
        }

        /// <summary>
        /// QC jobs are turned into rows directly, with no color difference values. Their color
        /// range is applied in the query through CreateQcJobFilterSetAsync.
        /// </summary>
        private async Task SearchQcJobsAsync(ExtendedSearchFilterSet filterSet, IList<SearchResult> searchResults,
            List<IPreviewFolder> folders, CancellationToken cancellationToken)
        {
            log.Debug("Searching qc jobs.");

            if (!filterSet.SearchQcJobs) return;

            var jobFilterSet = await CreateQcJobFilterSetAsync(filterSet, cancellationToken).ConfigureAwait(false);
            if (jobFilterSet == null) return;

            var jobResults = await jobEf6Repository.GetByFilterAsync(jobFilterSet, cancellationToken)
                .ConfigureAwait(false);
            foreach (var jobResult in jobResults)
            {
                // Jobs without a parent folder produce no row. For the rest, the parent folder
                // serves as both folder and container, and only Folder instances are kept for path
                // building.
                if (jobResult.ParentFolder != null)
                {
                    // Starts from the job's custom property map, then copies identity, preview and
                    // dates.
                    var searchResult = CreateSearchResult(jobResult);
                    searchResult.ItemOid = jobResult.Oid;
                    searchResult.Name = jobResult.Name;
                    searchResult.ColorPreview = jobResult.ColorPreview;
                    searchResult.ModificationDate = jobResult.ModificationDate;
                    searchResult.CreationDate = jobResult.CreationDate;
                    searchResult.SearchDataTypeEnum = SearchDataTypeEnum.Job;
                    searchResult.SearchContainerTypeEnum = SearchContainerTypeEnum.Job;

                    if (jobResult.ParentFolder is Folder folder)
                    {
                        folders.Add(folder);
                    }

                    searchResult.SetFolderOidAndName(jobResult.ParentFolder);

                    searchResult.ContainerOid = jobResult.ParentFolder.Oid;
                    searchResult.ContainerName = jobResult.ParentFolder.Name;
                    
                    searchResults.Add(searchResult);
                }
            }
        }

        /// <summary>
        /// Base row carrying only the entity's custom property map. Callers fill in identity,
        /// dates, types and color values.
        /// </summary>
        private static SearchResult CreateSearchResult(ModelBaseCustomProperties modelBaseCustomProperties)
        {
            return new SearchResult
            {
                CustomProperties = modelBaseCustomProperties.CustomProperties
            };
        }

        /// <summary>
        /// Color quality properties are keyed by PropertyTypeId. Two properties with the same id
        /// make ToDictionary throw an ArgumentException, which fails the search.
        /// </summary>
        private static SearchResult CreateSearchResult(ColorQuality colorQuality)
        {
            return new SearchResult
            {
                CustomProperties = colorQuality.Properties.ToDictionary((i) => i.PropertyTypeId,
                    (j) => new DomainCustomProperty(j, null))
            };
        }

        /// <summary>
        /// Loads color quality records, then loads their folders in one user-group restricted
        /// query. Rows are emitted only for records whose folder that query returned.
        /// </summary>
        private async Task SearchColorQualityAsync(
            ExtendedSearchFilterSet filterSet,
            IList<SearchResult> searchResults,
            List<IPreviewFolder> folders,
            CancellationToken cancellationToken)
        {
            log.Debug("Searching color quality.");

            if (!filterSet.SearchColorQuality) return;

            var colorQualityFilterSet = await CreateColorQualityFilterSetAsync(filterSet, cancellationToken)
                .ConfigureAwait(false);

            if (colorQualityFilterSet == null) return;
            // Returns on cancellation between steps. Rows already added by earlier kinds stay in
            // the shared list.
            if (cancellationToken.IsCancellationRequested) return;

            var colorQualities =
                await colorQualityEf6Repository.GetByFilterAsync(colorQualityFilterSet, cancellationToken)
                    .ConfigureAwait(false);

            if (cancellationToken.IsCancellationRequested) return;

            // The folder query uses the requested user groups and the GetMaxResults limit. A
            // record whose folder is filtered out this way gets no row.
            var folderFilterSet = new FolderFilterSet();
            AddUserGroups(folderFilterSet, filterSet.UserGroups);
            folderFilterSet.MaxResults = GetMaxResults(filterSet);

            // With no color quality records, the folder query is skipped.
            if (colorQualities.Count == 0) return;

            foreach (var i in colorQualities)
            {
                if (i.FolderOid != null)
                {
                    folderFilterSet.AddPrimaryKeys(i.FolderOid.Value);
                }
            }

            var folderDictionary = new Dictionary<Guid, Folder>();
            var folderRes = await folderRepository.GetByFilterAsync(folderFilterSet, cancellationToken)
                .ConfigureAwait(false);

            foreach (var i in folderRes)
            {
                if (cancellationToken.IsCancellationRequested) return;
                folderDictionary.Add(i.Oid, i);
            }

            foreach (var i in colorQualities)
            {
                if (i.FolderOid != null && folderDictionary.TryGetValue(i.FolderOid.Value, out var folder))
                {
                    var dto = CreateSearchResult(i);
                    dto.ItemOid = i.Oid;
                    dto.Name = i.Name;
                    dto.ColorPreview = i.ColorPreview;
                    dto.ModificationDate = i.ModificationDate;
                    dto.CreationDate = i.CreationDate;
                    // Extra columns are stored by indexer key: business id, pass flag and status,
                    // and the job status with its display name.
                    dto["BusinessId"] = i.BusinessId;
                    dto["Passed"] = i.Passed;
                    dto["PassedStatus"] = i.Status;
                    dto["JobStatus"] = i.CurrentStatusType;
                    dto["JobStatusDisplayString"] = i.CurrentStatusAsType.DisplayName;
                    dto.SearchDataTypeEnum = SearchDataTypeEnum.ColorQuality;
                    dto.SearchContainerTypeEnum = SearchContainerTypeEnum.ColorQuality;

                    folders.Add(folder);
                    dto.SetFolderOidAndName(folder.Oid, folder.Name);
                    dto.ContainerOid = folder.Oid;
                    dto.ContainerName = folder.Name;

                    searchResults.Add(dto);
                }
            }
        }

        /// <summary>
        /// Physical samples are matched by their own filter and then reported through the recipe or
        /// QC results that reference them.
        /// </summary>
        private async Task SearchSampleAsync(
            ExtendedSearchFilterSet filterSet,
            IList<SearchResult> searchResults,
            List<IPreviewFolder> folders,
            IColorCoordLabCh? colorCoordinateTarget,
            CancellationToken cancellationToken)
        {
            log.Debug("Searching samples.");

            if (!filterSet.SearchSample) return;

            var sampleFilterSet = await CreateSampleFilterSetAsync(filterSet, SAMPLE_TYPE.SAMPLE, cancellationToken)
                .ConfigureAwait(false);

            if (sampleFilterSet == null) return;

            // When samples need not be found through recipes or QC jobs, samples that are
            // referenced by results are excluded from the query.
            if (!filterSet.SearchSampleInRecipe && !filterSet.SearchSampleInQcJob)
            {
                sampleFilterSet.ExcludeSamplesInResults = true;
            }

            var samples = await abstractSampleRepository.GetByFilterAsync(sampleFilterSet, cancellationToken)
                .ConfigureAwait(false);
            // A sample becomes a row only through a result that references it. A sample with no
            // such result, or whose result has no folder, adds nothing.
            if (samples.Count == 0) return;

            var resultTypes = new List<RESULT_TYPE>();
            if (filterSet.SearchSampleInQcJob) resultTypes.Add(RESULT_TYPE.QC);
            if (filterSet.SearchSampleInRecipe) resultTypes.Add(RESULT_TYPE.RECIPE);

            var results = await LoadResultsBySample(samples.ToList(), SAMPLE_TYPE.SAMPLE, resultTypes, filterSet,
                cancellationToken).ConfigureAwait(false);

            foreach (var result in results)
            {
                if (result.Folder != null)
                {
                    // An empty colorant set preview list is passed, so ColorantSetName is empty on
                    // these rows whenever the result has a colorant set.
                    var searchResult =
                        CreateSearchResult(result, colorCoordinateTarget, SearchDataTypeEnum.Sample, filterSet,
                            Array.Empty<IColorantSetPreview>());

                    if (result.Folder is Folder folder)
                    {
                        folders.Add(folder);
                    }

                    searchResults.Add(searchResult);
                }
            }
        }

        /// <summary>
        /// Same flow as the sample search, but for predicted samples, which are reported only
        /// through recipe results.
        /// </summary>
        private async Task SearchPredictionAsync(
            ExtendedSearchFilterSet filterSet,
            IList<SearchResult> searchResults,
            List<IPreviewFolder> folders,
            IColorCoordLabCh? colorCoordinateTarget,
            CancellationToken cancellationToken)
        {
            log.Debug("Searching prediction.");

            if (!filterSet.SearchPrediction) return;

            var sampleFilterSet =
                await CreateSampleFilterSetAsync(filterSet, SAMPLE_TYPE.Predicted, cancellationToken)
                    .ConfigureAwait(false);
            if (sampleFilterSet == null) return;
            

            var samples =
                await abstractSampleRepository.GetByFilterAsync(sampleFilterSet, cancellationToken)
                    .ConfigureAwait(false);

            if (samples.Count == 0) return;

            var results = await LoadResultsBySample(samples.ToList(), SAMPLE_TYPE.Predicted,
                new List<RESULT_TYPE> { RESULT_TYPE.RECIPE }, filterSet, cancellationToken).ConfigureAwait(false);

            foreach (var result in results)
            {
                if (result.Folder != null)
                {
                    var searchResult = CreateSearchResult(result, colorCoordinateTarget,
                        SearchDataTypeEnum.Prediction, filterSet, Array.Empty<IColorantSetPreview>());

                    if (result.Folder is Folder folder)
                    {
                        folders.Add(folder);
                    }

                    searchResults.Add(searchResult);
                }
            }
        }

        /// <summary>
        /// Builds the sample filter set used for standards, catalog shades and substrates. Primary
        /// keys may come from a brand name, a brand, a sub-brand, a SKU and custom property
        /// matches, all added to the same filter set. Null is returned when the custom property
        /// filter rules everything out.
        /// </summary>
        private async Task<SampleFilterSet?> CreateFilterSetAsync(
            ExtendedSearchFilterSet filterSet,
            Dictionary<string, string>? propertyTypeIdValues, SAMPLE_TYPE sampleType,
            CancellationToken cancellationToken)
        {
            log.Debug("Create sample filter set.");

            var sampleFilterSet = new SampleFilterSet
            {
                WildcardSearch = filterSet.WildcardSearch,
                ExcludeCustomProperties = filterSet.ExcludeCustomProperties,
                ExcludePrivateCustomProperties = filterSet.ExcludePrivateCustomProperties,
                MaxResults = GetMaxResults(filterSet)
            };

            // A brand name is resolved to matching brand oids. Each brand's SKUs are then loaded
            // with one service call per brand, and the standard oids of all those SKUs are merged.
            // If no brand matches, this step adds no keys.
            if (!string.IsNullOrEmpty(filterSet.BrandName))
            {
                log.DebugFormat("We need to look for brand name '{0}' for sample search.", filterSet.BrandName);

                var standardOidsFromBrandName = new HashSet<Guid>();

                async Task QueryAsync()
                {
                    var brandOids = new HashSet<Guid>(
                        await brandAndDesignService.SearchAsync(new BrandSearchFilterSet()
                        {
                            NameFilter = filterSet.BrandName
                        }, cancellationToken));

                    log.DebugFormat(
                        "Found '{0}' brands with name '{1}' and we need to load their SKUs.",
                        brandOids.Count, filterSet.BrandName);

                    async Task LoadSkusAsync()
                    {
                        foreach (var brandOid in brandOids)
                        {
                            var skus = await brandAndDesignService.GetSkusAsync(brandOid, cancellationToken)
                                .ConfigureAwait(false);

                            foreach (var sku in skus)
                            {
                                var tStandards = new HashSet<Guid>(sku.StandardOids);
                                standardOidsFromBrandName.UnionWith(tStandards);
                            }
                        }
                    }

                    await LoadSkusAsync();
                }

                await QueryAsync();
                sampleFilterSet.AddPrimaryKeys(standardOidsFromBrandName);
            }

            // For a brand oid, the standard oids of all its brand items are added. If no details
            // come back, nothing is added.
            var brandOid2 = filterSet.BrandOid;
            if (brandOid2.HasValue)
            {
                log.DebugFormat("We need to look for brand '{0}' for sample search.", filterSet.BrandOid);
                var brand = await brandAndDesignService
                    .GetBrandDetailsAsync(brandOid2.Value, cancellationToken)
                    .ConfigureAwait(false);

                if (brand != null)
                {
                    var skuStandardOids = new HashSet<Guid>(brand.BrandItems.SelectMany((bi) => bi.StandardOids));
                    sampleFilterSet.AddPrimaryKeys(skuStandardOids);
                }
            }

            var subBrandOid = filterSet.SubBrandOid;
            // Sub-brands are resolved through the same brand details call as brands, and their
            // items' standard oids are added in the same way.
            if (subBrandOid.HasValue)
            {
                log.DebugFormat("We need to look for sub-brand '{0}' for sample search.", filterSet.SubBrandOid);
                var subBrand = await brandAndDesignService.GetBrandDetailsAsync(subBrandOid.Value, cancellationToken)
                    .ConfigureAwait(false);

                if (subBrand != null)
                {
                    var skuStandardOids =
                        new HashSet<Guid>(subBrand.BrandItems.SelectMany((bi) => bi.StandardOids));
                    sampleFilterSet.AddPrimaryKeys(skuStandardOids);
                }
            }

            // A SKU contributes its own standard oids. If no SKU is found, nothing is added.
            var skuOid = filterSet.SkuOid;
            if (skuOid.HasValue)
            {
                log.DebugFormat("We need to look for sku '{0}' for sample search.", filterSet.SkuOid);

                var sku = await brandAndDesignService.GetSkuAsync(skuOid.Value, cancellationToken)
                    .ConfigureAwait(false);
                if (sku != null)
                {
                    sampleFilterSet.AddPrimaryKeys(new HashSet<Guid>(sku.StandardOids));
                }
            }

            if (!string.IsNullOrEmpty(filterSet.StandardName))
            {
                sampleFilterSet.AddNames(filterSet.StandardName);
            }

            // This runs after the brand steps, so the non-quick intersection check in
            // AddPrimaryKeyCustomPropertiesFilterAsync also sees the keys added above.
            if (!await AddPrimaryKeyCustomPropertiesFilterAsync(sampleFilterSet, propertyTypeIdValues, filterSet,
                    cancellationToken).ConfigureAwait(false))
            {
                return null;
            }

            sampleFilterSet.QuickSearch = filterSet.QuickSearch;
            sampleFilterSet.WildcardSearch = filterSet.WildcardSearch;
            // Measurements are excluded from every sample query built by this method.
            sampleFilterSet.ExcludeMeasurements = true;
            var excludeSampleResults = false;
            // Example: a Standard search with SearchStandardInRecipe true and
            // filterSet.ExcludeSamplesInResults false gives excludeSampleResults true, so
            // ExcludeSamplesInResults ends up false. Standards used by recipes stay in the result
            // so they can be traced to those recipes. Types with no case here, such as SUBSTRATE,
            // always exclude samples that appear in results.
            switch (sampleType)
            {
                case SAMPLE_TYPE.CatalogShade:
                    excludeSampleResults = filterSet.SearchCatalogInQcJob || filterSet.SearchCatalogInRecipe;
                    break;
                case SAMPLE_TYPE.Standard:
                    excludeSampleResults = filterSet.SearchStandardInQcJob || filterSet.SearchStandardInRecipe;
                    break;
            }

            sampleFilterSet.ExcludeSamplesInResults = filterSet.ExcludeSamplesInResults || !excludeSampleResults;
            sampleFilterSet.AddSampleType(sampleType);
            // Sets either a DeltaE radius around L, a, b or a Lab bounding box; see
            // SetLabBoundingBox.
            SetLabBoundingBox(sampleFilterSet, filterSet);
            sampleFilterSet.Contrast = filterSet.Contrast;
            sampleFilterSet.DeltaContrast = filterSet.DeltaContrast;

            log.Debug("Add filter.");

            if (filterSet.Ids is { Count: > 0 })
            {
                sampleFilterSet.AddSampleIds(filterSet.Ids);
            }

            if (filterSet.Names is { Count: > 0 })
            {
                sampleFilterSet.AddNames(filterSet.Names);
            }

            if (filterSet.Status is { Count: > 0 })
            {
                sampleFilterSet.AddStatus(filterSet.Status);
            }

            AddUserGroups(sampleFilterSet, filterSet.UserGroups);
            sampleFilterSet.ModificationDateBefore = filterSet.ModificationDateBefore;
            sampleFilterSet.ModificationDateAfter = filterSet.ModificationDateAfter;
            sampleFilterSet.CreationDateBefore = filterSet.CreationDateBefore;
            sampleFilterSet.CreationDateAfter = filterSet.CreationDateAfter;
            AddFoldersIfRequired(filterSet, sampleFilterSet);

            
            // A substrate oid restricts the samples to that substrate. The resulting key is what
            // SearchStandardsAsync checks when it chooses which repository to query.
            var substrateOid = filterSet.SubstrateOid;

            if (substrateOid.HasValue)
            {
                sampleFilterSet.AddSubstratePks(filterSet.SubstrateOid.Value);
            }

            return sampleFilterSet;
        }

        /// <summary>
        /// Builds the filter set for recipe results. Physical and standard samples are kept, while
        /// predicted, target, substrate, whitebase, measurement and shared blob data are excluded.
        /// With addCustomPropertyFilter false the caller applies recipe custom properties itself;
        /// with true, a null return means those properties ruled everything out.
        /// </summary>
        private async Task<ResultFilterSet?> CreateRecipeFilterSetAsync(ExtendedSearchFilterSet filterSet,
            bool addCustomPropertyFilter, CancellationToken cancellationToken)
        {
            log.Debug("Create recipe filter set.");

            var resultFilterSet = new ResultFilterSet();
            resultFilterSet.QuickSearch = filterSet.QuickSearch;
            resultFilterSet.WildcardSearch = filterSet.WildcardSearch;
            resultFilterSet.ExcludePhysical = false;
            resultFilterSet.ExcludePredicted = true;
            resultFilterSet.ExcludeSharedBlobs = true;
            resultFilterSet.ExcludeStandard = false;
            resultFilterSet.ExcludeTarget = true;
            resultFilterSet.ExcludeSubstrate = true;
            resultFilterSet.ExcludeWhitebase = true;
            resultFilterSet.ExcludeMeasurements = true;
            resultFilterSet.ExcludeCustomProperties = filterSet.ExcludeCustomProperties;
            resultFilterSet.ExcludePrivateCustomProperties = filterSet.ExcludePrivateCustomProperties;
            resultFilterSet.MaxResults = GetMaxResults(filterSet);

            // The SearchColorBy flags tell the query which linked sample's color to test. The same
            // flags choose the row's color sample in CreateSearchResult.
            resultFilterSet.SearchColorByPredictedSample = filterSet.SearchRecipeColorByPredictedSample;
            resultFilterSet.SearchColorByPhysicalSample = filterSet.SearchRecipeColorByPhysicalSample;
            resultFilterSet.SearchColorByStandardSample = filterSet.SearchRecipeColorByStandardSample;
            resultFilterSet.SearchColorByTargetSample = filterSet.SearchRecipeColorByTargetSample;

            if (addCustomPropertyFilter)
            {
                if (!await AddPrimaryKeyCustomPropertiesFilterAsync(resultFilterSet,
                        filterSet.ResultPropertyTypeIdValues, filterSet, cancellationToken).ConfigureAwait(false))
                {
                    return null;
                }
            }

            resultFilterSet.AddResultType((int)RESULT_TYPE.RECIPE);

            log.Debug("Add filter.");
            // For recipes, Ids are matched against result codes rather than sample ids.
            if (filterSet.Ids is { Count: > 0 })
            {
                resultFilterSet.AddResultCodes(filterSet.Ids);
            }

            if (filterSet.Names is { Count: > 0 })
            {
                resultFilterSet.AddNames(filterSet.Names);
            }

            if (filterSet.RecipeTypes is { Count: > 0 })
            {
                resultFilterSet.AddRecipeTypes(filterSet.RecipeTypes);
            }

            SetLabBoundingBox(resultFilterSet, filterSet);
            resultFilterSet.Contrast = filterSet.Contrast;
            resultFilterSet.DeltaContrast = filterSet.DeltaContrast;

            AddUserGroups(resultFilterSet, filterSet.UserGroups);
            resultFilterSet.ModificationDateBefore = filterSet.ModificationDateBefore;
            resultFilterSet.ModificationDateAfter = filterSet.ModificationDateAfter;
            resultFilterSet.CreationDateBefore = filterSet.CreationDateBefore;
            resultFilterSet.CreationDateAfter = filterSet.CreationDateAfter;

            if (filterSet.ColorantSetOids is { Count: > 0 })
            {
                resultFilterSet.AddColorantSetOids(filterSet.ColorantSetOids);
            }

            AddFoldersIfRequired(filterSet, resultFilterSet);

            return resultFilterSet;
        }

        /// <summary>
        /// With a full target L, a, b and any DeltaE tolerance, the limit is fixed at 1000, so
        /// enough candidates come back for GetByFilterAsync to sort and cut to MaxResults itself.
        /// Example: L, a, b with DeltaE00 1.0 and MaxResults 20 gives 1000. Without a distance
        /// search, MaxResults is used, or 1000 if it is null.
        /// </summary>
        private static int? GetMaxResults(ExtendedSearchFilterSet filterSet)
        {
            var changeMax =
                filterSet.L != null &&
                filterSet.a != null &&
                filterSet.b != null &&
                (filterSet.DeltaE is not null ||
                 filterSet.DeltaE00 is not null ||
                 filterSet.DeltaECmc is not null);

            return changeMax ? 1000 : filterSet.MaxResults ?? 1000;
        }

        /// <summary>
        /// Builds the QC job filter set. Job custom properties are resolved to primary keys, and
        /// sample custom properties are resolved to physical sample oids. Null means one of these
        /// property filters left nothing to find.
        /// </summary>
        private async Task<JobFilterSet?> CreateQcJobFilterSetAsync(ExtendedSearchFilterSet filterSet,
            CancellationToken cancellationToken)
        {
            log.Debug("Create qc job filter set.");

            var jobFilterSet = new JobFilterSet
            {
                QuickSearch = filterSet.QuickSearch,
                WildcardSearch = filterSet.WildcardSearch,
                ExcludeCustomProperties = filterSet.ExcludeCustomProperties,
                ExcludePrivateCustomProperties = filterSet.ExcludePrivateCustomProperties,
                ExcludeResults = true,
                ExcludeSharedBlob = true,
                MaxResults = GetMaxResults(filterSet)
            };

            // The recipe color flags are reused here to choose which sample's color the job query
            // tests.
            jobFilterSet.SearchColorByPredictedSample = filterSet.SearchRecipeColorByPredictedSample;
            jobFilterSet.SearchColorByPhysicalSample = filterSet.SearchRecipeColorByPhysicalSample;
            jobFilterSet.SearchColorByStandardSample = filterSet.SearchRecipeColorByStandardSample;
            jobFilterSet.SearchColorByTargetSample = filterSet.SearchRecipeColorByTargetSample;

            if (!await AddPrimaryKeyCustomPropertiesFilterAsync(jobFilterSet,
                    filterSet.JobPropertyTypeIdValues, filterSet, cancellationToken).ConfigureAwait(false))
            {
                return null;
            }

            // Sample custom properties are looked up directly, and the record oids of the matches
            // restrict jobs by their physical samples. With no match, a non-quick search returns
            // null; a quick search continues without that restriction.
            if (filterSet.SamplePropertyTypeIdValues != null && filterSet.SamplePropertyTypeIdValues.Count > 0)
            {
                var physicalSampleProperties = new PropertyFilterSet
                {
                    ForNavigation = true,
                    WildcardSearch = filterSet.WildcardSearch
                };
                physicalSampleProperties.AddPropertyTypeIdValues(filterSet.SamplePropertyTypeIdValues);

                var physicalSampleOidResults = await propertyRepository
                    .GetByFilterAsync(physicalSampleProperties, cancellationToken).ConfigureAwait(false);

                if (physicalSampleOidResults.Count > 0)
                {
                    jobFilterSet.AddPhysicalSamples(physicalSampleOidResults.Select((p) => p.RecordOid));
                }
                else if (!filterSet.QuickSearch)
                {
                    return null;
                }
            }

            // Restricts the query to folders of the QC job type.
            jobFilterSet.AddFolderType(FolderType.QcJob);

            log.Debug("Add filter.");
            if (filterSet.Ids is { Count: > 0 })
            {
                jobFilterSet.AddIds(filterSet.Ids);
            }

            if (filterSet.Names is { Count: > 0 })
            {
                jobFilterSet.AddNames(filterSet.Names);
            }

            jobFilterSet.L = filterSet.L;
            jobFilterSet.a = filterSet.a;
            jobFilterSet.b = filterSet.b;
            // The job query receives the widened catch range, not the exact DeltaE2000 or CMC
            // limit.
            jobFilterSet.DeltaE = GetDeltaECatchRange(filterSet);
            jobFilterSet.Contrast = filterSet.Contrast;
            jobFilterSet.DeltaContrast = filterSet.DeltaContrast;
            AddUserGroups(jobFilterSet, filterSet.UserGroups);
            jobFilterSet.ModificationDateBefore = filterSet.ModificationDateBefore;
            jobFilterSet.ModificationDateAfter = filterSet.ModificationDateAfter;
            jobFilterSet.CreationDateBefore = filterSet.CreationDateBefore;
            jobFilterSet.CreationDateAfter = filterSet.CreationDateAfter;
            AddFoldersIfRequired(filterSet, jobFilterSet);

            return jobFilterSet;
        }

        /// <summary>
        /// Builds the color quality filter set, which has the target color with a widened range,
        /// property criteria, statuses, and standard and brand restrictions. Null means the custom
        /// property filter ruled everything out.
        /// </summary>
        private async Task<ColorQualityFilterSet?> CreateColorQualityFilterSetAsync(
            ExtendedSearchFilterSet filterSet, CancellationToken cancellationToken)
        {
            log.Debug("Create color quality filter set.");

            var colorQualityFilterSet = new ColorQualityFilterSet
            {
                ForNavigation = true,
                ExcludeCustomProperties = filterSet.ExcludeCustomProperties,
                ExcludePrivateCustomProperties = filterSet.ExcludePrivateCustomProperties,
                WildcardSearch = filterSet.WildcardSearch,
                L = filterSet.L,
                a = filterSet.a,
                b = filterSet.b,
                DeltaE = GetDeltaECatchRange(filterSet),
                QuickSearch = filterSet.QuickSearch,
                MaxResults = GetMaxResults(filterSet)
            };

            // Sorting by newest modification first happens only when both date bounds are set.
            if (filterSet.ModificationDateBefore != null &&
                filterSet.ModificationDateAfter != null)
            {
                colorQualityFilterSet.SortKey = ColorQualitySortingKeyEnum.ModificationDate;
                colorQualityFilterSet.SortDirection = SortingDirectionEnum.Descending;
            }

            // Property criteria are resolved to primary keys only when the filter set implements
            // IExtendedSearchFilterSetForTest with GetColorQualityPropertiesViaIncludes false.
            // Every other filter set passes the property values directly to the color quality
            // query.
            if (filterSet is IExtendedSearchFilterSetForTest { GetColorQualityPropertiesViaIncludes: false })
            {
                if (!await AddPrimaryKeyCustomPropertiesFilterAsync(colorQualityFilterSet,
                        filterSet.ColorQualityPropertyTypeIdValues, filterSet, cancellationToken).ConfigureAwait(false))
                {
                    return null;
                }
            }
            else
            {
                colorQualityFilterSet.AddPropertyTypeIdValue(filterSet.ColorQualityPropertyTypeIdValues);
            }

            if (filterSet.JobMeasurementPropertyTypeIdValue is {Count: > 0})
            {
                colorQualityFilterSet.AddMeasurementPropertyTypeIdValues(filterSet.JobMeasurementPropertyTypeIdValue);
            }

            log.Debug("Add filter.");

            if (filterSet.PrimaryKeys is {Count: > 0})
            {
                colorQualityFilterSet.AddPrimaryKeys(filterSet.PrimaryKeys);
            }

            if (filterSet.Names is { Count: > 0 })
            {
                colorQualityFilterSet.AddNames(filterSet.Names);
            }

            AddUserGroups(colorQualityFilterSet, filterSet.UserGroups);

            if (filterSet.Ids is { Count: > 0 })
            {
                colorQualityFilterSet.AddBusinessIds(filterSet.Ids);
            }

            colorQualityFilterSet.ModificationDateBefore = filterSet.ModificationDateBefore;
            colorQualityFilterSet.ModificationDateAfter = filterSet.ModificationDateAfter;
            colorQualityFilterSet.CreationDateBefore = filterSet.CreationDateBefore;
            colorQualityFilterSet.CreationDateAfter = filterSet.CreationDateAfter;
            AddFoldersIfRequired(filterSet, colorQualityFilterSet);

            if (filterSet.ColorQualityJobStatus != null)
            {
                colorQualityFilterSet.AddColorQualityJobStatuses(new List<JobStatusTypeEnum>
                {
                    filterSet.ColorQualityJobStatus.Value
                });
            }

            // Standards are looked up by business id within the current user's claim groups, not
            // filterSet.UserGroups. Their oids restrict color quality records by original color
            // standard.
            if (!string.IsNullOrEmpty(filterSet.StandardId))
            {
                var standardFilterSet = new SampleFilterSet();
                standardFilterSet.AddUserGroups(colibriClaimsPrincipalProvider.ClaimsPrincipal
                    .UserGroupsFromClaims());
                standardFilterSet.AddSampleIds(filterSet.StandardId);
                standardFilterSet.ForNavigation = true;

                var standards = await abstractSampleRepository.GetByFilterAsync(standardFilterSet, cancellationToken)
                    .ConfigureAwait(false);

                var standardOids = new HashSet<Guid>(standards.Select((i) => i.Oid));
                colorQualityFilterSet.AddOriginalColorStandardOids(standardOids);
            }

            // Same lookup by standard name. When both id and name are given, both oid sets are
            // added.
            if (!string.IsNullOrEmpty(filterSet.StandardName))
            {
                var standardFilterSet = new SampleFilterSet();
                standardFilterSet.AddUserGroups(colibriClaimsPrincipalProvider.ClaimsPrincipal
                    .UserGroupsFromClaims());
                standardFilterSet.AddNames(filterSet.StandardName);
                standardFilterSet.ForNavigation = true;

                var standards = await abstractSampleRepository.GetByFilterAsync(standardFilterSet, cancellationToken)
                    .ConfigureAwait(false);

                var standardOids = new HashSet<Guid>(standards.Select((i) => i.Oid));
                colorQualityFilterSet.AddOriginalColorStandardOids(standardOids);
            }

            // Here the brand items' own oids are used as SKU oids, unlike CreateFilterSetAsync,
            // which adds their standard oids.
            if (filterSet.BrandOid != null)
            {
                var brand = await brandAndDesignService.GetBrandDetailsAsync(filterSet.BrandOid.Value, cancellationToken)
                    .ConfigureAwait(false);

                if (brand != null)
                {
                    var skuOids = new HashSet<Guid>(brand.BrandItems.Select((s) => s.Oid));
                    colorQualityFilterSet.AddSkuOids(skuOids);
                }
            }

            return colorQualityFilterSet;
        }

        /// <summary>
        /// Builds a patches chart filter with the target color, the widened DeltaE range and the
        /// shared limits. The cast on Names selects the IEnumerable&lt;string&gt; overload of
        /// AddNames.
        /// </summary>
        private PatchesChartFilterSet CreatePatchesChartFilterSet(ExtendedSearchFilterSet filterSet)
        {
            log.Debug("Create patches chart filter set.");

            var patchesChartFilterSet = new PatchesChartFilterSet
            {
                ForNavigation = true,
                ExcludeCustomProperties = filterSet.ExcludeCustomProperties,
                ExcludePrivateCustomProperties = filterSet.ExcludePrivateCustomProperties,
                WildcardSearch = filterSet.WildcardSearch,
                L = filterSet.L,
                a = filterSet.a,
                b = filterSet.b,
                DeltaE = GetDeltaECatchRange(filterSet),
                MaxResults = GetMaxResults(filterSet)
            };

            log.Debug("Add filter.");
            if (filterSet.PrimaryKeys is { Count: > 0 })
            {
                patchesChartFilterSet.AddPrimaryKeys(filterSet.PrimaryKeys);
            }

            if (filterSet.Names is { Count: > 0 })
            {
                patchesChartFilterSet.AddNames((IEnumerable<string>)filterSet.Names);
            }

            AddUserGroups(patchesChartFilterSet, filterSet.UserGroups);
            AddFoldersIfRequired(filterSet, patchesChartFilterSet);
            return patchesChartFilterSet;
        }

        /// <summary>
        /// Builds the filter set for physical (SAMPLE) or predicted samples. Null is returned only
        /// when the sample custom property filter rules everything out.
        /// </summary>
        private async Task<SampleFilterSet?> CreateSampleFilterSetAsync(
            ExtendedSearchFilterSet filterSet,
            SAMPLE_TYPE sampleType,
            CancellationToken cancellationToken)
        {
            log.Debug("Create sample filter set for physical samples.");

            var sampleFilterSet = new SampleFilterSet
            {
                QuickSearch = filterSet.QuickSearch,
                WildcardSearch = filterSet.WildcardSearch,
                ForNavigation = true,
                ExcludeCustomProperties = filterSet.ExcludeCustomProperties,
                ExcludePrivateCustomProperties = filterSet.ExcludePrivateCustomProperties,
                MaxResults = GetMaxResults(filterSet)
            };

            sampleFilterSet.AddSampleType(sampleType);

            // For physical samples, the custom property step also merges filterSet.PrimaryKeys.
            // Other types take PrimaryKeys directly and ignore sample custom properties.
            if (sampleType == SAMPLE_TYPE.SAMPLE)
            {
                if (!await AddPrimaryKeyCustomPropertiesFilterAsync(sampleFilterSet, filterSet.SamplePropertyTypeIdValues,
                        filterSet, cancellationToken).ConfigureAwait(false))
                {
                    return null;
                }
            }
            else
            {
                log.Debug("Add filter.");
                if (filterSet.PrimaryKeys is { Count: > 0 })
                {
                    sampleFilterSet.AddPrimaryKeys(filterSet.PrimaryKeys);
                }
            }

            SetLabBoundingBox(sampleFilterSet, filterSet);
            sampleFilterSet.Contrast = filterSet.Contrast;
            sampleFilterSet.DeltaContrast = filterSet.DeltaContrast;

            log.Debug("Add filter.");

            if (filterSet.Ids is { Count: > 0 })
            {
                sampleFilterSet.AddSampleIds(filterSet.Ids);
            }

            if (filterSet.Names is { Count: > 0 })
            {
                sampleFilterSet.AddNames(filterSet.Names);
            }

            if (filterSet.Status is { Count: > 0 })
            {
                sampleFilterSet.AddStatus(filterSet.Status);
            }

            AddUserGroups(sampleFilterSet, filterSet.UserGroups);
            sampleFilterSet.ModificationDateBefore = filterSet.ModificationDateBefore;
            sampleFilterSet.ModificationDateAfter = filterSet.ModificationDateAfter;
            sampleFilterSet.CreationDateBefore = filterSet.CreationDateBefore;
            sampleFilterSet.CreationDateAfter = filterSet.CreationDateAfter;
            AddFoldersIfRequired(filterSet, sampleFilterSet);

            return sampleFilterSet;
        }

        /// <summary>
        /// Finds results of the given types that reference any of the samples, querying once per
        /// part. Samples are placed in the standard, physical or predicted key slot according to
        /// their type.
        /// </summary>
        private async Task<List<Result>> LoadResultsBySample(
            IList<AbstractSample> samples,
            SAMPLE_TYPE sampleType,
            IList<RESULT_TYPE> resultTypes,
            ExtendedSearchFilterSet filterSet,
            CancellationToken cancellationToken)
        {
            log.Debug("Load results by sample.");

            // The sample type decides which sample kinds stay loaded. For example, Standard or
            // CatalogShade keeps standard samples and excludes physical and predicted ones, while
            // SAMPLE keeps physical samples only.
            var resultFilterSet = new ResultFilterSet
            {
                ExcludePhysical = sampleType != SAMPLE_TYPE.SAMPLE,
                ExcludePredicted = sampleType != SAMPLE_TYPE.Predicted,
                ExcludeSharedBlobs = true,
                ExcludeStandard = sampleType != SAMPLE_TYPE.Standard && sampleType != SAMPLE_TYPE.CatalogShade,
                ExcludeTarget = true,
                ExcludeSubstrate = true,
                ExcludeWhitebase = true,
                ExcludeMeasurements = true,
                MaxResults = GetMaxResults(filterSet)
            };

            AddUserGroups(resultFilterSet, filterSet.UserGroups);
            foreach (var type in resultTypes)
            {
                resultFilterSet.AddResultType((int)type);
            }

            // The samples are split with DivideInto(1000), and the one filter set object is reused
            // for each part. The MaxResults limit applies to each part's query, not to the
            // combined list.
            var dividedSamples = samples.DivideInto(1000);
            var results = new List<Result>();

            foreach (var sampleBatch in dividedSamples)
            {
                // The key slot is cleared before each part, so each query carries only that part's
                // oids instead of accumulating earlier ones.
                if (sampleType == SAMPLE_TYPE.Standard || sampleType == SAMPLE_TYPE.CatalogShade)
                {
                    resultFilterSet.StandardSamplePk = null;
                }
                else if (sampleType == SAMPLE_TYPE.SAMPLE)
                {
                    resultFilterSet.PhysicalSamplePk = null;
                }
                else if (sampleType == SAMPLE_TYPE.Predicted)
                {
                    resultFilterSet.PredictedSamplePk = null;
                }

                foreach (var i in sampleBatch)
                {
                    if (sampleType == SAMPLE_TYPE.Standard || sampleType == SAMPLE_TYPE.CatalogShade)
                    {
                        resultFilterSet.AddStandardSamplePks(i.Oid);
                    }
                    else if (sampleType == SAMPLE_TYPE.SAMPLE)
                    {
                        resultFilterSet.AddPhysicalSamplePks(i.Oid);
                    }
                    else if (sampleType == SAMPLE_TYPE.Predicted)
                    {
                        resultFilterSet.AddPredictedSamplePks(i.Oid);
                    }
                }

                results.AddRange(
                    await resultEf6Repository.GetByFilterAsync(resultFilterSet, cancellationToken)
                        .ConfigureAwait(false));
            }

            return results;
        }

        /// <summary>
        /// Makes one folder row per sample that is in at least one folder. Substrate names are
        /// looked up in a single query for all samples.
        /// </summary>
        private async Task CreateSearchResultsAsync(IList<AbstractSample> samples,
            IList<IPreviewFolder> folders,
            IList<SearchResult> searchResults,
            IColorCoordLabCh? colorCoordinateTarget,
            SearchDataTypeEnum searchDataType,
            SearchContainerTypeEnum searchContainerType,
            CancellationToken ct)
        {
            log.Debug("Create search results for samples.");

            // Only Sample instances carry a SubstrateOid. Other sample kinds and empty oids add no
            // key.
            var substrateOids = new HashSet<Guid>(samples.Select((i) =>
                (i as Selratia.Domain.DbEntities.SampleAggregate.Sample)?.SubstrateOid ?? Guid.Empty).Where((j) =>
                j != Guid.Empty));
            var substrateFilterSet = new SampleFilterSet();
            substrateFilterSet.AddPrimaryKeys(substrateOids);

            var substrates = await substrateEf6Repository.GetByFilterAsync(substrateFilterSet, ct)
                .ConfigureAwait(false);

            var substrateNames = substrates.ToDictionary(i => i.Oid, (i) => i.Name);
            // Folder lookups are cached for this call only, so samples sharing a folder query it
            // once.
            var tempFolderNameCache = new Dictionary<Guid, IPreviewFolder>();

            foreach (var i in samples)
            {
                if (i.FolderSamples.Count > 0)
                {
                    var (searchResult, folder) = await CreateSearchResultAsync(tempFolderNameCache, i,
                        colorCoordinateTarget, searchDataType, searchContainerType, ct).ConfigureAwait(false);

                    // A sample whose folder lookup returns nothing under the user's groups gets no
                    // row. SubstrateName is empty when the substrate is unknown.
                    if (folder != null)
                    {
                        folders.Add(folder);

                        searchResult["SubstrateName"] =
                            substrateNames.TryGetValue(
                                (i as Selratia.Domain.DbEntities.SampleAggregate.Sample)?.SubstrateOid ?? Guid.Empty,
                                out var t)
                                ? t
                                : "";

                        searchResults.Add(searchResult);
                    }
                }
            }
        }

        /// <summary>
        /// Substrate overload. Each substrate in a folder gets a row with its technology and
        /// display name. The row and its folder are added whether or not the folder lookup found
        /// anything.
        /// </summary>
        private async Task CreateSearchResultsAsync(IList<Substrate> substrates,
            IList<IPreviewFolder> folders,
            IList<SearchResult> searchResults,
            IColorCoordLabCh? colorCoordinateTarget,
            SearchDataTypeEnum searchDataType,
            SearchContainerTypeEnum searchContainerType,
            CancellationToken ct)
        {
            log.Debug("Create search results for samples.");

            var tempFolderNameCache = new Dictionary<Guid, IPreviewFolder>();

            foreach (var i in substrates)
            {
                if (i.FolderSamples.Count > 0)
                {
                    var (searchResult, folder) =
                        await CreateSearchResultAsync(tempFolderNameCache, i, colorCoordinateTarget, searchDataType,
                            searchContainerType, ct).ConfigureAwait(false);
                    searchResult["SubstrateTechnology"] = i.Technology;
                    searchResult["SubstrateTechnologyDisplayString"] = i.TechnologyType.DisplayName;

                    folders.Add(folder);

                    searchResults.Add(searchResult);
                }
            }
        }

        /// <summary>
        /// Makes one row per distinct result oid that has a folder. Later duplicates of the same
        /// result are skipped.
        /// </summary>
        private void CreateSearchResults(
            List<Result> results,
            List<IPreviewFolder> folders,
            IList<SearchResult> searchResults,
            IColorCoordLabCh? colorCoordinateTarget,
            SearchDataTypeEnum searchDataType,
            ExtendedSearchFilterSet filterSet)
        {
            log.Debug("Create search results for results.");

            var oids = new HashSet<Guid>();
            foreach (var i in results)
            {
                if (!oids.Contains(i.Oid) && i.Folder != null)
                {
                    oids.Add(i.Oid);
                    var dto = CreateSearchResult(i, colorCoordinateTarget, searchDataType, filterSet,
                        Array.Empty<IColorantSetPreview>());
                    
                    if (i.Folder is Folder folder)
                    {
                        folders.Add(folder);
                    }

                    searchResults.Add(dto);
                }
            }
        }

        /// <summary>
        /// Builds a row for a result. The sample whose color is shown depends on the data type, and
        /// delta values come from that sample's Lab against the target.
        /// </summary>
        private SearchResult CreateSearchResult(
            Result result,
            IColorCoordLabCh? colorCoordinateTarget,
            SearchDataTypeEnum searchDataType,
            ExtendedSearchFilterSet extendedSearchFilterSet,
            IReadOnlyCollection<IColorantSetPreview> colorantSetPreviews)
        {
            IColorCoordLabCh? colorCoordinateSample = null;
            // The standard sample is the default and stays in use for Standard and Catalog rows.
            AbstractSample? sample = result.StandardSample;
            var sampleOid = result.StandardSampleOid;

            if (searchDataType == SearchDataTypeEnum.Sample)
            {
                sample = result.PhysicalSample;
                sampleOid = result.PhysicalSampleOid;
            }
            else if (searchDataType == SearchDataTypeEnum.Prediction)
            {
                sample = result.PredictedSample;
                sampleOid = result.PredictedSampleOid;
            }
            else if (searchDataType == SearchDataTypeEnum.Recipe)
            {
                // Recipe priority: physical, predicted, target and standard, each only if present
                // and its flag is set; otherwise physical if present. Example: with only the
                // predicted flag set and both physical and predicted present, the predicted sample
                // is used. With no flag set, physical is used, or the standard if there is no
                // physical sample.
                if (result.PhysicalSample != null && extendedSearchFilterSet.SearchRecipeColorByPhysicalSample)
                {
                    sample = result.PhysicalSample;
                    sampleOid = result.PhysicalSampleOid;
                }
                else if (result.PredictedSample != null && extendedSearchFilterSet.SearchRecipeColorByPredictedSample)
                {
                    sample = result.PredictedSample;
                    sampleOid = result.PredictedSampleOid;
                }
                else if (result.TargetSample != null && extendedSearchFilterSet.SearchRecipeColorByTargetSample)
                {
                    sample = result.TargetSample;
                    sampleOid = result.TargetSampleOid;
                }
                else if (result.StandardSample != null && extendedSearchFilterSet.SearchRecipeColorByStandardSample)
                {
                    sample = result.StandardSample;
                    sampleOid = result.StandardSampleOid;
                }
                else if (result.PhysicalSample != null)
                {
                    sample = result.PhysicalSample;
                    sampleOid = result.PhysicalSampleOid;
                }
            }

            // Color values are computed only when the chosen sample has all of L, a and b.
            if (sample is { L: not null, a: not null, b: not null })
            {
                colorCoordinateSample = colorCoordinateCalculator.LabChFromLab(sample.L.Value, sample.a.Value,
                    sample.b.Value);
            }

            var dto = CreateSearchResult(colorCoordinateSample, colorCoordinateTarget, result);
            dto.SearchDataTypeEnum = searchDataType;

            // A recipe row represents the result itself, with its folder as container. Other rows
            // represent the chosen sample.
            if (searchDataType == SearchDataTypeEnum.Recipe)
            {
                dto.SearchContainerTypeEnum = SearchContainerTypeEnum.Recipe;
                dto.ItemOid = result.Oid;
                dto.Name = result.Name;
                dto.ModificationDate = result.ModificationDate;
                dto.CreationDate = result.CreationDate;
                dto.ColorPreview = result.ColorPreview;
                dto.ContainerOid = result.Folder.Oid;
                dto.ContainerName = result.Folder.Name;
            }
            else
            {
                if (sampleOid != null) dto.ItemOid = sampleOid.Value;
                if (sample != null)
                {
                    dto.Name = sample.Name;
                    dto.ColorPreview = sample.ColorPreview;
                    dto.ModificationDate = sample.ModificationDate;
                    dto.CreationDate = sample.CreationDate;
                }

                // ResultType 1 makes the result itself the container (RecipeSample); 3 makes its
                // folder the container (QcJobSample). Any other value leaves the container and its
                // type unset.
                if (result.ResultType == 1)
                {
                    dto.ContainerOid = result.Oid;
                    dto.ContainerName = result.Name;
                    dto.SearchContainerTypeEnum = SearchContainerTypeEnum.RecipeSample;
                }
                else if (result.ResultType == 3)
                {
                    dto.ContainerOid = result.Folder.Oid;
                    dto.ContainerName = result.Folder.Name;
                    dto.SearchContainerTypeEnum = SearchContainerTypeEnum.QcJobSample;
                }
            }

            dto.SetFolderOidAndName(result.Folder);

            // A failure while looking up the colorant set name is logged, and the row is returned
            // without that name.
            try
            {
                if (result.ColorantSetOid != null)
                {
                    var colorantSetName =
                        colorantSetPreviews.FirstOrDefault((i) => i.Oid == result.ColorantSetOid)?.Name ?? "";

                    dto["ColorantSetName"] = colorantSetName;
                }
            }
            catch (Exception e)
            {
                log.Error("Could not get name for colorant set.", e);
            }

            return dto;
        }

        /// <summary>
        /// Builds a folder row for a sample, resolving its folder through the shared cache. The
        /// folder returned is null when the current user's groups do not reach it.
        /// </summary>
        private async Task<Tuple<SearchResult, IPreviewFolder>> CreateSearchResultAsync(
            Dictionary<Guid, IPreviewFolder> tempFolderNameCache,
            AbstractSample abstractSample,
            IColorCoordLabCh? colorCoordinateTarget,
            SearchDataTypeEnum searchDataType,
            SearchContainerTypeEnum searchContainerType,
            CancellationToken ct)
        {
            IColorCoordLabCh? colorCoordinateSample = null;
            if (abstractSample.L != null && abstractSample.a != null && abstractSample.b != null)
            {
                colorCoordinateSample = colorCoordinateCalculator.LabChFromLab(abstractSample.L.Value,
                    abstractSample.a.Value, abstractSample.b.Value);
            }

            var searchResult =
                CreateSearchResult(colorCoordinateSample, colorCoordinateTarget, abstractSample);
            searchResult.ItemOid = abstractSample.Oid;
            searchResult.Name = abstractSample.Name;
            searchResult.ColorPreview = abstractSample.ColorPreview;
            searchResult.ModificationDate = abstractSample.ModificationDate;
            searchResult.CreationDate = abstractSample.CreationDate;
            searchResult["SampleStatusDisplayString"] = abstractSample.SampleLifeCycleStatusOrDefault().Name;
            searchResult["BusinessId"] = abstractSample.MyId ?? "";
            searchResult.SearchDataTypeEnum = searchDataType;
            searchResult.SearchContainerTypeEnum = searchContainerType;

            // A sample without FolderOid uses Guid.Empty as its folder key.
            var folderOid = abstractSample.FolderOid ?? Guid.Empty;
            searchResult.ContainerOid = folderOid;

            IPreviewFolder folder;
            // Missing folders are cached as null too, so a lookup that found nothing is not
            // repeated.
            if (tempFolderNameCache.TryGetValue(folderOid, out var cachedFolder))
            {
                folder = cachedFolder;
            }
            else
            {
                var folderFilterSet = new FolderFilterSet(folderOid)
                {
                    ForNavigation = true
                };

                // The folder query is limited to the current user's claim groups, not the groups
                // in the search filter.
                var userGroups = colibriClaimsPrincipalProvider.ClaimsPrincipal.UserGroupsFromClaims();
                folderFilterSet.AddUserGroups(userGroups);

                var f = (await folderRepository.GetByFilterAsync(folderFilterSet, ct)
                    .ConfigureAwait(false))?.FirstOrDefault();

                tempFolderNameCache.Add(folderOid, f);
                folder = f;
            }

            var folderName = folder?.Name ?? "";
            searchResult.SetFolderOidAndName(folderOid, folderName);
            searchResult.ContainerOid = folderOid;
            searchResult.ContainerName = folderName;

            return new Tuple<SearchResult, IPreviewFolder>(searchResult, folder);
        }

        /// <summary>
        /// Builds a row for a dependent standard with its master as container. Masters are loaded
        /// through the cache shared by the caller's loop.
        /// </summary>
        private async
            Task<Tuple<SearchResult, MasterStandard>> CreateSearchResultForDependentStandardsAsync(
                Dictionary<Guid, MasterStandard> tempMasterStandardNameCache,
                DependentStandard dependentStandard,
                IColorCoordLabCh? colorCoordinateTarget,
                SearchDataTypeEnum searchDataType,
                SearchContainerTypeEnum searchContainerType,
                CancellationToken ct)
        {
            IColorCoordLabCh? colorCoordinateSample = null;
            if (dependentStandard.L != null && dependentStandard.a != null && dependentStandard.b != null)
            {
                colorCoordinateSample = colorCoordinateCalculator.LabChFromLab(dependentStandard.L.Value,
                    dependentStandard.a.Value, dependentStandard.b.Value);
            }

            var searchResult =
                CreateSearchResult(colorCoordinateSample, colorCoordinateTarget, dependentStandard);
            searchResult.ItemOid = dependentStandard.Oid;
            searchResult.Name = dependentStandard.Name;
            searchResult.ColorPreview = dependentStandard.ColorPreview;
            searchResult.ModificationDate = dependentStandard.ModificationDate;
            searchResult.CreationDate = dependentStandard.CreationDate;
            searchResult["SampleStatusDisplayString"] = dependentStandard.SampleLifeCycleStatusOrDefault().Name;
            searchResult["BusinessId"] = dependentStandard.MyId ?? "";
            searchResult.SearchDataTypeEnum = searchDataType;
            searchResult.SearchContainerTypeEnum = searchContainerType;

            // A dependent without a master uses Guid.Empty. That key is then looked up and cached
            // like any other.
            var masterStandardOid = dependentStandard.MasterSample?.Oid ?? Guid.Empty;
            searchResult.ContainerOid = masterStandardOid;

            MasterStandard? masterStandard;
            if (tempMasterStandardNameCache.TryGetValue(masterStandardOid, out var cachedMasterStandard))
            {
                masterStandard = cachedMasterStandard;
            }
            else
            {
                var masterStandardFilterSet = new SampleFilterSet(masterStandardOid)
                {
                    ForNavigation = true
                };

                var masterStandards = (
                    await masterStandardEf6Repository.GetByFilterAsync(masterStandardFilterSet, ct)
                        .ConfigureAwait(false))?.FirstOrDefault();

                // A null master is cached as well, and the container name is then empty.
                tempMasterStandardNameCache.Add(masterStandardOid, masterStandards);
                masterStandard = masterStandards;
            }

            var masterStandardName = masterStandard?.Name ?? "";
            searchResult.ContainerOid = masterStandardOid;
            searchResult.ContainerName = masterStandardName;

            return new Tuple<SearchResult, MasterStandard>(searchResult, masterStandard!);
        }

        /// <summary>
        /// Adds L, a, b, C and h from the sample's color. When a target exists, it also adds
        /// DeltaE2000, DeltaECmc and the Lab/LCh differences, whose keys GetByFilterAsync sorts and
        /// prunes by.
        /// </summary>
        private SearchResult CreateSearchResult(
            IColorCoordLabCh? colorCoordinateSample,
            IColorCoordLabCh? colorCoordinateTarget,
            ModelBaseCustomProperties modelBaseCustomProperties)
        {
            var dto = CreateSearchResult(modelBaseCustomProperties);
            if (colorCoordinateSample != null)
            {
                dto["L"] = colorCoordinateSample.L;
                dto["a"] = colorCoordinateSample.a;
                dto["b"] = colorCoordinateSample.b;
                dto["C"] = colorCoordinateSample.C;
                dto["h"] = colorCoordinateSample.h;

                if (colorCoordinateTarget != null)
                {
                    // DeltaE2000 uses the system's default illuminant and observer, mapped to the
                    // compute library's type.
                    var stdIlluminantObserver =
                        StdIlluminantObserver.TryFromIllAndObs(colibriStatusPoco.DefaultStdIlluminant,
                            colibriStatusPoco.DefaultStdObserver);
                    var illuminantObserver = stdIlluminantObserverMapper.ToCompute(stdIlluminantObserver);

                    // The LabCh is rebuilt from the sample's own L, a, b before taking the plain
                    // Lab/LCh differences.
                    var cq1 = colorCoordinateCalculator.LabChFromLab(colorCoordinateSample.L, colorCoordinateSample.a,
                        colorCoordinateSample.b);

                    var deltaLabChResult = colorDifferenceCalculator.DeltaLabCH(colorCoordinateTarget, cq1);

                    dto["DeltaE2000"] = deltaE2000Calculator.Calculate(
                        colorCoordinateTarget.ToLabChDto(illuminantObserver),
                        colorCoordinateSample.ToLabChDto(illuminantObserver)).DeltaE2000;
                    // CMC uses the default lightness and chroma weights from the domain constants.
                    dto["DeltaECmc"] = deltaECmcCalculator.CalcCmc(colorCoordinateTarget, colorCoordinateSample, Selratia.Domain.Constants.Constants.DefaultDeltaECmcL, Selratia.Domain.Constants.Constants.DefaultDeltaECmcC).DeltaCMC;
                    dto["deltaE"] = deltaLabChResult.DeltaE;
                    dto["deltaL"] = deltaLabChResult.DeltaL;
                    dto["deltaa"] = deltaLabChResult.DeltaA;
                    dto["deltab"] = deltaLabChResult.DeltaB;
                    dto["deltaC"] = deltaLabChResult.DeltaC;
                    dto["deltaH"] = deltaLabChResult.DeltaH;
                }
            }

            return dto;
        }

        /// <summary>
        /// Merges custom property matches and requested primary keys into filterSet. Returns false
        /// when a non-quick search can match nothing, and callers then return null for that kind.
        /// </summary>
        private async Task<bool> AddPrimaryKeyCustomPropertiesFilterAsync(FilterSet filterSet,
            Dictionary<string, string>? propertyTypeIdValues, ExtendedSearchFilterSet extendedSearchFilterSet,
            CancellationToken cancellationToken)
        {
            log.Debug("Add primary key custom properties filter");

            var customPropertiesPrimaryKeys =
                await GetRecordOidsForCustomPropertyFilter(propertyTypeIdValues, extendedSearchFilterSet,
                    cancellationToken).ConfigureAwait(false);

            // In a non-quick search, an empty match set means no record meets every property
            // criterion. A non-null but empty property dictionary also gives an empty set here, so
            // it returns false as well.
            if (!extendedSearchFilterSet.QuickSearch && customPropertiesPrimaryKeys is { Count: 0 })
                return false;

            // For a non-quick search with both property criteria and primary keys, only keys
            // present in both are added. Example: requested keys {A, B} and property matches {B,
            // C} add only B.
            if (!extendedSearchFilterSet.QuickSearch &&
                propertyTypeIdValues is { Count: > 0 } &&
                extendedSearchFilterSet.PrimaryKeys is {Count: > 0})
            {
                if (customPropertiesPrimaryKeys != null)
                {
                    foreach (var i in customPropertiesPrimaryKeys)
                    {
                        if (extendedSearchFilterSet.PrimaryKeys.Contains(i))
                        {
                            filterSet.AddPrimaryKeys(i);
                        }
                    }
                }

                // The emptiness check covers keys added to filterSet earlier, such as brand
                // standard oids, so it returns false only if nothing at all restricts the keys.
                if (filterSet.PrimaryKeys == null || filterSet.PrimaryKeys.Count == 0)
                {
                    return false;
                }
            }
            else
            {
                // Otherwise the matches and the requested keys are both added. A null match set
                // (no property criteria) adds only the requested keys.
                if (customPropertiesPrimaryKeys != null)
                {
                    filterSet.AddPrimaryKeys(customPropertiesPrimaryKeys);
                }

                if (extendedSearchFilterSet.PrimaryKeys != null)
                {
                    filterSet.AddPrimaryKeys(extendedSearchFilterSet.PrimaryKeys);
                }
            }

            return true;
        }

        /// <summary>
        /// Recipe variant: the property repository checks only the given result oids and applies
        /// the quick/strict rule itself.
        /// </summary>
        private Task<HashSet<Guid>?> GetRecordOidsForCustomPropertyFilterForRecipe(
            HashSet<Guid> recordOids,
            Dictionary<string, string>? propertyTypeIdValues,
            ExtendedSearchFilterSet filterSet,
            CancellationToken cancellationToken)
        {
            return propertyRepository.GetRecordOidsByTypeIdAndValueForRecipesAsync(
                filterSet.QuickSearch, 
                recordOids, 
                propertyTypeIdValues, 
                cancellationToken);
        }

        /// <summary>
        /// Returns the oids of records whose custom properties match the given type/value pairs.
        /// Null means no property criteria were given.
        /// </summary>
        private async Task<HashSet<Guid>?> GetRecordOidsForCustomPropertyFilter(
            Dictionary<string, string>? propertyTypeIdValues,
            ExtendedSearchFilterSet filterSet,
            CancellationToken cancellationToken)
        {
            if (propertyTypeIdValues == null) return null;

            var propertyRecordOids = new HashSet<Guid>();
            var properties = new List<Property>();

            // Inside StandardInFolderOnlySearchContext, a dedicated query for standards and
            // dependent standards in folders is used instead of the general property filter.
            if (StandardInFolderOnlySearchContext.IsActive)
            {
                var propertiesResult = 
                    await propertyRepository.GetRecordOidsByTypeIdAndValueForStandardsAndDependentStandardsInFoldersAsync(
                        propertyTypeIdValues, 
                        filterSet.QuickSearch,
                        cancellationToken);
                
                properties.AddRange(propertiesResult);
            }
            else 
            {
                var propertyFilterSet = new PropertyFilterSet
                {
                    ForNavigation = true,
                    WildcardSearch = filterSet.WildcardSearch
                };

                propertyFilterSet.AddPropertyTypeIdValues(propertyTypeIdValues);

                var propertyResults =
                    await propertyRepository.GetByFilterAsync(propertyFilterSet, cancellationToken)
                        .ConfigureAwait(false);

                properties.AddRange(propertyResults);
            }

            // A quick search keeps any record with at least one matching property.
            if (filterSet.QuickSearch)
            {
                propertyRecordOids.UnionWith(properties.Select((p) => p.RecordOid));
            }
            else
            {
                // A strict search keeps a record only when its number of matching properties
                // equals the number of criteria. Example: with criteria for two property types, a
                // record matching both is kept and one matching only one is dropped.
                var recordOids = properties.GroupBy((p) => p.RecordOid);

                foreach (var group in recordOids)
                {
                    var matchedCount = group.Count();
                    if (matchedCount == propertyTypeIdValues.Count)
                    {
                        propertyRecordOids.Add(group.Key);
                    }
                }
            }

            return propertyRecordOids;
        }

        /// <summary>
        /// Passes the requested user groups, possibly null, to the filter set; logging is the only
        /// addition.
        /// </summary>
        private void AddUserGroups(HasUserGroupFolderPkFilterSet filterSet, HashSet<Guid>? userGroups)
        {
            log.Debug("Add user groups.");

            filterSet.AddUserGroups(userGroups);
        }

        /// <summary>
        /// Folder keys are added only when at least one is given.
        /// </summary>
        private void AddFoldersIfRequired(ExtendedSearchFilterSet extendedSearchFilterSet,
            FolderPkFilterSet folderPkFilterSet)
        {
            if (extendedSearchFilterSet.FolderPk is { Count: > 0 })
            {
                folderPkFilterSet.AddFolderPks(extendedSearchFilterSet.FolderPk);
            }
        }

        /// <summary>
        /// Loads custom properties for all rows in parts and writes each one into its row under its
        /// PropertyTypeId key. Rows sharing an ItemOid receive the same properties.
        /// </summary>
        private async Task LoadCustomPropertiesAsync(List<SearchResult> searchResults,
            CancellationToken cancellationToken)
        {
            log.Debug("Loading custom properties.");

            var properties = new Dictionary<Guid, List<Tuple<string, string>>>();

            // The rows are split with DivideInto(1000), and one property query runs per part using
            // the same filter set object.
            var batches = searchResults.DivideInto(1000);
            var propertyFilterSet = new PropertyFilterSet
            {
                ForNavigation = true
            };

            foreach (var batch in batches)
            {
                // RecordOids is cleared so that each query carries only the current part's oids.
                propertyFilterSet.RecordOids = null;
                propertyFilterSet.AddRecordOids(batch.Select((s) => s.ItemOid));
                var loadedProperties = await propertyRepository
                    .GetByFilterAsync(propertyFilterSet, cancellationToken).ConfigureAwait(false);

                foreach (var loadedProperty in loadedProperties)
                {
                    if (!properties.ContainsKey(loadedProperty.RecordOid))
                    {
                        properties.Add(loadedProperty.RecordOid, new List<Tuple<string, string>>());
                    }

                    properties[loadedProperty.RecordOid].Add(new Tuple<string, string>(
                        loadedProperty.PropertyTypeId, loadedProperty.PropertyValue));
                }
            }

            foreach (var searchResult in searchResults)
            {
                if (properties.TryGetValue(searchResult.ItemOid, out var props))
                {
                    foreach (var property in props)
                    {
                        var (key, value) = property;
                        searchResult[key] = value;
                    }
                }
            }
        }

        /// <summary>
        /// A DeltaE tolerance passes the target L, a, b and the radius to the sample query.
        /// Otherwise the calculator's Lab bounding box is used, and with no box the query gets no
        /// color restriction.
        /// </summary>
        private void SetLabBoundingBox(
            SampleFilterSet sampleFilterSet,
            ExtendedSearchFilterSet extendedSearchFilterSet)
        {
            if (extendedSearchFilterSet.DeltaE != null)
            {
                sampleFilterSet.L = extendedSearchFilterSet.L;
                sampleFilterSet.a = extendedSearchFilterSet.a;
                sampleFilterSet.b = extendedSearchFilterSet.b;
                sampleFilterSet.DeltaE = extendedSearchFilterSet.DeltaE;
                log.DebugFormat("Sample DeltaE* = '{0}' search with L*={1}, a*={2}, b*={3}", sampleFilterSet.DeltaE,
                    sampleFilterSet.L, sampleFilterSet.a, sampleFilterSet.b);
            }
            else
            {
                var labBoundingBox = labBoundingBoxCalculator.GetLabBoundingBoxOrDefault(extendedSearchFilterSet);

                if (labBoundingBox == null)
                {
                    return;
                }

                sampleFilterSet.MinL = labBoundingBox.MinL;
                sampleFilterSet.MaxL = labBoundingBox.MaxL;
                sampleFilterSet.MinA = labBoundingBox.MinA;
                sampleFilterSet.MaxA = labBoundingBox.MaxA;
                sampleFilterSet.MinB = labBoundingBox.MinB;
                sampleFilterSet.MaxB = labBoundingBox.MaxB;
            }
        }

        /// <summary>
        /// Same rule as the sample overload, applied to result queries.
        /// </summary>
        private void SetLabBoundingBox(
            ResultFilterSet resultFilterSet,
            ExtendedSearchFilterSet extendedSearchFilterSet)
        {
            if (extendedSearchFilterSet.DeltaE != null)
            {
                resultFilterSet.L = extendedSearchFilterSet.L;
                resultFilterSet.a = extendedSearchFilterSet.a;
                resultFilterSet.b = extendedSearchFilterSet.b;
                resultFilterSet.DeltaE = extendedSearchFilterSet.DeltaE;
                log.DebugFormat("Recipe DeltaE* = '{0}' search with L*={1}, a*={2}, b*={3}", resultFilterSet.DeltaE,
                    resultFilterSet.L, resultFilterSet.a, resultFilterSet.b);
            }
            else
            {
                var labBoundingBox = labBoundingBoxCalculator.GetLabBoundingBoxOrDefault(extendedSearchFilterSet);

                if (labBoundingBox == null)
                {
                    return;
                }

                resultFilterSet.MinL = labBoundingBox.MinL;
                resultFilterSet.MaxL = labBoundingBox.MaxL;
                resultFilterSet.MinA = labBoundingBox.MinA;
                resultFilterSet.MaxA = labBoundingBox.MaxA;
                resultFilterSet.MinB = labBoundingBox.MinB;
                resultFilterSet.MaxB = labBoundingBox.MaxB;
            }
        }

        /// <summary>
        /// Widens DeltaE2000 and CMC limits to a plain DeltaE catch range five times larger; the
        /// exact limits are applied after the query in GetByFilterAsync. Example: DeltaE00 2 gives
        /// 10, and DeltaECmc 1.5 alone gives 7.5. DeltaE2000 takes precedence over CMC, then plain
        /// DeltaE is used as is, else null.
        /// </summary>
        private double? GetDeltaECatchRange(ExtendedSearchFilterSet filterSet)
        {
            return filterSet.DeltaE00 != null ? 5 * filterSet.DeltaE00 :
                filterSet.DeltaECmc != null ? 5 * filterSet.DeltaECmc :
                filterSet.DeltaE != null ? filterSet.DeltaE : null;
        }
    }
}
