/*
 * Backs the library's advanced search panel. InitAsync takes the filter, configuration and
 * post-processing objects straight from the user's search settings. It then creates one child view
 * model per search location, filter and custom-property kind. Location panels are bound to
 * SearchConfiguration and filter panels to SearchFilter, so they all edit those shared objects.
 * SearchCommand collects the custom-property containers and raises StartAdvancedSearch with the
 * filter and configuration. InitAsync must run before any other member, because the shared objects
 * and panels are null until then. Dispose releases the filter panels and drops the event handlers.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Search;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Library.ViewModels.Search.CustomPropertiesFilters;
using Selratia.Ui.Library.ViewModels.Search.SearchLocation;
using ObriLin.Core.Commands;

namespace Selratia.Ui.Library.ViewModels.Search;

/// <summary>
/// Advanced search panel of the library. It edits the advanced search filter, configuration and
/// post-processing configuration kept in the user's search settings, through one child panel per
/// filter, search location and custom-property kind, and starts the search through
/// StartAdvancedSearch.
/// </summary>
public class LibrarySearchViewModel : ColibriViewModel, ILibrarySearchViewModel
{
    /// <summary>
    /// Creates every child panel; each panel is made fresh in InitAsync.
    /// </summary>
    private readonly IObjectFactory objectFactory;
    private readonly IUserState userState;
    private readonly ISearchBizService searchBizService;
    /// <summary>
    /// Supplies the colourant sets offered by the colourant set filter.
    /// </summary>
    private readonly IColorantSetPreviewCache colorantSetPreviewCache;
    /// <summary>
    /// Turns measured spectra into Lab values in OnMeasurement.
    /// </summary>
    private readonly IMeasurementService measurementService;

    /// <summary>
    /// After InitAsync these three hold the settings' own objects, shared by reference with every
    /// child panel that was given them.
    /// </summary>
    private SearchFilter searchFilter;
    private SearchConfiguration searchConfiguration;
    private SearchPostProcessingConfiguration searchPostProcessingConfiguration;

    /// <summary>
    /// Only stores dependencies; no panel and no search object exists until InitAsync runs.
    /// </summary>
    public LibrarySearchViewModel(
        IObjectFactory objectFactory,
        IUserState userState,
        ISearchBizService searchBizService,
        IColorantSetPreviewCache colorantSetPreviewCache,
        IMeasurementService measurementService)
    {
        this.objectFactory = objectFactory;
        this.userState = userState;
        this.searchBizService = searchBizService;
        this.colorantSetPreviewCache = colorantSetPreviewCache;
        this.measurementService = measurementService;
        WatchPropertyChanges = false;
    }

    #region Properties

    /// <summary>
    /// Assigned only in InitAsync; the private setter stops outside callers from swapping out the
    /// object the child panels are bound to.
    /// </summary>
    public SearchFilter SearchFilter
    {
        get => searchFilter;
        private set => SetValue(ref searchFilter, value);
    }

    public SearchConfiguration SearchConfiguration
    {
        get => searchConfiguration;
        private set => SetValue(ref searchConfiguration, value);
    }

    public SearchPostProcessingConfiguration SearchPostProcessingConfiguration
    {
        get => searchPostProcessingConfiguration;
        private set => SetValue(ref searchPostProcessingConfiguration, value);
    }

    #endregion

    #region Child panels

    // What to search and where.
    private LibrarySearchConfigWhatViewModel librarySearchConfigWhatViewModel;
    /// <summary>
    /// Location panels, starting with this one, are created by CreateLocation and bound to
    /// SearchConfiguration.
    /// </summary>
    public LibrarySearchConfigWhatViewModel LibrarySearchConfigWhatViewModel
    {
        get => librarySearchConfigWhatViewModel;
        private set => SetValue(ref librarySearchConfigWhatViewModel, value);
    }

    private StandardSearchLocationViewModel standardSearchLocationViewModel;
    public StandardSearchLocationViewModel StandardSearchLocationViewModel
    {
        get => standardSearchLocationViewModel;
        private set => SetValue(ref standardSearchLocationViewModel, value);
    }

    private CatalogSearchLocationViewModel catalogSearchLocationViewModel;
    public CatalogSearchLocationViewModel CatalogSearchLocationViewModel
    {
        get => catalogSearchLocationViewModel;
        private set => SetValue(ref catalogSearchLocationViewModel, value);
    }

    private SampleSearchLocationViewModel sampleSearchLocationViewModel;
    public SampleSearchLocationViewModel SampleSearchLocationViewModel
    {
        get => sampleSearchLocationViewModel;
        private set => SetValue(ref sampleSearchLocationViewModel, value);
    }

    private RecipeSearchLocationViewModel recipeSearchLocationViewModel;
    public RecipeSearchLocationViewModel RecipeSearchLocationViewModel
    {
        get => recipeSearchLocationViewModel;
        private set => SetValue(ref recipeSearchLocationViewModel, value);
    }

    private JobSearchLocationViewModel jobSearchLocationViewModel;
    public JobSearchLocationViewModel JobSearchLocationViewModel
    {
        get => jobSearchLocationViewModel;
        private set => SetValue(ref jobSearchLocationViewModel, value);
    }

    // Filters on the shared search filter.
    private LibrarySearchMaxResultsViewModel librarySearchMaxResultsViewModel;
    /// <summary>
    /// Built directly and set up through Initialize rather than CreateFilter. It is not listed in
    /// FromFilters, so Dispose does not reach it.
    /// </summary>
    public LibrarySearchMaxResultsViewModel LibrarySearchMaxResultsViewModel
    {
        get => librarySearchMaxResultsViewModel;
        private set => SetValue(ref librarySearchMaxResultsViewModel, value);
    }

    /// <summary>
    /// Filter panels from here on are created by CreateFilter and bound to SearchFilter.
    /// </summary>
    private LibrarySearchConfigNameFilterViewModel librarySearchConfigNameFilterViewModel;
    public LibrarySearchConfigNameFilterViewModel LibrarySearchConfigNameFilterViewModel
    {
        get => librarySearchConfigNameFilterViewModel;
        private set => SetValue(ref librarySearchConfigNameFilterViewModel, value);
    }

    private LibrarySearchConfigModificationDateFilterViewModel librarySearchConfigModificationDateFilterViewModel;
    public LibrarySearchConfigModificationDateFilterViewModel LibrarySearchConfigModificationDateFilterViewModel
    {
        get => librarySearchConfigModificationDateFilterViewModel;
        private set => SetValue(ref librarySearchConfigModificationDateFilterViewModel, value);
    }

    private LibrarySearchConfigColorFilterViewModel librarySearchConfigColorFilterViewModel;
    public LibrarySearchConfigColorFilterViewModel LibrarySearchConfigColorFilterViewModel
    {
        get => librarySearchConfigColorFilterViewModel;
        private set => SetValue(ref librarySearchConfigColorFilterViewModel, value);
    }

    private LibrarySearchConfigContrastFilterViewModel librarySearchConfigContrastFilterViewModel;
    public LibrarySearchConfigContrastFilterViewModel LibrarySearchConfigContrastFilterViewModel
    {
        get => librarySearchConfigContrastFilterViewModel;
        private set => SetValue(ref librarySearchConfigContrastFilterViewModel, value);
    }

    private LibrarySearchConfigSampleStatusFilterViewModel librarySearchConfigSampleStatusFilterViewModel;
    public LibrarySearchConfigSampleStatusFilterViewModel LibrarySearchConfigSampleStatusFilterViewModel
    {
        get => librarySearchConfigSampleStatusFilterViewModel;
        private set => SetValue(ref librarySearchConfigSampleStatusFilterViewModel, value);
    }

    private LibrarySearchConfigRecipeTypeFilterViewModel librarySearchConfigRecipeTypeFilterViewModel;
    public LibrarySearchConfigRecipeTypeFilterViewModel LibrarySearchConfigRecipeTypeFilterViewModel
    {
        get => librarySearchConfigRecipeTypeFilterViewModel;
        private set => SetValue(ref librarySearchConfigRecipeTypeFilterViewModel, value);
    }

    /// <summary>
    /// Its own Init also takes the colourant sets, so it is created outside CreateFilter. It is
    /// still listed in FromFilters and is therefore disposed.
    /// </summary>
    private LibrarySearchConfigColorantSetFilterViewModel librarySearchConfigColorantSetFilterViewModel;
    public LibrarySearchConfigColorantSetFilterViewModel LibrarySearchConfigColorantSetFilterViewModel
    {
        get => librarySearchConfigColorantSetFilterViewModel;
        private set => SetValue(ref librarySearchConfigColorantSetFilterViewModel, value);
    }

    private LibrarySearchConfigFolderFilterViewModel librarySearchConfigFolderFilterViewModel;
    public LibrarySearchConfigFolderFilterViewModel LibrarySearchConfigFolderFilterViewModel
    {
        get => librarySearchConfigFolderFilterViewModel;
        private set => SetValue(ref librarySearchConfigFolderFilterViewModel, value);
    }

    // Custom-property filters, one per kind of library item.
    private StandardCustomPropertiesFilterViewModel standardCustomPropertiesFilterViewModel;
    /// <summary>
    /// The ten custom-property panels are also from-filters bound to SearchFilter. InitAsync then
    /// gives each of them the rebuilt custom properties, and the container each one builds is what
    /// SearchCommand sends.
    /// </summary>
    public StandardCustomPropertiesFilterViewModel StandardCustomPropertiesFilterViewModel
    {
        get => standardCustomPropertiesFilterViewModel;
        private set => SetValue(ref standardCustomPropertiesFilterViewModel, value);
    }

    private CatalogCustomPropertiesFilterViewModel catalogCustomPropertiesFilterViewModel;
    public CatalogCustomPropertiesFilterViewModel CatalogCustomPropertiesFilterViewModel
    {
        get => catalogCustomPropertiesFilterViewModel;
        private set => SetValue(ref catalogCustomPropertiesFilterViewModel, value);
    }

    private SampleCustomPropertiesFilterViewModel sampleCustomPropertiesFilterViewModel;
    public SampleCustomPropertiesFilterViewModel SampleCustomPropertiesFilterViewModel
    {
        get => sampleCustomPropertiesFilterViewModel;
        private set => SetValue(ref sampleCustomPropertiesFilterViewModel, value);
    }

    private ResultCustomPropertiesFilterViewModel resultCustomPropertiesFilterViewModel;
    public ResultCustomPropertiesFilterViewModel ResultCustomPropertiesFilterViewModel
    {
        get => resultCustomPropertiesFilterViewModel;
        private set => SetValue(ref resultCustomPropertiesFilterViewModel, value);
    }

    private JobCustomPropertiesFilterViewModel jobCustomPropertiesFilterViewModel;
    public JobCustomPropertiesFilterViewModel JobCustomPropertiesFilterViewModel
    {
        get => jobCustomPropertiesFilterViewModel;
        private set => SetValue(ref jobCustomPropertiesFilterViewModel, value);
    }

    private ColorQualityCustomPropertiesFilterViewModel colorQualityCustomPropertiesFilterViewModel;
    public ColorQualityCustomPropertiesFilterViewModel ColorQualityCustomPropertiesFilterViewModel
    {
        get => colorQualityCustomPropertiesFilterViewModel;
        private set => SetValue(ref colorQualityCustomPropertiesFilterViewModel, value);
    }

    private JobMeasurementCustomPropertiesFilterViewModel jobMeasurementCustomPropertiesFilterViewModel;
    public JobMeasurementCustomPropertiesFilterViewModel JobMeasurementCustomPropertiesFilterViewModel
    {
        get => jobMeasurementCustomPropertiesFilterViewModel;
        private set => SetValue(ref jobMeasurementCustomPropertiesFilterViewModel, value);
    }

    private SubstrateCustomPropertiesFilterViewModel substrateCustomPropertiesFilterViewModel;
    public SubstrateCustomPropertiesFilterViewModel SubstrateCustomPropertiesFilterViewModel
    {
        get => substrateCustomPropertiesFilterViewModel;
        private set => SetValue(ref substrateCustomPropertiesFilterViewModel, value);
    }

    private BrandCustomPropertiesFilterViewModel brandCustomPropertiesFilterViewModel;
    public BrandCustomPropertiesFilterViewModel BrandCustomPropertiesFilterViewModel
    {
        get => brandCustomPropertiesFilterViewModel;
        private set => SetValue(ref brandCustomPropertiesFilterViewModel, value);
    }

    private SkuCustomPropertiesFilterViewModel skuCustomPropertiesFilterViewModel;
    public SkuCustomPropertiesFilterViewModel SkuCustomPropertiesFilterViewModel
    {
        get => skuCustomPropertiesFilterViewModel;
        private set => SetValue(ref skuCustomPropertiesFilterViewModel, value);
    }

    #endregion

    #region Events

    /// <summary>
    /// Raised only by SearchCommand and cleared by Dispose.
    /// </summary>
    public event StartAdvancedSearchEventHandler StartAdvancedSearch;

    #endregion

    #region Methods

    /// <summary>
    /// Works on the advanced search objects of the user's search settings themselves, so the
    /// panels show the last advanced search and edits stay in the settings. The custom-property
    /// filters are rebuilt with the values already held in the filter.
    /// </summary>
    public async Task InitAsync(CancellationToken cancellationToken = default)
    {
        // The three search objects must be assigned first, because CreateLocation and CreateFilter
        // read SearchConfiguration and SearchFilter. Creating the panels above these lines would
        // bind them to null, or to the previous objects on a repeated InitAsync.
        var searchSettings = userState.SearchSettings;
        SearchFilter = searchSettings.AdvancedSearchFilter;
        SearchConfiguration = searchSettings.AdvancedSearchConfiguration;
        SearchPostProcessingConfiguration = searchSettings.AdvancedSearchPostProcessingConfiguration;

        LibrarySearchConfigWhatViewModel = CreateLocation<LibrarySearchConfigWhatViewModel>();
        StandardSearchLocationViewModel = CreateLocation<StandardSearchLocationViewModel>();
        CatalogSearchLocationViewModel = CreateLocation<CatalogSearchLocationViewModel>();
        SampleSearchLocationViewModel = CreateLocation<SampleSearchLocationViewModel>();
        RecipeSearchLocationViewModel = CreateLocation<RecipeSearchLocationViewModel>();
        JobSearchLocationViewModel = CreateLocation<JobSearchLocationViewModel>();

        LibrarySearchMaxResultsViewModel = objectFactory.Create<LibrarySearchMaxResultsViewModel>();
        LibrarySearchMaxResultsViewModel.Initialize(SearchFilter);
        LibrarySearchConfigNameFilterViewModel = CreateFilter<LibrarySearchConfigNameFilterViewModel>();
        LibrarySearchConfigModificationDateFilterViewModel = CreateFilter<LibrarySearchConfigModificationDateFilterViewModel>();
        LibrarySearchConfigColorFilterViewModel = CreateFilter<LibrarySearchConfigColorFilterViewModel>();
        LibrarySearchConfigContrastFilterViewModel = CreateFilter<LibrarySearchConfigContrastFilterViewModel>();
        LibrarySearchConfigSampleStatusFilterViewModel = CreateFilter<LibrarySearchConfigSampleStatusFilterViewModel>();
        LibrarySearchConfigRecipeTypeFilterViewModel = CreateFilter<LibrarySearchConfigRecipeTypeFilterViewModel>();
        LibrarySearchConfigFolderFilterViewModel = CreateFilter<LibrarySearchConfigFolderFilterViewModel>();

        // The colourant set panel gets the sets the user may access; its Init also sets the filter
        // to the blank entry.
        var colorantSets = await colorantSetPreviewCache.GetAllAccessibleColorantSetPreviewsAsync(cancellationToken).ConfigureAwait(false);
        LibrarySearchConfigColorantSetFilterViewModel = objectFactory.Create<LibrarySearchConfigColorantSetFilterViewModel>();
        LibrarySearchConfigColorantSetFilterViewModel.Init(SearchFilter, colorantSets);

        // These panels are created before the custom property values are loaded; they receive
        // their property views only in the loop below.
        StandardCustomPropertiesFilterViewModel = CreateFilter<StandardCustomPropertiesFilterViewModel>();
        CatalogCustomPropertiesFilterViewModel = CreateFilter<CatalogCustomPropertiesFilterViewModel>();
        SampleCustomPropertiesFilterViewModel = CreateFilter<SampleCustomPropertiesFilterViewModel>();
        ResultCustomPropertiesFilterViewModel = CreateFilter<ResultCustomPropertiesFilterViewModel>();
        JobCustomPropertiesFilterViewModel = CreateFilter<JobCustomPropertiesFilterViewModel>();
        ColorQualityCustomPropertiesFilterViewModel = CreateFilter<ColorQualityCustomPropertiesFilterViewModel>();
        JobMeasurementCustomPropertiesFilterViewModel = CreateFilter<JobMeasurementCustomPropertiesFilterViewModel>();
        SubstrateCustomPropertiesFilterViewModel = CreateFilter<SubstrateCustomPropertiesFilterViewModel>();
        BrandCustomPropertiesFilterViewModel = CreateFilter<BrandCustomPropertiesFilterViewModel>();
        SkuCustomPropertiesFilterViewModel = CreateFilter<SkuCustomPropertiesFilterViewModel>();

        // One call serves all ten panels, and the same result object is handed to each of them in
        // the loop.
        var customProperties = await searchBizService
            .ReinitializeCustomPropertiesWithGivenValuesAsync(SearchFilter, cancellationToken)
            .ConfigureAwait(false);
        // Order follows CustomPropertiesFilters. Each panel receives the whole collection; no
        // subset is chosen here.
        foreach (var customPropertiesFilter in CustomPropertiesFilters())
        {
            customPropertiesFilter.InitCustomPropertyViews(customProperties);
        }

    }

    /// <summary>
    /// Hands the current filter, configuration and custom-property containers to the listeners of
    /// StartAdvancedSearch, which run the search.
    /// </summary>
    [RamphastosCommand]
    public Task SearchCommand()
    {
        // With no subscriber nothing happens. Containers are read at call time, so they reflect
        // the panels' current state. Any container is null if its panel or that panel's
        // CustomPropertiesViewModel is null, for example before InitAsync. Handlers run
        // synchronously inside Invoke, before the completed task is returned.
        StartAdvancedSearch?.Invoke(this, new AdvancedSearchStartedEventArgs(
            SearchFilter,
            SearchConfiguration,
            StandardCustomPropertiesContainer(),
            CatalogCustomPropertiesContainer(),
            SampleCustomPropertiesContainer(),
            ResultCustomPropertiesContainer(),
            JobCustomPropertiesContainer(),
            ColorQualityCustomPropertiesContainer(),
            JobMeasurementCustomPropertiesContainer(),
            SubstrateCustomPropertiesContainer(),
            BrandCustomPropertiesContainer(),
            SkuCustomPropertiesContainer()));
        return Task.CompletedTask;
    }

    /// <summary>
    /// Each accessor goes through ContainerOf and returns null, rather than throwing, when the
    /// panel or its view model is missing.
    /// </summary>
    public CustomPropertiesContainer StandardCustomPropertiesContainer() => ContainerOf(StandardCustomPropertiesFilterViewModel);
    public CustomPropertiesContainer CatalogCustomPropertiesContainer() => ContainerOf(CatalogCustomPropertiesFilterViewModel);
    public CustomPropertiesContainer SampleCustomPropertiesContainer() => ContainerOf(SampleCustomPropertiesFilterViewModel);
    public CustomPropertiesContainer ResultCustomPropertiesContainer() => ContainerOf(ResultCustomPropertiesFilterViewModel);
    public CustomPropertiesContainer JobCustomPropertiesContainer() => ContainerOf(JobCustomPropertiesFilterViewModel);
    public CustomPropertiesContainer ColorQualityCustomPropertiesContainer() => ContainerOf(ColorQualityCustomPropertiesFilterViewModel);
    public CustomPropertiesContainer JobMeasurementCustomPropertiesContainer() => ContainerOf(JobMeasurementCustomPropertiesFilterViewModel);
    public CustomPropertiesContainer SubstrateCustomPropertiesContainer() => ContainerOf(SubstrateCustomPropertiesFilterViewModel);
    public CustomPropertiesContainer BrandCustomPropertiesContainer() => ContainerOf(BrandCustomPropertiesFilterViewModel);
    public CustomPropertiesContainer SkuCustomPropertiesContainer() => ContainerOf(SkuCustomPropertiesFilterViewModel);

    /// <summary>
    /// A measurement becomes the colour to search for.
    /// </summary>
    public void OnMeasurement(IList<OverwhiteSpectrum> spectra)
    {
        // InitAsync must have run, since SearchFilter is null until then. Because SearchFilter is
        // the settings' own object, the measured colour and the switch to colour search stay in
        // the user's search settings.
        SearchFilter.SetLabCh(measurementService.GetLab(spectra));
        SearchFilter.SearchByColor = true;
    }

    public void Dispose()
    {
        // FromFilters yields the eight standard filters and the ten custom-property panels. The
        // null check lets Dispose run before InitAsync or after a partial one. Location panels and
        // the max-results panel are not in that list.
        foreach (var filter in FromFilters())
        {
            filter?.Dispose();
        }

        // Dropping the handlers releases the subscribers, and any later SearchCommand does
        // nothing.
        StartAdvancedSearch = null;
    }

    /// <summary>
    /// Reads SearchConfiguration at call time, so it must be called after that property is set.
    /// </summary>
    private T CreateLocation<T>() where T : SearchLocationBaseViewModel
    {
        var viewModel = objectFactory.Create<T>();
        viewModel.Init(SearchConfiguration);
        return viewModel;
    }

    /// <summary>
    /// Reads SearchFilter at call time, so it must be called after that property is set. The type
    /// constraint also admits the custom-property panels, which derive from
    /// LibrarySearchConfigFromFilterViewModel.
    /// </summary>
    private T CreateFilter<T>() where T : LibrarySearchConfigFromFilterViewModel
    {
        var viewModel = objectFactory.Create<T>();
        viewModel.Init(SearchFilter);
        return viewModel;
    }

    /// <summary>
    /// Returns null when either the panel or its CustomPropertiesViewModel is null.
    /// </summary>
    private static CustomPropertiesContainer ContainerOf(CustomPropertiesFilterViewModel customPropertiesFilter) =>
        customPropertiesFilter?.CustomPropertiesViewModel?.CustomPropertiesContainer;

    /// <summary>
    /// Builds a new collection from the current property values on each call, so its entries are
    /// null until InitAsync has created the panels.
    /// </summary>
    private IEnumerable<CustomPropertiesFilterViewModel> CustomPropertiesFilters() =>
    [
        StandardCustomPropertiesFilterViewModel,
        CatalogCustomPropertiesFilterViewModel,
        SampleCustomPropertiesFilterViewModel,
        ResultCustomPropertiesFilterViewModel,
        JobCustomPropertiesFilterViewModel,
        ColorQualityCustomPropertiesFilterViewModel,
        JobMeasurementCustomPropertiesFilterViewModel,
        SubstrateCustomPropertiesFilterViewModel,
        BrandCustomPropertiesFilterViewModel,
        SkuCustomPropertiesFilterViewModel
    ];

    /// <summary>
    /// The spread appends the ten custom-property panels after the eight standard filters.
    /// LibrarySearchMaxResultsViewModel and the location panels are not included.
    /// </summary>
    private IEnumerable<LibrarySearchConfigFromFilterViewModel> FromFilters() =>
    [
        LibrarySearchConfigNameFilterViewModel,
        LibrarySearchConfigModificationDateFilterViewModel,
        LibrarySearchConfigColorFilterViewModel,
        LibrarySearchConfigContrastFilterViewModel,
        LibrarySearchConfigSampleStatusFilterViewModel,
        LibrarySearchConfigRecipeTypeFilterViewModel,
        LibrarySearchConfigColorantSetFilterViewModel,
        LibrarySearchConfigFolderFilterViewModel,
        .. CustomPropertiesFilters()
    ];

    #endregion
}
