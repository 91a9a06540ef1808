/*
 * Loads library items as ModelBase objects from whichever repository or service owns their type,
 * given preview elements, search results, or a CLR type with a list of oids. The public entry
 * points narrow the input to one category: the first element's runtime type, the first search
 * result's SearchDataTypeEnum, or a LibraryElementTypeEnum resolved by GetLibraryElementType. Each
 * per-type loader builds a filter set from the oids and copies the forNavigation flag onto it.
 * Most loaders then let the custom property service adjust the filter before it is passed to the
 * matching repository. The forNavigation flag set at the entry points travels unchanged down to
 * those filter sets, except for the Brand, Sku and BrandLogo loads through the brand and design
 * service.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;

using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.DbModelFragments.QualityControl;
using Selratia.Domain.DbModelFragments.SpectralPrediction;
using Selratia.Domain.DbModelFragments.Standards;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Search;
using Selratia.Domain.Tuples.BrandAndDesign;
using Selratia.Framework;
using Selratia.Framework.Collections;

using Semver;
using Selratia.Framework.Interfaces;
using Selratia.Library.Backend.Abstractions.Enums;
using System.Runtime.CompilerServices;
using System.Collections.Frozen;

namespace Selratia.Biz.DataBrowserBizServices
{
    /// <summary>
    /// Has no state beyond the injected dependencies, so it holds no data between calls. Each call
    /// classifies its batch by the first item alone, so callers must pass items of one kind per
    /// call.
    /// </summary>
    public class DataBrowserBizService : IDataBrowserBizService
    {
        /// <summary>
        /// Used for a debug message when an empty batch is loaded and an error message when a
        /// SearchResult type is sent down the repository path.
        /// </summary>
        private readonly IColibriLoggerSingleton log;
        private readonly IRecipeRepository recipeRepository;
        /// <summary>
        /// Queried first for samples; breakdownRepository is queried only when this one returns
        /// nothing for the same filter.
        /// </summary>
        private readonly ISampleRepository sampleRepository;
        private readonly IStandardRepository standardRepository;
        private readonly IMasterStandardRepository masterStandardRepository;
        private readonly IColorantSetRepository colorantSetRepository;
        private readonly IJobRepository jobRepository;
        private readonly IBrandRepository brandRepository;
        private readonly ICanDataRepository canDataRepository;
        private readonly IColorQualityRepository colorQualityRepository;
        private readonly IProductTemplateRepository productTemplateRepository;
        private readonly ISubstrateRepository substrateRepository;
        private readonly IProductionDataRepository productionDataRepository;
        private readonly IReportSettingsRepository reportSettingsRepository;
        private readonly IColorQualityReportTemplateRepository colorQualityReportTemplateRepository;
        private readonly IFolderRepository folderRepository;
        /// <summary>
        /// Loads recipes only for non-navigation requests; navigation requests for recipes go
        /// straight to recipeRepository instead.
        /// </summary>
        private readonly IRecipeBizService recipeBizService;
        /// <summary>
        /// Adjusts each filter set's custom property exclusion flags before most repository
        /// queries; LoadColorQualitiesAsync reads those flags back to choose its query path.
        /// </summary>
        private readonly ICustomPropertyBizService customPropertyBizService;
        /// <summary>
        /// Serves the NewBrand, NewSku, Brand search and BrandLogo search cases; unlike the
        /// repositories, it takes a plain oid list rather than a filter set.
        /// </summary>
        private readonly IBrandAndDesignService brandAndDesignService;
        private readonly IBreakdownRepository breakdownRepository;

        /// <summary>
        /// Only stores the injected services. The parameter order differs from the field order, so
        /// match parameters to fields by name when adding a dependency.
        /// </summary>
        public DataBrowserBizService(
            IColibriLoggerSingleton log,
            ISampleRepository sampleRepository,
            IStandardRepository standardRepository,
            IColorantSetRepository colorantSetRepository,
            IJobRepository jobRepository,
            IBrandRepository brandRepository,
            ICanDataRepository canDataRepository,
            IColorQualityRepository colorQualityRepository,
            IProductTemplateRepository productTemplateRepository,
            ISubstrateRepository substrateRepository,
            IProductionDataRepository productionDataRepository,
            IReportSettingsRepository reportSettingsRepository,
            IMasterStandardRepository masterStandardRepository,
            IColorQualityReportTemplateRepository colorQualityReportTemplateRepository,
            IFolderRepository folderRepository,
            IRecipeRepository recipeRepository,
            IRecipeBizService recipeBizService,
            ICustomPropertyBizService customPropertyBizService,
            IBrandAndDesignService brandAndDesignService,
            IBreakdownRepository breakdownRepository)
        {
            this.log = log;

            this.sampleRepository = sampleRepository;
            this.standardRepository = standardRepository;
            this.colorantSetRepository = colorantSetRepository;
            this.jobRepository = jobRepository;
            this.brandRepository = brandRepository;
            this.canDataRepository = canDataRepository;
            this.colorQualityRepository = colorQualityRepository;
            this.productTemplateRepository = productTemplateRepository;
            this.substrateRepository = substrateRepository;
            this.productionDataRepository = productionDataRepository;
            this.reportSettingsRepository = reportSettingsRepository;
            this.masterStandardRepository = masterStandardRepository;
            this.colorQualityReportTemplateRepository = colorQualityReportTemplateRepository;
            this.folderRepository = folderRepository;
            this.recipeRepository = recipeRepository;
            this.recipeBizService = recipeBizService;
            this.customPropertyBizService = customPropertyBizService;
            this.brandAndDesignService = brandAndDesignService;
            this.breakdownRepository = breakdownRepository;
        }

        /// <summary>
        /// Wraps the single element in a one-item collection and takes the first loaded model. When
        /// no model is loaded, the result is the default value.
        /// </summary>
        public async Task<ModelBase> LoadElementAsync(IPreviewElement element, CancellationToken ct = default)
        {
            return (await LoadElementsInternalAsync([element], false, ct)
                .ConfigureAwait(false)).FirstOrDefault();
        }

        /// <summary>
        /// Full, non-navigation load for a batch; the whole batch is classified by its first
        /// element.
        /// </summary>
        public async Task<IReadOnlyCollection<ModelBase>> LoadElementsAsync(IReadOnlyCollection<IPreviewElement> elements, CancellationToken ct = default)
        {
            return await LoadElementsInternalAsync(elements, false, ct)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Same as LoadElementAsync, but with forNavigation set, so the filter sets are built in
        /// navigation mode.
        /// </summary>
        public async Task<ModelBase?> LoadElementForNavigationAsync(IPreviewElement element, CancellationToken ct = default)
        {
            return (await LoadElementsInternalAsync([element], true, ct)
                .ConfigureAwait(false)).FirstOrDefault();
        }

        public async Task<IReadOnlyCollection<ModelBase>> LoadElementsForNavigationAsync(IReadOnlyCollection<IPreviewElement> elements, CancellationToken ct = default)
        {
            return await LoadElementsInternalAsync(elements, true, ct)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Shared by all preview-element entry points. It picks one path for the whole batch from
        /// the first element's type, in this order: an empty batch gives an empty list, search
        /// results are reloaded by search type, transient elements are returned as they are, and
        /// added-but-unsaved models are returned as they are. Everything else is loaded from the
        /// repositories by oid.
        /// </summary>
        private async Task<IReadOnlyCollection<ModelBase>> LoadElementsInternalAsync(IReadOnlyCollection<IPreviewElement> elements, bool forNavigation, CancellationToken ct = default)
        {
            var firstElement = elements.FirstOrDefault();
            if (firstElement is null)
            {
                log.Debug("Not elements to be loaded.");
                return new List<ModelBase>();
            }

            if (firstElement is IPreviewSearchResult)
            {
                // Each element is cast with `as`, and the null-forgiving operator hands the list
                // on as non-null. This relies on the first-element check meaning every element is
                // a search result.
                var searchResults = elements.Select(e => e as IPreviewSearchResult).ToList();

                return await LoadSearchedElementsAsync(searchResults!, forNavigation, ct);
            }

            // Transient elements are already models, so they are returned without any repository
            // query.
            if (firstElement is ITransientPreviewElement)
            {
                return elements.IgnoringCast<ModelBase>().ToList();
            }

            // A model still in the Added tracking state (not stored yet) is returned as is and not reloaded
            // from the repositories.
            if (firstElement is ModelBase { TrackingState: TrackingState.Added })
            {
                return elements.IgnoringCast<ModelBase>().ToList();
            }

            // An empty search-result list is passed so that LoadDbElementsAsync takes the oids
            // from the preview elements' own Oid values.
            return await LoadDbElementsAsync(elements, [], forNavigation, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Single search result, full load: wraps it in a one-item collection and returns the first
        /// model, or the default when none is found.
        /// </summary>
        public async Task<ModelBase> LoadSearchedElementAsync(IPreviewSearchResult searchResult, CancellationToken ct)
        {
            return (await LoadSearchedElementsAsync([searchResult], false, ct)
                .ConfigureAwait(false)).FirstOrDefault();
        }

        /// <summary>
        /// Navigation load for one search result. A loaded model that does not implement
        /// IPreviewElement comes back as null because of the `as` cast.
        /// </summary>
        public async Task<IPreviewElement?> LoadSearchedPreviewElementAsync(IPreviewSearchResult searchResult, CancellationToken ct)
        {
            return (await LoadSearchedElementsAsync([searchResult], true, ct)
                .ConfigureAwait(false)).FirstOrDefault() as IPreviewElement;
        }

        public async Task<IReadOnlyCollection<ModelBase>> LoadSearchedElementsAsync(IReadOnlyCollection<IPreviewSearchResult> searchResult, CancellationToken ct)
        {
            return await LoadSearchedElementsAsync(searchResult, false, ct);
        }

        /// <summary>
        /// Navigation load whose models are narrowed to IPreviewElement by IgnoringCast.
        /// </summary>
        public async Task<IReadOnlyCollection<IPreviewElement>> LoadSearchedPreviewElementsAsync(IReadOnlyCollection<IPreviewSearchResult> searchResult, CancellationToken ct)
        {
            return (await LoadSearchedElementsAsync(searchResult, true, ct)).IgnoringCast<IPreviewElement>();
        }

        /// <summary>
        /// Picks the loader from the first result's SearchDataTypeSafe.TypeEnum and then passes on
        /// the ItemOid of every result. For example, three results typed Standard become one
        /// LoadStandardsAsync call with three oids. A null or empty list, a missing
        /// SearchDataTypeSafe, and the RecipeV2 and Master types all throw NotImplementedException.
        /// A type with no case throws ArgumentOutOfRangeException.
        /// </summary>
        private async Task<IReadOnlyCollection<ModelBase>> LoadSearchedElementsAsync(IReadOnlyCollection<IPreviewSearchResult> searchResults, bool forNavigation, CancellationToken ct)
        {
            var searchDataTypeEnum = searchResults?.FirstOrDefault()?.SearchDataTypeSafe?.TypeEnum;

            // Because a null list yields a null enum here and throws, the later Select calls on
            // searchResults never see a null collection.
            if (searchDataTypeEnum is null or SearchDataTypeEnum.RecipeV2 or SearchDataTypeEnum.Master)
            {
                throw new NotImplementedException(searchDataTypeEnum.ToString());
            }

            switch (searchDataTypeEnum)
            {
                // Sample, Material and AbstractSample results all load through the sample path,
                // which can fall back to breakdowns.
                case SearchDataTypeEnum.Sample or SearchDataTypeEnum.Material or SearchDataTypeEnum.AbstractSample:
                    {
                        return await LoadSamplesAsync(searchResults.Select(s => s.ItemOid), forNavigation, ct);
                    }
                case SearchDataTypeEnum.Standard:
                    {
                        return await LoadStandardsAsync(searchResults.Select(s => s.ItemOid), forNavigation, ct);
                    }
                case SearchDataTypeEnum.Substrate:
                    {
                        return await LoadSubstratesAsync(searchResults.Select(s => s.ItemOid), forNavigation, ct);
                    }
                case SearchDataTypeEnum.Result:
                    {
                        // Result is the only search type whose loader also receives the search
                        // results themselves, since the recipe service takes them together with
                        // the oids.
                        return await LoadRecipesAsync(searchResults, searchResults.Select(s => s.ItemOid), forNavigation, ct)
                            .ConfigureAwait(false);
                    }
                case SearchDataTypeEnum.ColorQuality:
                    {
                        return await LoadColorQualitiesAsync(searchResults.Select(s => s.ItemOid), forNavigation, ct);
                    }
                case SearchDataTypeEnum.Job:
                    {
                        return await LoadJobBasesAsync(searchResults.Select(s => s.ItemOid), forNavigation, ct);
                    }
                case SearchDataTypeEnum.Brand:
                    {
                        return await LoadNewBrandsAsync(searchResults.Select(i => i.ItemOid), forNavigation, ct)
                            .ConfigureAwait(false);
                    }
                case SearchDataTypeEnum.Sku:
                    {
                        return await LoadNewSkusAsync(searchResults.Select(i => i.ItemOid), forNavigation, ct)
                            .ConfigureAwait(false);
                    }
                case SearchDataTypeEnum.BrandLogo:
                    {
                        // BrandLogo results carry the brand's oid in ContainerOid, not ItemOid. A
                        // missing container is sent as Guid.Empty rather than being skipped.
                        return await LoadNewBrandsAsync(searchResults.Select(i => i.ContainerOid ?? Guid.Empty), forNavigation, ct)
                            .ConfigureAwait(false);
                    }
            }

            throw new ArgumentOutOfRangeException(nameof(searchDataTypeEnum), searchDataTypeEnum, null);
        }

        /// <summary>
        /// Loads one element of a known CLR type by oid, as a full (non-navigation) load.
        /// </summary>
        public async Task<ModelBase> LoadElementAsync(Type elementType, Guid oid, CancellationToken ct)
        {
            return await LoadElementAsync(elementType, oid, false, ct)
                .ConfigureAwait(false);
        }

        private async Task<ModelBase> LoadElementAsync(Type elementType, Guid oid, bool forNavigation, CancellationToken ct)
        {
            // No first element is given, so GetLibraryElementType decides the category from
            // elementType alone.
            return (await LoadDbElementsAsync(elementType, null, new[] { oid }, null, forNavigation, ct)
                .ConfigureAwait(false)).FirstOrDefault();
        }

        public async Task<IReadOnlyCollection<ModelBase>> LoadElementsAsync(Type elementType, ICollection<Guid> oids, CancellationToken ct)
        {
            // Null is passed for the first element and the search results. The recipe path is the
            // only one that uses search results, and it passes them on to the recipe service.
            return await LoadDbElementsAsync(elementType, null!, oids, null!, false, ct)
                .ConfigureAwait(false);
        }

        public async Task<ModelBase?> LoadElementForNavigationAsync(Type elementType, Guid oid, CancellationToken ct = default)
        {
            // Builds a one-item oid list and returns the first navigation model, or null when
            // nothing was loaded.
            return (await LoadElementsForNavigationAsync(
                    elementType,
                    new List<Guid> { oid },
                    ct)
                .ConfigureAwait(false))?.FirstOrDefault();
        }

        public async Task<IReadOnlyCollection<ModelBase>> LoadElementsForNavigationAsync(Type elementType, ICollection<Guid> oids, CancellationToken ct)
        {
            return await LoadDbElementsAsync(elementType, null!, oids, null!, true, ct)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Chooses where the oids come from. When search results are given and non-empty, their
        /// ItemOids are used and the preview elements serve only to classify the batch. Otherwise
        /// the previews' own Oids are used. For example, from LoadElementsInternalAsync the search
        /// list is [], so oids starts empty and is filled from the elements.
        /// </summary>
        private async Task<IReadOnlyCollection<ModelBase>> LoadDbElementsAsync(IReadOnlyCollection<IPreviewElement> previewElements, IReadOnlyCollection<IPreviewSearchResult> searchResults, bool forNavigation, CancellationToken ct)
        {
            var firstElement = previewElements.FirstOrDefault();
            // A null search-result list also gives a new empty list through the ?? fallback, so
            // AddRange below always has a mutable list to fill.
            var oids = searchResults?.Select(i => i.ItemOid).ToList() ?? [];
            if (oids.Count == 0)
            {
                oids.AddRange(previewElements.Select(p => p.Oid));
            }

            return await LoadDbElementsAsync(null, firstElement, oids, searchResults, forNavigation, ct)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Turns the first element, the explicit type, or both into a LibraryElementTypeEnum before
        /// delegating; the first element is checked before the type within each category test.
        /// </summary>
        private async Task<IReadOnlyCollection<ModelBase>> LoadDbElementsAsync(Type elementType, IPreviewElement? firstElement, IEnumerable<Guid> oids, IReadOnlyCollection<IPreviewSearchResult> searchResults, bool forNavigation, CancellationToken ct)
        {
            var previewElementType = GetLibraryElementType(firstElement, elementType);

            return await LoadDbElementsAsync(previewElementType, oids, searchResults, forNavigation, ct);
        }

        /// <summary>
        /// Routes a resolved category to its loader. Only Recipe receives searchResults.
        /// SearchResult is refused with a logged error, JobMeasurement is refused, and Undefined,
        /// which GetLibraryElementType returns when nothing matches, falls to the default
        /// exception.
        /// </summary>
        public async Task<IReadOnlyCollection<ModelBase>> LoadDbElementsAsync(LibraryElementTypeEnum previewElementType, IEnumerable<Guid> oids, IReadOnlyCollection<IPreviewSearchResult> searchResults, bool forNavigation = false, CancellationToken ct = default)
        {
            switch (previewElementType)
            {
                case LibraryElementTypeEnum.Recipe:
                    return await LoadRecipesAsync(searchResults, oids, forNavigation, ct)
                        .ConfigureAwait(false);
                case LibraryElementTypeEnum.MasterStandard:
                    return await LoadMasterStandardsAsync(oids, forNavigation, ct).ConfigureAwait(false);
                case LibraryElementTypeEnum.Standard:
                    return await LoadStandardsAsync(oids, forNavigation, ct);
                case LibraryElementTypeEnum.Substrate:
                    return await LoadSubstratesAsync(oids, forNavigation, ct);
                case LibraryElementTypeEnum.Sample:
                    return await LoadSamplesAsync(oids, forNavigation, ct)
                        .ConfigureAwait(false);
                case LibraryElementTypeEnum.ColorQuality:
                    return await LoadColorQualitiesAsync(oids, forNavigation, ct)
                        .ConfigureAwait(false);
                case LibraryElementTypeEnum.Brand:
                    return await LoadBrandsAsync(oids, forNavigation, ct)
                        .ConfigureAwait(false);
                case LibraryElementTypeEnum.CanData:
                    return await LoadCanDataAsync(oids, forNavigation, ct)
                        .ConfigureAwait(false);
                case LibraryElementTypeEnum.ProductTemplate:
                    return await LoadProductTemplatesAsync(oids, forNavigation, ct)
                        .ConfigureAwait(false);
                case LibraryElementTypeEnum.JobBase:
                    return await LoadJobBasesAsync(oids, forNavigation, ct)
                        .ConfigureAwait(false);
                case LibraryElementTypeEnum.ColorantSet:
                    return await LoadColorantSetsAsync(oids, forNavigation, ct)
                        .ConfigureAwait(false);
                case LibraryElementTypeEnum.ProductionData:
                    return await LoadProductionDataAsync(oids, forNavigation, ct)
                        .ConfigureAwait(false);
                case LibraryElementTypeEnum.ReportSettings:
                    return await LoadReportSettingsAsync(oids, forNavigation, ct)
                        .ConfigureAwait(false);
                case LibraryElementTypeEnum.ColorQualityReportTemplate:
                    return await LoadColorQualityReportTemplatesAsync(oids, forNavigation, ct)
                        .ConfigureAwait(false);
                case LibraryElementTypeEnum.Folder:
                    return await LoadFoldersAsync(oids, forNavigation, ct);
                case LibraryElementTypeEnum.NewBrand:
                    return await LoadNewBrandsAsync(oids, forNavigation, ct)
                        .ConfigureAwait(false);
                case LibraryElementTypeEnum.NewSku:
                    return await LoadNewSkusAsync(oids, forNavigation, ct)
                        .ConfigureAwait(false);
                case LibraryElementTypeEnum.SearchResult:
                    log.Error("Invalid operation. Please use LoadSearchedElementsAsync for this");
                    throw new InvalidOperationException("Invalid operation. Please use LoadSearchedElementsAsync for this");
                case LibraryElementTypeEnum.JobMeasurement:
                    throw new InvalidOperationException("Invalid operation. Not supported.");
                default:
                    throw new InvalidOperationException("Unknown element previewElementType.");
            }
        }

        /// <summary>
        /// Tests categories in a fixed order and returns the first match, so the order decides
        /// ambiguous inputs. For example, MasterStandard is tested before Standard, so an object
        /// matching both resolves to MasterStandard. The object is matched with `is`, which
        /// includes derived types. The Type is compared with ==, so only the exact listed types
        /// match. Either a null object or a null type simply fails its half of each test.
        /// </summary>
        public LibraryElementTypeEnum GetLibraryElementType(object? firstElement, Type elementType)
        {
            if (firstElement is Result or IPreviewResult or Recipe or IPreviewRecipe ||
                elementType == typeof(Result) ||
                elementType == typeof(IPreviewResult) ||
                elementType == typeof(Recipe) ||
                elementType == typeof(IPreviewRecipe) ||
                elementType == typeof(LibraryRecipeDto))
            {
                return LibraryElementTypeEnum.Recipe;
            }

            if (firstElement is MasterStandard ||
                elementType == typeof(MasterStandard))
            {
                return LibraryElementTypeEnum.MasterStandard;
            }

            if (firstElement is Standard or IPreviewStandard ||
                elementType == typeof(Standard) ||
                elementType == typeof(IPreviewStandard) ||
                elementType == typeof(LibraryStandardDto))
            {
                return LibraryElementTypeEnum.Standard;
            }

            if (firstElement is Substrate or IPreviewSubstrate ||
                elementType == typeof(Substrate) ||
                elementType == typeof(IPreviewSubstrate))
            {
                return LibraryElementTypeEnum.Substrate;
            }

            if (firstElement is Sample or AbstractSample or IPreviewSample or IPreviewAbstractSample ||
                elementType == typeof(Sample) ||
                elementType == typeof(AbstractSample) ||
                elementType == typeof(IPreviewSample) ||
                elementType == typeof(IPreviewAbstractSample))
            {
                return LibraryElementTypeEnum.Sample;
            }

            if (firstElement is ColorQuality or IPreviewColorQuality ||
                elementType == typeof(ColorQuality) ||
                elementType == typeof(IPreviewColorQuality) ||
                elementType == typeof(LibraryColorQualityDto))
            {
                return LibraryElementTypeEnum.ColorQuality;
            }

            if (firstElement is Brand or IPreviewBrand ||
                elementType == typeof(Brand) ||
                elementType == typeof(IPreviewBrand))
            {
                return LibraryElementTypeEnum.Brand;
            }

            if (firstElement is CanData or IPreviewCanData ||
                elementType == typeof(CanData) ||
                elementType == typeof(IPreviewCanData))
            {
                return LibraryElementTypeEnum.CanData;
            }

            if (firstElement is ProductTemplate ||
                firstElement is IPreviewProductTemplate ||
                elementType == typeof(ProductTemplate) ||
                elementType == typeof(IPreviewProductTemplate))
            {
                return LibraryElementTypeEnum.ProductTemplate;
            }

            if (firstElement is JobBase or IPreviewJobBase ||
                elementType == typeof(JobBase) ||
                elementType == typeof(IPreviewJobBase) ||
                elementType == typeof(LibraryQcJobDto))
            {
                return LibraryElementTypeEnum.JobBase;
            }

            if (firstElement is ColorantSet or IPreviewColorantSet ||
                elementType == typeof(ColorantSet) ||
                elementType == typeof(IPreviewColorantSet))
            {
                return LibraryElementTypeEnum.ColorantSet;
            }

            if (firstElement is ProductionData or IPreviewProductionDataModel ||
                elementType == typeof(ProductionData) ||
                elementType == typeof(IPreviewProductionDataModel))
            {
                return LibraryElementTypeEnum.ProductionData;
            }

            if (firstElement is ReportSettings ||
                elementType == typeof(ReportSettings))
            {
                return LibraryElementTypeEnum.ReportSettings;
            }

            if (firstElement is ColorQualityReportTemplate or IPreviewColorQualityReportTemplate ||
                elementType == typeof(ColorQualityReportTemplate) ||
                elementType == typeof(IPreviewColorQualityReportTemplate))
            {
                return LibraryElementTypeEnum.ColorQualityReportTemplate;
            }

            if (firstElement is Folder || firstElement is IPreviewFolder ||
                elementType == typeof(Folder) || elementType == typeof(IPreviewFolder))
            {
                return LibraryElementTypeEnum.Folder;
            }

            // BrandUiModel and SkuUiModel are recognised only through the explicit type, never
            // through an element instance.
            if (elementType == typeof(BrandUiModel))
            {
                return LibraryElementTypeEnum.NewBrand;
            }

            if (elementType == typeof(SkuUiModel))
            {
                return LibraryElementTypeEnum.NewSku;
            }

            // SearchResult and JobMeasurement are recognised only from an element instance. The
            // caller later rejects both categories.
            if (firstElement is SearchResult)
            {
                return LibraryElementTypeEnum.SearchResult;
            }

            if (firstElement is JobMeasurement)
            {
                return LibraryElementTypeEnum.JobMeasurement;
            }

            return LibraryElementTypeEnum.Undefined;
        }

        /// <summary>
        /// Asks the brand and design service for brands by oid, materialising the sequence into a
        /// list first. The forNavigation flag is not passed on here.
        /// </summary>
        private async Task<IReadOnlyCollection<ModelBase>> LoadNewBrandsAsync(IEnumerable<Guid> oids, bool forNavigation, CancellationToken ct)
        {
            var elements = (await brandAndDesignService.GetBrandsByOidAsync(oids.ToList(), ct))
                .IgnoringCast<ModelBase>();

            return elements;
        }

        private async Task<IReadOnlyCollection<ModelBase>> LoadNewSkusAsync(IEnumerable<Guid> oids, bool forNavigation, CancellationToken ct)
        {
            var elements = (await brandAndDesignService.GetSkusByOidAsync(oids.ToList(), ct))
                .IgnoringCast<ModelBase>();

            return elements;
        }

        private async Task<IReadOnlyCollection<ModelBase>> LoadFoldersAsync(IEnumerable<Guid> oids, bool forNavigation, CancellationToken ct)
        {
            // The folder filter set takes its oids through its constructor, unlike most other
            // loaders, which call AddPrimaryKeys.
            var filterSet = new FolderFilterSet(oids);
            filterSet.ForNavigation = forNavigation;

            // This must run after ForNavigation is set and before the query, because it changes
            // the filter's custom property exclusion settings for the FOLDER property type.
            customPropertyBizService.SetCustomPropertyExcludeSettings(filterSet, CustomPropertiesType.FOLDER);
            return (await folderRepository.GetByFilterAsync(filterSet, ct)
                .ConfigureAwait(false)).IgnoringCast<ModelBase>();
        }

        /// <summary>
        /// This is the only repository loader that skips the custom property service, so its filter
        /// keeps whatever exclusion defaults the filter set has.
        /// </summary>
        private async Task<IReadOnlyCollection<ModelBase>> LoadColorQualityReportTemplatesAsync(IEnumerable<Guid> oids, bool forNavigation, CancellationToken ct)
        {
            var filterSet = new ColorQualityReportTemplateFilterSet(oids);
            filterSet.ForNavigation = forNavigation;

            return (await colorQualityReportTemplateRepository.GetByFilterAsync(filterSet, ct)
                .ConfigureAwait(false)).IgnoringCast<ModelBase>();
        }

        private async Task<IReadOnlyCollection<ModelBase>> LoadReportSettingsAsync(IEnumerable<Guid> oids, bool forNavigation, CancellationToken ct)
        {
            var filterSet = new ReportSettingsFilterSet();
            filterSet.AddPrimaryKeys(oids);

            filterSet.ForNavigation = forNavigation;
            // Null is passed as the custom property type, as in the colorant set, product template
            // and color quality loaders.
            customPropertyBizService.SetCustomPropertyExcludeSettings(filterSet, null);

            return (await reportSettingsRepository.GetByFilterAsync(filterSet, ct)
                .ConfigureAwait(false)).IgnoringCast<ModelBase>();
        }

        private async Task<IReadOnlyCollection<ModelBase>> LoadProductionDataAsync(
            IEnumerable<Guid> oids, bool forNavigation, CancellationToken ct)
        {
            var filterSet = new ProductionDataFilterSet();
            filterSet.AddPrimaryKeys(oids);

            filterSet.ForNavigation = forNavigation;

            customPropertyBizService.SetCustomPropertyExcludeSettings(filterSet, CustomPropertiesType.PRODUCTIONDATA);

            return (await productionDataRepository.GetByFilterAsync(filterSet, ct)
                .ConfigureAwait(false)).IgnoringCast<ModelBase>();
        }

        /// <summary>
        /// Loads colorant sets with their ingredients but without the calibration sample.
        /// </summary>
        private async Task<IReadOnlyCollection<ModelBase>> LoadColorantSetsAsync(IEnumerable<Guid> oids, bool forNavigation, CancellationToken ct)
        {
            var filterSet = new ColorantSetFilterSet();
            filterSet.AddPrimaryKeys(oids);

            filterSet.ExcludeCalibrationSample = true;
            filterSet.ExcludeIngredients = false;
            filterSet.ForNavigation = forNavigation;

            customPropertyBizService.SetCustomPropertyExcludeSettings(filterSet, null);
            return (await colorantSetRepository.GetByFilterAsync(filterSet, ct)
                .ConfigureAwait(false)).IgnoringCast<ModelBase>();
        }

        private async Task<IReadOnlyCollection<ModelBase>> LoadProductTemplatesAsync(
            IEnumerable<Guid> oids, bool forNavigation, CancellationToken ct)
        {
            var filterSet = new ProductTemplateFilterSet();
            filterSet.AddPrimaryKeys(oids);

            filterSet.ForNavigation = forNavigation;
            customPropertyBizService.SetCustomPropertyExcludeSettings(filterSet, null);

            return (await productTemplateRepository.GetByFilterAsync(filterSet, ct)
                .ConfigureAwait(false)).IgnoringCast<ModelBase>();
        }

        private async Task<IReadOnlyCollection<ModelBase>> LoadCanDataAsync(
            IEnumerable<Guid> oids, bool forNavigation, CancellationToken ct)
        {
            var filterSet = new CanDataFilterSet();
            filterSet.AddPrimaryKeys(oids);

            filterSet.ForNavigation = forNavigation;
            customPropertyBizService.SetCustomPropertyExcludeSettings(filterSet, CustomPropertiesType.CANDATA);

            return (await canDataRepository.GetByFilterAsync(filterSet, ct)
                .ConfigureAwait(false)).IgnoringCast<ModelBase>();
        }

        private async Task<IReadOnlyCollection<ModelBase>> LoadBrandsAsync(IEnumerable<Guid> oids, bool forNavigation, CancellationToken ct)
        {
            var filterSet = new BrandFilterSet();
            filterSet.AddPrimaryKeys(oids);

            filterSet.ForNavigation = forNavigation;
            customPropertyBizService.SetCustomPropertyExcludeSettings(filterSet, CustomPropertiesType.BRAND);

            return (await brandRepository.GetByFilterAsync(filterSet, ct)
                .ConfigureAwait(false)).IgnoringCast<ModelBase>();
        }

        /// <summary>
        /// Substrates are queried through a SampleFilterSet on the substrate repository, with both
        /// the substrate and whitebase exclusions switched on.
        /// </summary>
        private async Task<IReadOnlyCollection<ModelBase>> LoadSubstratesAsync(IEnumerable<Guid> oids, bool forNavigation, CancellationToken ct)
        {
            var filterSet = new SampleFilterSet();
            filterSet.AddPrimaryKeys(oids);
            filterSet.ExcludeSubstrate = true;
            filterSet.ExcludeWhitebase = true;
            filterSet.ForNavigation = forNavigation;

            customPropertyBizService.SetCustomPropertyExcludeSettings(filterSet, CustomPropertiesType.SUBSTRATE);

            return (await substrateRepository.GetByFilterAsync(filterSet, ct)
                .ConfigureAwait(false)).IgnoringCast<ModelBase>();
        }

        /// <summary>
        /// Standards share the sample filter shape: substrate included, whitebase excluded,
        /// STANDARD custom properties.
        /// </summary>
        private async Task<IReadOnlyCollection<ModelBase>> LoadStandardsAsync(IEnumerable<Guid> oids, bool forNavigation, CancellationToken ct)
        {
            var filterSet = new SampleFilterSet();
            filterSet.AddPrimaryKeys(oids);
            filterSet.ExcludeSubstrate = false;
            filterSet.ExcludeWhitebase = true;
            filterSet.ForNavigation = forNavigation;

            customPropertyBizService.SetCustomPropertyExcludeSettings(filterSet, CustomPropertiesType.STANDARD);

            return (await standardRepository.GetByFilterAsync(filterSet, ct)
                .ConfigureAwait(false)).IgnoringCast<ModelBase>();
        }

        /// <summary>
        /// Uses the same filter settings and custom property type as LoadStandardsAsync; only the
        /// repository differs.
        /// </summary>
        private async Task<IReadOnlyCollection<ModelBase>> LoadMasterStandardsAsync(IEnumerable<Guid> oids, bool forNavigation, CancellationToken ct)
        {
            var filterSet = new SampleFilterSet();
            filterSet.AddPrimaryKeys(oids);
            filterSet.ExcludeSubstrate = false;
            filterSet.ExcludeWhitebase = true;
            filterSet.ForNavigation = forNavigation;


            customPropertyBizService.SetCustomPropertyExcludeSettings(filterSet, CustomPropertiesType.STANDARD);

            return (await masterStandardRepository.GetByFilterAsync(filterSet, ct)
                .ConfigureAwait(false)).IgnoringCast<ModelBase>();
        }

        /// <summary>
        /// Jobs are loaded without their results and without the shared blob.
        /// </summary>
        private async Task<IReadOnlyCollection<ModelBase>> LoadJobBasesAsync(IEnumerable<Guid> oids, bool forNavigation, CancellationToken ct)
        {
            var filterSet = new JobFilterSet();
            filterSet.AddPrimaryKeys(oids);
            filterSet.ExcludeResults = true;
            filterSet.ExcludeSharedBlob = true;
            filterSet.ForNavigation = true;
            filterSet.ForNavigation = forNavigation;

            customPropertyBizService.SetCustomPropertyExcludeSettings(filterSet, CustomPropertiesType.JOB);

            return (await jobRepository.GetByFilterAsync(filterSet, ct)
                .ConfigureAwait(false)).IgnoringCast<ModelBase>();
        }

        /// <summary>
        /// A request for exactly one oid whose custom properties, both public and private, are not
        /// excluded goes through GetSingleAsync and is wrapped in a one-item collection. Any other
        /// request goes through GetByFilterAsync. The exclusion flags are read only after
        /// SetCustomPropertyExcludeSettings has set them. For example, one oid with both flags
        /// false takes the single path, while two oids always take the filter path.
        /// </summary>
        private async Task<IReadOnlyCollection<ModelBase>> LoadColorQualitiesAsync(IEnumerable<Guid> oids, bool forNavigation, CancellationToken ct)
        {
            var filterSet = new ColorQualityFilterSet();
            filterSet.AddPrimaryKeys(oids);
            filterSet.ForNavigation = forNavigation;

            customPropertyBizService.SetCustomPropertyExcludeSettings(filterSet, null);

            if (filterSet.PrimaryKeys.Count == 1 && !filterSet.ExcludeCustomProperties &&
                !filterSet.ExcludePrivateCustomProperties)
            {
                return [await colorQualityRepository.GetSingleAsync(filterSet.PrimaryKeys.Single(), ct).ConfigureAwait(false)];
            }

            return (await colorQualityRepository.GetByFilterAsync(filterSet, ct)
                .ConfigureAwait(false)).IgnoringCast<ModelBase>();
        }

        /// <summary>
        /// Queries samples first and, only when none come back, queries breakdowns with the same
        /// filter set. If at least one sample is found, the breakdown repository is not asked at
        /// all, even for oids that matched no sample.
        /// </summary>
        private async Task<IReadOnlyCollection<ModelBase>> LoadSamplesAsync(IEnumerable<Guid> oids, bool forNavigation, CancellationToken ct)
        {
            var sampleFilterSet = new SampleFilterSet();
            sampleFilterSet.AddPrimaryKeys(oids);

            sampleFilterSet.ExcludeSubstrate = false;
            sampleFilterSet.ExcludeWhitebase = true;
            sampleFilterSet.ForNavigation = forNavigation;

            customPropertyBizService.SetCustomPropertyExcludeSettings(sampleFilterSet, CustomPropertiesType.SAMPLE);

            var samples = await sampleRepository.GetByFilterAsync(sampleFilterSet, ct)
                .ConfigureAwait(false);

            if (samples.Count > 0)
            {
                return samples.IgnoringCast<ModelBase>();
            }

            return (await breakdownRepository.GetByFilterAsync(sampleFilterSet, ct)
                .ConfigureAwait(false)).IgnoringCast<ModelBase>();
        }

        /// <summary>
        /// Navigation loads read results straight from the repository, keeping only the last
        /// sequence, with RESULT custom property settings. Full loads go through the recipe
        /// service, which also receives the search results; these are null when called with a type
        /// and oids.
        /// </summary>
        private async Task<IReadOnlyCollection<ModelBase>> LoadRecipesAsync(IReadOnlyCollection<IPreviewSearchResult> searchResults, IEnumerable<Guid> oids, bool forNavigation, CancellationToken ct)
        {
            if (forNavigation)
            {
                var filterSet = new ResultFilterSet();
                filterSet.AddPrimaryKeys(oids);

                filterSet.OnlyLastSequence = true;
                filterSet.ForNavigation = true;

                customPropertyBizService.SetCustomPropertyExcludeSettings(filterSet, CustomPropertiesType.RESULT);

                return (await recipeRepository.GetByFilterAsync(filterSet, ct)
                    .ConfigureAwait(false)).IgnoringCast<ModelBase>();
            }

            var recipes = await recipeBizService
                .LoadRecipeFromGuidAsync(oids.ToList(), searchResults, ct)
                .ConfigureAwait(false);

            return recipes.IgnoringCast<ModelBase>();
        }

        /// <summary>
        /// Returns the name of any INameable model, which may itself be null, and an empty string
        /// for models without a name.
        /// </summary>
        public string? GetNameFromModelBase(ModelBase modelBase)
        {
            return modelBase is INameable nameable ? nameable.Name : string.Empty;
        }

        /// <summary>
        /// Loads one production data record by oid with the filter's defaults: neither the
        /// navigation flag nor the custom property service is applied. When nothing matches, the
        /// null-forgiving operator lets the default value through as the return value.
        /// </summary>
        public async Task<ProductionData> LoadProductionDataAsync(Guid oid, CancellationToken ct)
        {
            var filterSet = new ProductionDataFilterSet();
            filterSet.AddPrimaryKeys(oid);

            return (await productionDataRepository.GetByFilterAsync(filterSet, ct)
                .ConfigureAwait(false)).FirstOrDefault()!;
        }

        /// <summary>
        /// Like the single-oid overload, but returns every matching record, spread into a new
        /// collection.
        /// </summary>
        public async Task<IReadOnlyCollection<ProductionData>> LoadProductionDataAsync(IReadOnlyCollection<Guid> oids, CancellationToken ct)
        {
            var filterSet = new ProductionDataFilterSet();
            filterSet.AddPrimaryKeys(oids);

            return [.. (await productionDataRepository.GetByFilterAsync (filterSet, ct).ConfigureAwait(false))];
        }
    }
}
