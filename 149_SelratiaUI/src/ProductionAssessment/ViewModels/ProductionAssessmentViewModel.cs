using Selratia.Auth.Infrastructure.Extensions;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.Converters;
using Selratia.Domain.DataContext;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DataContext.RecipeDataContext;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Converters;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.RepositoryExtensions.Settings;
using Selratia.Domain.Tracking;
using Selratia.Domain.Tuples;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Synchronization;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Client.Mappers;
using Selratia.Produce.ProductionAssessment.Client.Services;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Produce.ProductionAssessment.Domain.Values;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;
using Selratia.SpectroServer.Abstraction.Dto;
using Selratia.Spectrometer.Abstractions;
using Selratia.Ui.Grid;
using Selratia.Ui.Grid.GridOptionsProviders;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Modal.Services;
using Selratia.Ui.ProductionAssessment.Models;
using Selratia.Ui.ProductionAssessment.Services;
using Selratia.Ui.Widgets.Shade.ViewModels;
using Selratia.Ui.Widgets.TargetOrSubstrateAveraging.ViewModels;
using JetBrains.Annotations;
using ObriLin.Core;
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.ProductionAssessment.ViewModels;

public class ProductionAssessmentViewModel : ColibriViewModel, IDisposable
{
    [NotNull] private readonly IColibriLogger logger;
    [NotNull] private readonly IAssessmentRequestService assessmentRequestService;
    [NotNull] private readonly IAssessmentSettingsService assessmentSettingsService;
    [NotNull] private readonly IAssessmentProviderService assessmentProviderService;
    [NotNull] private readonly RecipeIngredientUiModelGridOptionsProvider recipeIngredientIngredientUiModelGridOptionsProvider;
    [NotNull] private readonly ProductionAssessmentSearchResultGridOptionsProvider productionAssessmentSearchResultGridOptionsProvider;
    [NotNull] private readonly ProductionAssessmentUserSettingsSaveLoadService productionAssessmentUserSettingsSaveLoadService;
    [NotNull] private readonly ProductionAssessmentUserSettings userSettings;
    [NotNull] private readonly IOpeningService openingService;
    [NotNull] private readonly ITargetOrSubstrateAveragingViewModelProvider targetOrSubstrateAveragingViewModelProvider;
    [NotNull] private readonly IProductionAssessmentFactory productionAssessmentFactory;
    [NotNull] private readonly ISpectrumConditionFactory spectrumConditionFactory;
    [NotNull] private readonly IUserState userState;
    [NotNull] private readonly IFilterMapper filterMapper;
    [NotNull] private readonly IGeometryMapper geometryMapper;
    [NotNull] private readonly ILibraryUiService libraryUiService;
    [NotNull] private readonly IDataBrowserBizService dataBrowserBizService;
    [NotNull] private readonly IOverWhiteAndBlackModelConverter overWhiteAndBlackModelConverter;
    [NotNull] private readonly IRouteCreatorUiService routeCreatorUiService;
    [NotNull] private readonly IEditRecipeService editRecipeService;
    [NotNull] private readonly TargetAssessmentMeasurementService targetAssessmentMeasurementService;
    [NotNull] private readonly GenericRecipeResultMeasurementPreviewDataSource shadePreviewDataSource = new();
    [NotNull] private readonly RecipeDataContext dataContext = new();
    [NotNull] private readonly IPropertyTypeCache propertyTypeCache;
    [NotNull] private readonly IAssessmentEvaluationService assessmentEvaluationService;
    [NotNull] private readonly GridOptions<ProductionAssessmentSearchResult> gridOptions;
    [NotNull] private readonly SemaphoreSlimExtended semaphoreSlim = new();
    [CanBeNull] private IAssessmentSettings productionAssessmentSettings;
    [CanBeNull] private ShadeViewModel shadeViewModel;
    [CanBeNull] private TargetOrSubstrateAveragingViewModel targetOrSubstrateAveragingViewModel;
    [CanBeNull] private string searchQuery;
    [CanBeNull] private string warningMessage;
    [CanBeNull] private string seWarning;
    [CanBeNull] private IAssessmentRequest request;
    [CanBeNull] private double? currentTotalAddition;
    [CanBeNull] private IAssessmentFactsCondition filterFactsCondition;
    [CanBeNull] private double? gloss60;
    [CanBeNull] private IFactsCondition factsConditions;
    [NotNull] private IReadOnlyCollection<IAssessmentRecipeComponent> physicalIngredients = Array.Empty<IAssessmentRecipeComponent>();
    [NotNull] private IReadOnlyCollection<IAssessmentRecipeComponent> predictedIngredients = Array.Empty<IAssessmentRecipeComponent>();
    [NotNull] private IReadOnlyCollection<IAssessmentSearchResult> searchResults = Array.Empty<IAssessmentSearchResult>();
    [NotNull] private IReadOnlyCollection<IAssessmentSampleEvaluation> physicalEvaluations = new List<IAssessmentSampleEvaluation>();
    [NotNull] private IReadOnlyCollection<IAssessmentSampleEvaluation> predictedEvaluations = new List<IAssessmentSampleEvaluation>();
    [CanBeNull] private string illuminantObserverDisplayName;
    [NotNull] private ImprovedObservableCollection<ProductionAssessmentAttributeRow> attributeRows = new();
    [NotNull] private ImprovedObservableCollection<ProductionAssessmentColumnAttributeFactsCondition> attributeConditions = new();
    [CanBeNull] private double? maxAdditionAmount;
    [CanBeNull] private double? batchAdditionDeltaE;
    [CanBeNull] private double? targetAmount;
    private BatchCorrectionTypeEnum batchCorrectionStrategy;
    [CanBeNull] private double? maximumCanCapacity;
    [CanBeNull] private ContrastLowerLimit contrastLowerLimit;
    [CanBeNull] private ContrastUpperLimit contrastUpperLimit;
    private AssessmentTypeEnum assessmentKind;
    private FormulationTypeEnum formulationKind;
    [NotNull] private ImprovedObservableCollection<ProductionAssessmentProperty> properties = new();
    [CanBeNull] private bool? samplePassed;
    [CanBeNull] private bool? correctionPassed;
    [CanBeNull] private IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> propertyTypes;
    [NotNull] private GenericGridViewModel<IngredientUiModel<RecipeIngredient>> recipeIngredientGridViewModel;
    [NotNull] private GenericGridViewModel<ProductionAssessmentSearchResult> searchResultsGridViewModel;
    [CanBeNull] private IAssessmentJobBase tempAssessmentJob;
    [CanBeNull] private string openingLink;

    public ProductionAssessmentViewModel([NotNull] IColibriLogger logger,
        WidgetCreationFactory widgetCreationFactory,
        RecipeIngredientUiModelGridOptionsProvider recipeIngredientIngredientUiModelGridOptionsProvider,
        IOpeningService openingService, ITargetOrSubstrateAveragingViewModelProvider targetOrSubstrateAveragingViewModelProvider,
        IAssessmentRequestService assessmentRequestService,
        IAssessmentSettingsService assessmentSettingsService,
        IAssessmentProviderService assessmentProviderService,
        IProductionAssessmentFactory productionAssessmentFactory,
        ISpectrumConditionFactory spectrumConditionFactory,
        ProductionAssessmentSearchResultGridOptionsProvider productionAssessmentSearchResultGridOptionsProvider,
        ProductionAssessmentUserSettingsSaveLoadService productionAssessmentUserSettingsSaveLoadService,
        IUserState userState,
        IFilterMapper filterMapper,
        IGeometryMapper geometryMapper,
        ILibraryUiService libraryUiService,
        IDataBrowserBizService dataBrowserBizService,
        IOverWhiteAndBlackModelConverter overWhiteAndBlackModelConverter,
        IRouteCreatorUiService routeCreatorUiService,
        TargetAssessmentMeasurementService targetAssessmentMeasurementService,
        IPropertyTypeCache propertyTypeCache,
        IEditRecipeService editRecipeService,
        IAssessmentEvaluationService assessmentEvaluationService)
    {
        this.logger = logger;
        this.recipeIngredientIngredientUiModelGridOptionsProvider = recipeIngredientIngredientUiModelGridOptionsProvider;
        this.openingService = openingService;
        this.targetOrSubstrateAveragingViewModelProvider = targetOrSubstrateAveragingViewModelProvider;
        this.assessmentRequestService = assessmentRequestService;
        this.assessmentSettingsService = assessmentSettingsService;
        this.assessmentProviderService = assessmentProviderService;
        this.productionAssessmentFactory = productionAssessmentFactory;
        this.spectrumConditionFactory = spectrumConditionFactory;
        this.productionAssessmentSearchResultGridOptionsProvider = productionAssessmentSearchResultGridOptionsProvider;
        this.productionAssessmentUserSettingsSaveLoadService = productionAssessmentUserSettingsSaveLoadService;
        this.userState = userState;
        this.filterMapper = filterMapper;
        this.geometryMapper = geometryMapper;
        this.libraryUiService = libraryUiService;
        this.dataBrowserBizService = dataBrowserBizService;
        this.overWhiteAndBlackModelConverter = overWhiteAndBlackModelConverter;
        this.routeCreatorUiService = routeCreatorUiService;
        this.targetAssessmentMeasurementService = targetAssessmentMeasurementService;
        this.propertyTypeCache = propertyTypeCache;
        this.editRecipeService = editRecipeService;
        this.assessmentEvaluationService = assessmentEvaluationService;
        // Property changes are not watched automatically. Derived flags such as Loading and
        // HasSpectrum are raised by hand throughout this class.
        WatchPropertyChanges = false;
        var tempRecipeIngredientViewModel = new GenericGridViewModel<IngredientUiModel<RecipeIngredient>>(new GridOptions<IngredientUiModel<RecipeIngredient>>(new(), new()));
        recipeIngredientGridViewModel = tempRecipeIngredientViewModel;
        RecipeIngredientGridViewModel = tempRecipeIngredientViewModel;
        // The settings are loaded synchronously on a thread-pool thread, so the constructor blocks
        // until they arrive. The field is readonly, and the same instance is saved again in
        // Dispose.
        userSettings = Task.Run(() => productionAssessmentUserSettingsSaveLoadService.LoadSettingsForCurrentUserAsync(CancellationToken.None)).Result;
        var tempSearchResultsGridViewModel = new GenericGridViewModel<ProductionAssessmentSearchResult>(new GridOptions<ProductionAssessmentSearchResult>(new(), new()));
        searchResultsGridViewModel = tempSearchResultsGridViewModel;
        SearchResultsGridViewModel = tempSearchResultsGridViewModel;
        SearchResultsGridViewModel.ColumnVisibilityChanged += SearchResultsGridViewModel_ColumnVisibilityChanged;
        SearchResultsGridViewModel.ColumnWidthChanged += SearchResultsGridViewModel_ColumnWidthChanged;
        SearchResultsGridViewModel.ColumnPositionChanged += SearchResultsGridViewModel_ColumnPositionChanged;
        SearchResultsGridViewModel.ColumnSortColumnSelectionChanged += SearchResultsGridViewModel_ColumnSortColumnSelectionChanged;
        SearchResultsGridViewModel.DoubleClick += SearchResultsGridViewModel_DoubleClick;
        dataContext.Initialize(shadePreviewDataSource);
        // The shade widget and the preview data source share one data context. Update refreshes
        // the colours shown by calling shadePreviewDataSource.Initialize.
        var temp = widgetCreationFactory.CreateWidget<IShadeWidget>(null, dataContext);
        shadeViewModel = (ShadeViewModel)temp;
        ShadeViewModel = (ShadeViewModel)temp;
        gloss60 = null;
        searchQuery = "";
        warningMessage = "";
        seWarning = "";
        illuminantObserverDisplayName = "";
        openingLink = "";
        physicalEvaluations = new List<IAssessmentSampleEvaluation>();
        predictedEvaluations = new List<IAssessmentSampleEvaluation>();
        AttributeRows = new();
        AttributeConditions = new();
        gridOptions = productionAssessmentSearchResultGridOptionsProvider.GetGridOptions(new ());
    }

    /// <summary>
    /// Obtains the appropriate job service for the specified assessment job using its container type.
    /// </summary>
    /// <param name="job">The assessment job for which to retrieve the job service.</param>
    /// <returns>An instance of <see cref="IAssessmentJobService"/> that corresponds to the container type of the given job.</returns>
    private IAssessmentJobService GetJobService(IAssessmentJobBase job) => assessmentProviderService.GetJobService(job.Identifier.AssessmentContainerType);

    /// <summary>
    /// Retrieves the assessment job service for the specified assessment request based on its container type.
    /// </summary>
    /// <param name="assessmentRequest">The assessment request for which to obtain the job service.</param>
    /// <returns>An instance of <see cref="IAssessmentJobService"/> corresponding to the container type defined in the assessment request.</returns>
    private IAssessmentJobService GetJobService(IAssessmentRequest assessmentRequest) => assessmentProviderService.GetJobService(assessmentRequest.AssessmentContainerType);

    /// <summary>
    /// Gets a value indicating whether the asynchronous slim lock (<c>semaphoreSlim</c>) is currently in use.
    /// <para>
    /// Returns <c>true</c> if there are no available slots (<c>CurrentCount == 0</c>) and an operation is in progress;
    /// otherwise <c>false</c> when at least one slot is available.
    /// </para>
    /// </summary>
    public bool Loading => semaphoreSlim.CurrentCount == 0;

    public ShadeViewModel ShadeViewModel
    {
        get => shadeViewModel;
        private set => SetValue(ref shadeViewModel, value);
    }

    [RamphastosWatchOnClient]
    public string SearchQuery
    {
        get => searchQuery;
        set => SetValue(ref searchQuery, value);
    }

    public string WarningMessage
    {
        get => warningMessage;
        private set => SetValue(ref warningMessage, value);
    }

    public string SeWarning
    {
        get => seWarning;
        private set => SetValue(ref seWarning, value);
    }

    /// <summary>
    /// Gets a value indicating whether the current search results contain one or more entries.
    /// </summary>
    /// <value>
    /// <c>true</c> if <see cref="searchResults"/> is not null and its count is greater than zero; otherwise <c>false</c>.
    /// </value>
    public bool HasSearchResults => searchResults?.Count > 0;

    /// <summary>
    /// Indicates whether the current assessment has an associated request object.
    /// </summary>
    /// <value>
    /// <c>true</c> if <see cref="request"/> is not null; otherwise, <c>false</c>.
    /// </value>
    public bool HasAssessment => request != null;

    /// <summary>
    /// Gets a value indicating whether there are predicted component correction entries.
    /// </summary>
    /// <value>
    /// <c>true</c> if the <see cref="IReadOnlyCollection{IAssessmentRecipeComponent}"/> named
    /// <see cref="predictedIngredients"/> contains more than zero items; otherwise, <c>false</c>.
    /// </value>
    public bool HasCorrection => predictedIngredients.Count > 0;

    /// <summary>
    /// Gets a value indicating whether spectrum data is available.
    /// </summary>
    /// <value>
    /// <c>true</c> if the <see cref="MeasuredSpectrumOverWhite"/> list is not null and contains one or more items; otherwise, <c>false</c>.
    /// </value>
    public bool HasSpectrum => MeasuredSpectrumOverWhite?.Count > 0;

    /// <summary>
    /// Gets a value indicating whether the total amount of the predicted ingredients exceeds the maximum allowable capacity.
    /// </summary>
    /// <value>
    /// <c>true</c> if the sum of the predicted ingredient amounts is greater than <see cref="MaximumCanCapacity"/>; otherwise, <c>false</c>.
    /// </value>
    public bool CanCapacityExceeded => predictedIngredients.Sum(i => i.Amount) > MaximumCanCapacity;

    public double? CurrentTotalAddition
    {
        get => currentTotalAddition;
        private set => SetValue(ref currentTotalAddition, value);
    }

    /// <summary>
    /// Gets a value indicating whether the assessment requires an over-black measurement.
    /// </summary>
    /// <value>
    /// <c>true</c> if over-black measurement is needed (i.e., the assessment job properties do not have OnlyOverWhiteMeasurement set);
    /// otherwise, <c>false</c>.
    /// </value>
    public bool NeedsOverBlackMeasurement => !(tempAssessmentJob?.Properties.OnlyOverWhiteMeasurement ?? false);

    public bool NewMeasurementArrived { get; private set; }

    private IAssessmentFactsCondition FilterFactsCondition
    {
        get => filterFactsCondition;
        set
        {
            filterFactsCondition = value;
            OnPropertyChanged(nameof(SpectrumConditionDisplayString));
        }
    }

    public string SpectrumConditionDisplayString =>
        filterFactsCondition == null
            ? ""
            : productionAssessmentFactory.CreateFactsCondition(filterFactsCondition, Spectrometer.Abstractions.Constants.SpectrumFormat.Wildcard).FactsDisplayString();

    private List<double[]> MeasuredSpectrumOverWhite { [CanBeNull] get; [CanBeNull] set; }

    private List<double[]> MeasuredSpectrumOverBlack { [CanBeNull] get; [CanBeNull] set; }

    [NotNull]
    public ImprovedObservableCollection<ProductionAssessmentAttributeRow> AttributeRows
    {
        get => attributeRows;
        private set => SetValue(ref attributeRows, value);
    }

    [NotNull]
    public ImprovedObservableCollection<ProductionAssessmentColumnAttributeFactsCondition> AttributeConditions
    {
        get => attributeConditions;
        private set => SetValue(ref attributeConditions, value);
    }

    [CanBeNull]
    public string IlluminantObserverDisplayName
    {
        get => illuminantObserverDisplayName;
        private set => SetValue(ref illuminantObserverDisplayName, value);
    }

    [RamphastosWatchOnClient]
    public double? MaxAdditionAmount
    {
        get => maxAdditionAmount;
        set => SetValue(ref maxAdditionAmount, value);
    }

    [RamphastosWatchOnClient]
    public double? BatchAdditionDeltaE
    {
        get => batchAdditionDeltaE;
        set => SetValue(ref batchAdditionDeltaE, value);
    }

    public double? TargetAmount
    {
        get => targetAmount;
        private set => SetValue(ref targetAmount, value);
    }

    public BatchCorrectionTypeEnum BatchCorrectionStrategy
    {
        get => batchCorrectionStrategy;
        private set => SetValue(ref batchCorrectionStrategy, value);
    }

    public double? MaximumCanCapacity
    {
        get => maximumCanCapacity;
        private set => SetValue(ref maximumCanCapacity, value);
    }

    [RamphastosWatchOnClient]
    public AssessmentTypeEnum AssessmentKind { get => assessmentKind; set => SetValue(ref assessmentKind, value); }

    public FormulationTypeEnum FormulationKind { get => formulationKind; set => SetValue(ref formulationKind, value); }

    public ImprovedObservableCollection<ProductionAssessmentProperty> Properties
    {
        get => properties;
        private set => SetValue(ref properties, value);
    }

    public bool? SamplePassed
    {
        get => samplePassed;
        private set => SetValue(ref samplePassed, value);
    }

    public bool? CorrectionPassed
    {
        get => correctionPassed;
        private set => SetValue(ref correctionPassed, value);
    }

    /// <summary>
    /// Gets or privately sets the current opening link used for navigation within the production assessment view model.
    /// </summary>
    /// <value>
    /// A string representing the URL or route associated with an opening action; may be <c>null</c> if not specified.
    /// </value>
    public string OpeningLink
    {
        get => openingLink;
        private set => SetValue(ref openingLink, value);
    }

    public bool ShowSelectCommand => userState.Principal.HasColibriPermission(Permission.ProductionAssessmentSelectMeasurementsAllowed);

    public bool EditRecipeAllowed => userState.Principal.HasColibriPermission(Permission.RecipeW);

    public bool EditSampleAllowed => userState.Principal.HasColibriPermission(Permission.ProductionAssessmentEditSampleAllowed);

    public bool SendResultsAllowed => userState.Principal.HasColibriPermission(Permission.ProductionAssessmentSendResultsAllowed);

    [RamphastosCommand]
    public Task SearchCommand() => SearchAsync();

    [RamphastosCommand]
    public Task MeasureCommand() => MeasureAsync();

    [RamphastosCommand]
    public Task SelectCommand() => SelectMeasurementAsync();

    [RamphastosCommand]
    public Task CorrectCommand() => CorrectAsync();

    [RamphastosCommand]
    public Task OpenCommand() => OpenJobAsync();

    [RamphastosCommand]
    public Task EditRecipeCommand() => EditRecipeAsync();

    [RamphastosCommand]
    public Task SendCorrectionCommand() => SendCorrectionAsync();

    [RamphastosCommand]
    public void AcceptExistingCommand() => AcceptExisting();

    [RamphastosCommand]
    public Task RefreshCommand() => RefreshAsync();

    /// <summary>
    /// Asynchronously initializes the view model's internal state by loading property types required by the production assessment.
    /// </summary>
    /// <returns>A task that represents the asynchronous initialization operation.</returns>
    public async Task InitInternalAsync() => propertyTypes = await propertyTypeCache.GetAllAsync(RamphastosCancellationToken);

    public Task InitAsync()
    {
        // This runs in the background so the caller returns at once. The search is repeated after
        // one second, most likely because settings or property types are not ready on the first
        // pass. Exceptions in this task are not observed.
        Task.Run(new Func<Task>(async () =>
        {
            await InitInternalAsync();
            await SearchAsync();
            await Task.Delay(TimeSpan.FromSeconds(1));
            await SearchAsync();
        }));
        return Task.CompletedTask;
    }

    public async Task Search(string newSearchQuery, CancellationToken cancellationToken = default)
    {
        // The backing field is set directly, so no change notification is raised for this update.
        // The search then runs twice, one second apart.
        searchQuery = newSearchQuery;
        await SearchAsync();
        await Task.Delay(TimeSpan.FromSeconds(1), cancellationToken);
        await SearchAsync();
    }

    public GenericGridViewModel<IngredientUiModel<RecipeIngredient>> RecipeIngredientGridViewModel
    {
        get => recipeIngredientGridViewModel;
        private set => SetValue(ref recipeIngredientGridViewModel, value);
    }

    public GenericGridViewModel<ProductionAssessmentSearchResult> SearchResultsGridViewModel
    {
        get => searchResultsGridViewModel;
        private set => SetValue(ref searchResultsGridViewModel, value);
    }

    private async Task MeasureAsync()
    {
        var waitSuccess = false;
        try
        {
            // A timeout of -1 waits forever, so the lock is lost only through cancellation. The
            // waitSuccess flag makes sure the finally block never releases a slot that was not
            // taken.
            waitSuccess = await semaphoreSlim.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);
            OnPropertyChanged(nameof(Loading));
            var measurementError = await MeasureAsync(RamphastosCancellationToken).ConfigureAwait(false);
            if (!string.IsNullOrEmpty(measurementError))
            {
                ShowMessage(measurementError, LiteralsResx.ERROR, Domain.Constants.ToastModel.ToastrTypeEnum.Danger, Domain.Constants.ToastModel.ToastrMessageTypeEnum.ToastInfo);
            }
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, Domain.Constants.ColibriModule.ColibriModuleEnum.ProductionAssessment);
        }
        finally
        {
            if (waitSuccess)
            {
                semaphoreSlim.Release();
            }

            OnPropertyChanged(nameof(Loading));
        }
    }

    private async Task SelectMeasurementAsync()
    {
        var waitSuccess = false;
        try
        {
            waitSuccess = await semaphoreSlim.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);
            OnPropertyChanged(nameof(Loading));
            await libraryUiService.SelectSampleFromModalLibraryAsync(this, OpenElementEventHandlerAsync, null, cancellationToken:RamphastosCancellationToken);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, Domain.Constants.ColibriModule.ColibriModuleEnum.ProductionAssessment);
        }
        finally
        {
            if (waitSuccess)
            {
                semaphoreSlim.Release();
            }

            OnPropertyChanged(nameof(Loading));
        }
    }

    public async Task OpenElementEventHandlerAsync(object sender, ElementSelectedEventArgs e)
    {
        var selected = e.Elements.FirstOrDefault();
        if (selected == null)
        {
            logger.Debug("Nothing selected.");
            return;
        }

        var element = await dataBrowserBizService.LoadElementAsync(selected, RamphastosCancellationToken).ConfigureAwait(false);
        if (element is not Domain.Interfaces.Ui.LibraryPreviewElements.IPreviewElement previewElement)
        {
            logger.Debug("Selected not found.");
            return;
        }

        await libraryUiService.SelectSingleSampleAsync(this, previewElement, OnSingleSampleSelectedAsync, RamphastosCancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Handles the selection of a single sample from an external library by performing these steps:
    /// 1) Waits for the modal dialog animation to finish (used to avoid race conditions),
    /// 2) Retrieves the first selected element and loads it as a <see cref="Domain.DbEntities.SampleAggregate.Sample"/>,
    /// 3) Generates fact conditions from the current filter or falls back to a wildcard spectrum condition,
    /// 4) Converts the sample into an over‑white and over‑black model using the object <see cref="overWhiteAndBlackModelConverter"/>,
    /// 5) If no spectral data is found, aborts with debug logging,
    /// 6) Otherwise sets the measurement model and processes the job asynchronously.
    /// </summary>
    /// <param name="sender">The source of the selection event (unused).</param>
    /// <param name="e">Event arguments containing a collection of selected preview elements; only the first element is processed.</param>
    private async Task OnSingleSampleSelectedAsync(object sender, ElementSelectedEventArgs e)
    {
        // The animation wait starts before the element loads and is awaited only just before
        // processing, so the two overlap. Any early return leaves this task unawaited.
        var wt = SleepService.WaitForModalDialogAnimationAsync(RamphastosCancellationToken); //needed for modal dialog animation hiding to avoid race condition
        var selected = e.Elements?.FirstOrDefault();
        if (selected == null)
        {
            logger.Debug("No sample selected.");
            return;
        }
        var element = await dataBrowserBizService.LoadElementAsync(selected, RamphastosCancellationToken).ConfigureAwait(false);
        if (element is not Domain.DbEntities.SampleAggregate.Sample sample)
        {
            logger.WarnFormat("Could not load sample '{0}'.", selected.Oid);
            return;
        }

        // When the request has no filter, a wildcard spectrum condition is used, so any stored
        // measurement can be converted.
        var factsCondition = FilterFactsCondition == null
            ? null
            : productionAssessmentFactory.CreateFactsCondition(FilterFactsCondition, Spectrometer.Abstractions.Constants.SpectrumFormat.Wildcard);
        // A factory-built condition takes priority. The wildcard condition is created only when no
        // filter is set.
        var finalFactsCondition = factsCondition ?? spectrumConditionFactory.CreateFactsCondition(spectrumConditionFactory.CreateWildcardSpectrumCondition(Spectrometer.Abstractions.Constants.SpectrumFormat.Wildcard));
        var overWhiteAndBlackModel = overWhiteAndBlackModelConverter.ConvertToOverWhiteAndBlackModel(sample, finalFactsCondition);

        if (overWhiteAndBlackModel == null)
        {
            var conditionDisplayString = finalFactsCondition.FactsDisplayString();
            logger.DebugFormat("No spectral data for '{0}'.", conditionDisplayString);
            DisplayToastrInfoMessage(
                string.Format(LiteralsResx.NoMeasurementForCondition0, conditionDisplayString));
            return;
        }

        SetMeasurementModel(overWhiteAndBlackModel);
        NewMeasurementArrived = true;
        await wt.ConfigureAwait(false);
        await ProcessJobAsync().ConfigureAwait(false);
    }

    private async Task SearchAsync()
    {
        var settings = await assessmentSettingsService.GetSettingsAsync(RamphastosCancellationToken).ConfigureAwait(false);
        productionAssessmentSettings = settings;
        var useSearchMode = productionAssessmentSettings?.UseSearchMode ?? false;
        if (useSearchMode)
        {
            await SearchResultsAsync().ConfigureAwait(false);
        }
        else
        {
            await GetAsync(SearchQuery).ConfigureAwait(false);
        }
    }

    /// Performs a search for production assessment requests based on the current <see cref="SearchQuery"/>.
    /// The method handles lock acquisition, updates UI state, and clears the previously loaded assessment.
    /// Errors are logged via <see cref="ShowErrorAndLogDetails"/>, ensuring robust error handling while preserving thread safety.
    private async Task SearchResultsAsync()
    {
        var waitSuccess = false;
        try
        {
            waitSuccess = await semaphoreSlim.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);
            OnPropertyChanged(nameof(Loading));
            // The request and job are cleared before the search, so the detail area empties while
            // the list loads.
            request = null;
            Update(null);
            var results = await assessmentRequestService.SearchAssessmentRequestsAsync(SearchQuery, RamphastosCancellationToken).ConfigureAwait(false);
            searchResults = results;
            UpdateSearchGrid();
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, Domain.Constants.ColibriModule.ColibriModuleEnum.Search);
            shadePreviewDataSource.Initialize(null);
        }
        finally
        {
            if (waitSuccess)
            {
                semaphoreSlim.Release();
            }

            // These resets run even after a failure, so stale tolerance rows never outlive a new
            // search.
            AttributeRows.Clear();
            physicalEvaluations = new List<IAssessmentSampleEvaluation>();
            predictedEvaluations = new List<IAssessmentSampleEvaluation>();
            OnPropertyChanged(nameof(Loading));
            OnPropertyChanged(nameof(HasSpectrum));
            OnPropertyChanged(nameof(HasSearchResults));
        }
    }

    /// <summary>
    /// Asynchronously executes a search using the provided query string and updates the view model state accordingly.
    /// </summary>
    /// <param name="query">The search string supplied by the user.</param>
    /// <returns>A <see cref="Task"/> that completes when the asynchronous operation finishes.</returns>
    /// <remarks>This method coordinates retrieving an assessment request, processing it, and updating UI data sources.</remarks>
    private async Task GetAsync(string query)
    {
        // An empty query does nothing and also skips ProcessJobAsync, so the current assessment
        // stays on screen.
        if (string.IsNullOrEmpty(query))
        {
            logger.Debug("No search input defined.");
            return;
        }

        var waitSuccess = false;
        try
        {
            waitSuccess = await semaphoreSlim.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);
            OnPropertyChanged(nameof(Loading));
            MeasuredSpectrumOverWhite = new();
            MeasuredSpectrumOverBlack = new();
            gloss60 = null;
            factsConditions = null;
            // This goes through the property setter, so the spectrum condition label is refreshed
            // too.
            FilterFactsCondition = null;
            searchResults = [];
            Update(null);
            request = await assessmentRequestService.GetAssessmentRequestAsync(query, RamphastosCancellationToken).ConfigureAwait(false);
            FilterFactsCondition = request?.Evaluation.FilterCondition;
            WarningMessage = request == null
                ? LiteralsResx.NoSearchResults
                : "";
            SeWarning = "";
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, Domain.Constants.ColibriModule.ColibriModuleEnum.ProductionAssessment);
            shadePreviewDataSource.Initialize(null);
        }
        finally
        {
            if (waitSuccess)
            {
                semaphoreSlim.Release();
            }

            AttributeRows.Clear();
            physicalEvaluations = new List<IAssessmentSampleEvaluation>();
            predictedEvaluations = new List<IAssessmentSampleEvaluation>();
            OnPropertyChanged(nameof(Loading));
            OnPropertyChanged(nameof(HasSpectrum));
            OnPropertyChanged(nameof(HasAssessment));
            OnPropertyChanged(nameof(HasSearchResults));
        }

        // This runs after the lock is released because ProcessJobAsync takes the same semaphore.
        // Calling it inside the try block would deadlock.
        await ProcessJobAsync().ConfigureAwait(false);
    }

    private async Task CorrectAsync()
    {
        try
        {
            if (tempAssessmentJob is IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted)
            {
                // This turns the finished job back into a target-and-physical job, so that the
                // next ProcessJobAsync calculates a fresh prediction with the current correction
                // options. The existing physical evaluations are kept.
                tempAssessmentJob = new AssessmentJobWithTargetAndPhysical(
                    assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.Identifier,
                    assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.Properties,
                    assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.Target,
                    assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.Physical,
                    assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.PhysicalEvaluations,
                    assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.Status);

                await ProcessJobAsync().ConfigureAwait(false);
                return;
            }

            logger.Warn("Invalid state for correction.");
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, Domain.Constants.ColibriModule.ColibriModuleEnum.ProductionAssessment);
        }
    }

    /// <summary>
    /// Updates both grids with the latest assessment data.
    /// </summary>
    private void UpdateGrids()
    {
        UpdateRecipeGrid();
        UpdateSearchGrid();
    }

    /// <summary>
    /// Updates the recipe grid based on the latest assessment data.
    /// </summary>
    private void UpdateRecipeGrid()
    {
        WarningMessage = "";
        var ingredientModels = GetIngredientModels(physicalIngredients, predictedIngredients);
        var observableIngredientModels = new ImprovedObservableCollection<IngredientUiModel<RecipeIngredient>>(ingredientModels);
        var recipeIngredientGridOptions = recipeIngredientIngredientUiModelGridOptionsProvider.GetGridOptions(observableIngredientModels);

        try
        {
            // Single throws if a column name is missing from the provider. The catch then shows
            // the error, but the grid is still built with whatever was set before the failure.
            recipeIngredientGridOptions.columnDefs.Single(i => i.name == "AdditionAmountInUserUnits").visible =
                ingredientModels.FirstOrDefault()?.PhysicalSampleIngredient != null &&
                ingredientModels.FirstOrDefault()?.PredictedSampleIngredient != null;

            recipeIngredientGridOptions.columnDefs.Single(i => i.name == "AdditionAmountInUserUnits").cellFilter =
                UiGridConstants.NumberFilter(3);

            // The message check in CanCapacityExceeded compares the predicted total with the
            // capacity. A null capacity always yields false.
            recipeIngredientGridOptions.columnDefs.Single(i => i.name == "PhysicalAmountInUserUnits").visible =
                physicalIngredients.Any();

            recipeIngredientGridOptions.columnDefs.Single(i => i.name == "PhysicalAmountInUserUnits").displayName = LiteralsResx.SAMPLE;

            recipeIngredientGridOptions.columnDefs.Single(i => i.name == "PhysicalAmountInUserUnits").cellFilter =
                UiGridConstants.NumberFilter(3);

            recipeIngredientGridOptions.columnDefs.Single(i => i.name == "PredictedAmountInUserUnits").visible =
                predictedIngredients.Any();
            recipeIngredientGridOptions.columnDefs.Single(i => i.name == "PredictedAmountInUserUnits").displayName =
                LiteralsResx.CORRECTION_NEW_RECIPE;

            // This overrides the visibility set two statements above, so the predicted column is
            // always hidden.
            recipeIngredientGridOptions.columnDefs.Single(i => i.name == "PredictedAmountInUserUnits").visible = false;

            recipeIngredientGridOptions.columnDefs.Single(i => i.name == "ColorPreview").footerCellTemplate = null;

            recipeIngredientGridOptions.columnDefs.Single(i => i.name == "ColorPreview").visible = false;

            recipeIngredientGridOptions.columnDefs.Single(i => i.name == "Sequence").visible = false;

            recipeIngredientGridOptions.columnDefs.Single(i => i.name == "IngredientName").displayName = LiteralsResx.Component;
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, Domain.Constants.ColibriModule.ColibriModuleEnum.ProductionAssessment);
        }

        RecipeIngredientGridViewModel = new GenericGridViewModel<IngredientUiModel<RecipeIngredient>>(recipeIngredientGridOptions);
        // The total is the sum of the per-row addition amounts. For example, rows of 1.5 and 0.25
        // give 1.75.
        var sum = observableIngredientModels.Sum(i => i.AdditionAmountInUserUnits);
        CurrentTotalAddition = sum;
        OnPropertyChanged(nameof(CanCapacityExceeded));
        // This is appended after WarningMessage was cleared at the top, so the capacity warning is
        // the only text it can hold here.
        if (CanCapacityExceeded)
        {
            WarningMessage += LiteralsResx.MaxCapacity;
        }
    }

    /// <summary>
    /// Updates the search grid view model.
    /// </summary>
    /// <remarks>
    /// Affects the search results grid view model by reconstructing its data and grid options.
    /// Updates its column definitions and properties based on the assessment results.
    /// </remarks>
    private void UpdateSearchGrid()
    {
        var existingModels = CreateSearchResultModels();
        var propertyTypeModelMap = new Dictionary<string, CustomPropertyTypeReadOnlyModel>();

        // The column list is rebuilt from the fixed definitions each time, followed by one column
        // per property of the first result. All results are assumed to share its property keys.
        gridOptions.columnDefs.Clear();
        gridOptions.columnDefs.AddRange(productionAssessmentSearchResultGridOptionsProvider.GetColumnDefinitions());
        var exampleModel = existingModels.FirstOrDefault();
        if (exampleModel != null)
        {
            GridColumnDefinitions? gridColumnDefinitions = userSettings.SearchResultGridColumnDefinitions;
            foreach (var productionAssessmentProperty in exampleModel.Properties)
            {
                // Column names follow the pattern Properties.<key>.Value, which is the same key
                // used to store per-column user settings.
                var columnName = $"{nameof(ProductionAssessmentSearchResult.Properties)}.{productionAssessmentProperty.Key}.{nameof(ProductionAssessmentSearchResultProperty.Value)}";
                var propertyType = propertyTypes?.FirstOrDefault(i => i.PropertyTypeId == productionAssessmentProperty.Key);
                var uiGridDataType = GetDataType(propertyType);
                propertyTypeModelMap[productionAssessmentProperty.Key] = propertyType;
                GridColumnDefinitionModel? columnDefinitionSettings = null;
                gridColumnDefinitions?.ColumnSettingsByPropertyName.TryGetValue(columnName, out columnDefinitionSettings);
                gridOptions.columnDefs.Add
                (new()
                {
                    name = columnName,
                    displayName = productionAssessmentProperty.Value.PropertyTypeDisplayName,
                    enableFiltering = true,
                    width = columnDefinitionSettings?.Width, visible = !columnDefinitionSettings?.Hidden ?? true, DataType = uiGridDataType, Position = columnDefinitionSettings?.Position ?? -1
                });
            }
        }

        gridOptions.data.Clear();
        var models = MapSearchModels(existingModels, propertyTypeModelMap);
        gridOptions.data.AddRange(models);

        SearchResultsGridViewModel.SetOptions(gridOptions);

        OnPropertyChanged(nameof(HasSearchResults));
        OnPropertyChanged(nameof(SearchResultsGridViewModel));

        SearchResultsGridViewModel.TriggerOptionsChanged();
    }

    private IReadOnlyCollection<ProductionAssessmentSearchResult> MapSearchModels(
        IReadOnlyCollection<ProductionAssessmentSearchResult> models,
        Dictionary<string, CustomPropertyTypeReadOnlyModel> typeMap)
    {
        return models.Select(i => MapSearchModel(i, typeMap)).ToArray();
    }

    private ProductionAssessmentSearchResult MapSearchModel(ProductionAssessmentSearchResult model, Dictionary<string, CustomPropertyTypeReadOnlyModel> typeMap)
    {
        return new ProductionAssessmentSearchResult(model.Id, MapSearchModelProperties(model.Properties, typeMap));
    }

    private Dictionary<string, ProductionAssessmentSearchResultProperty> MapSearchModelProperties(Dictionary<string, ProductionAssessmentSearchResultProperty> modelProperties,
        Dictionary<string, CustomPropertyTypeReadOnlyModel> typeMap)
    {
        var result = new Dictionary<string, ProductionAssessmentSearchResultProperty>();
        foreach (var (key, value) in modelProperties)
        {
            var property = value;
            // Only values of date-type properties are reparsed from their string form. Any
            // non-string value is parsed as an empty string.
            if (typeMap.TryGetValue(key, out var foundPropertyType) && foundPropertyType != null && foundPropertyType.IsDateTimeKind())
            {
                var valueAsString = (property.Value as string) ?? "";
                property = new ProductionAssessmentSearchResultProperty(property.PropertyTypeId, property.PropertyTypeDisplayName, foundPropertyType.TryParse(valueAsString));
            }

            result[key] = property;
        }

        return result;
    }

    [NotNull]
    private UiGridDataType GetDataType(CustomPropertyTypeReadOnlyModel? foundPropertyType)
    {
        if (foundPropertyType == null)
        {
            return UiGridDataType.Object;
        }

        switch (foundPropertyType.DataType)
        {
            case CustomPropertyDataTypeEnum.Real:
            case CustomPropertyDataTypeEnum.Integer:
            case CustomPropertyDataTypeEnum.Number:
            case CustomPropertyDataTypeEnum.Rank:
            case CustomPropertyDataTypeEnum.Unknown:
                return UiGridDataType.Number;
            case CustomPropertyDataTypeEnum.Contact:
            case CustomPropertyDataTypeEnum.ExternalMap:
            case CustomPropertyDataTypeEnum.ExternalReference:
            case CustomPropertyDataTypeEnum.String:
            case CustomPropertyDataTypeEnum.TranslatableText:
                return UiGridDataType.String;
            case CustomPropertyDataTypeEnum.Date:
            case CustomPropertyDataTypeEnum.DateTime:
            case CustomPropertyDataTypeEnum.MonthAndYear:
                return UiGridDataType.Date;
            case CustomPropertyDataTypeEnum.Bool:
                return UiGridDataType.Boolean;
        }

        // Any data type that has no case above throws. The caller, UpdateSearchGrid, has no catch
        // block of its own.
        throw new ArgumentOutOfRangeException(nameof(foundPropertyType.DataType), foundPropertyType.DataType, "Unknown property data type");
    }

    /// <summary>
    /// Creates a collection of <see cref="ProductionAssessmentSearchResult"/> instances based on the current search results.
    /// </summary>
    /// <returns>A read-only collection of search result models.</returns>
    private IReadOnlyCollection<ProductionAssessmentSearchResult> CreateSearchResultModels()
    {
        var models = new List<ProductionAssessmentSearchResult>();
        foreach (var searchResult in searchResults ?? [])
        {
            models.Add(new(searchResult.Id,
                searchResult.Properties.ToDictionary(i => i.PropertyTypeId,
                    j => new ProductionAssessmentSearchResultProperty(propertyTypeId: j.PropertyTypeId,
                        propertyTypeDisplayName: j.PropertyTypeDisplayName,
                        value: j.Value))));
        }

        return models;
    }

    /// <summary>
    /// Builds one ingredient row per recipe sequence, pairing each predicted component with the physical component of the same SKU.
    /// </summary>
    private List<IngredientUiModel<RecipeIngredient>> GetIngredientModels(IReadOnlyCollection<IAssessmentRecipeComponent> physical, IReadOnlyCollection<IAssessmentRecipeComponent> predicted)
    {
        var ingredientModels = new List<IngredientUiModel<RecipeIngredient>>();
        // Rows are numbered from 1 up to the larger list's count. Predicted components are matched
        // by Sequence, and physical components by the SKU of that predicted row. A physical-only
        // ingredient therefore never gets its own row. A missing match becomes an empty
        // placeholder with amount 0.
        var maxCount = Math.Max(physical.Count, predicted.Count);
        for (var sequence = 1; sequence <= maxCount; sequence++)
        {
            var predictedSampleSolidRecipe = predicted?.FirstOrDefault(sr => sr.Sequence == sequence);
            // When no predicted component has this sequence, the SKU being compared is null, so
            // only a physical component with a null SKU would match.
            var physicalSampleSolidRecipe = physical?.FirstOrDefault(sr => sr.Sku == predictedSampleSolidRecipe?.Sku);

            var physicalSampleIngredient = physicalSampleSolidRecipe == null
                ? new RecipeIngredient(sequence, Guid.Empty, "", "", 0d, "")
                : new RecipeIngredient(sequence,
                    Guid.Empty,
                    physicalSampleSolidRecipe.Name,
                    physicalSampleSolidRecipe.Sku,
                    physicalSampleSolidRecipe.Amount,
                    physicalSampleSolidRecipe.ColorPreview.SelratiaColorPreview);

            var predictedIngredient = predictedSampleSolidRecipe == null
                ? new RecipeIngredient(sequence, Guid.Empty, "", "", 0d, "")
                : new RecipeIngredient(sequence,
                    Guid.Empty,
                    predictedSampleSolidRecipe.Name,
                    predictedSampleSolidRecipe.Sku,
                    predictedSampleSolidRecipe.Amount,
                    predictedSampleSolidRecipe.ColorPreview.SelratiaColorPreview);

            var additionIngredient = new IngredientUiModel<RecipeIngredient>(
                physicalSampleIngredient,
                predictedIngredient,
                amountType: AmountType.Formulation,
                numDigits: 4,
                batchCorrectionMode: BatchCorrectionModeTypeSafe.Default());

            ingredientModels.Add(additionIngredient);
        }

        return ingredientModels;
    }

    /// <summary>
    /// Processes the assessment job asynchronously. 
    /// </summary>
    /// <remarks>
    /// Affects the assessment search result grid view model by displaying the search correction.
    /// </remarks>
    private async Task ProcessJobAsync()
    {
        SeWarning = "";
        if (request == null)
        {
            logger.Debug("Cannot process job - no request available.");
            return;
        }

        var waitSuccess = false;
        try
        {
            // The steps below run in a fixed order: create the job, then the target, then the
            // physical sample, then the prediction, then save. Each step only acts when
            // tempAssessmentJob has the type that step expects, so a single pass can move the job
            // forward through several stages.
            waitSuccess = await semaphoreSlim.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);
            OnPropertyChanged(nameof(Loading));
            await CreateIfRequiredAsync().ConfigureAwait(false);
            await CreateTargetIfRequiredAsync().ConfigureAwait(false);
            var abort = await CreatePhysicalIfRequiredAsync().ConfigureAwait(false);
            // Returning here still runs the finally block, so the semaphore is released and
            // Loading is refreshed.
            if (abort)
            {
                return;
            }

            await CreatePredictionIfRequiredAsync().ConfigureAwait(false);
            await SaveIfRequiredAsync().ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, Domain.Constants.ColibriModule.ColibriModuleEnum.ProductionAssessment);
        }
        finally
        {
            if (waitSuccess)
            {
                semaphoreSlim.Release();
            }

            OnPropertyChanged(nameof(Loading));
        }

    }

    /// Determines if saving is required based on the current assessment job and triggers an update if necessary.
    private async Task SaveIfRequiredAsync()
    {
        if (tempAssessmentJob is IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted)
        {
            // Here tempAssessmentJob is assigned to itself. The real effect is the refresh through
            // Update and the rebuilt opening link.
            tempAssessmentJob = assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted;
            Update(tempAssessmentJob);
            // The link is cleared first, so the client sees a change even when the rebuilt link
            // equals the old one.
            OpeningLink = "";
            OpeningLink = await GetOpeningLinkAsync();
        }
    }

    /// <summary>
    /// Creates a prediction based on the assessment job if required.
    /// </summary>
    /// <remarks>
    /// Affects the assessment search result grid view model by updating the object to predict.
    /// </remarks>
    private async Task CreatePredictionIfRequiredAsync()
    {
        if (tempAssessmentJob is IAssessmentJobWithTargetAndPhysical assessmentJobWithTargetAndPhysical)
        {
            var correctionOptions = CreateCorrectionOptions(assessmentJobWithTargetAndPhysical);

            // The result replaces tempAssessmentJob, and Update copies its correction options back
            // into the bound properties.
            var resultJob = await GetJobService(assessmentJobWithTargetAndPhysical).CalculatePredictionAsync(assessmentJobWithTargetAndPhysical, correctionOptions, RamphastosCancellationToken).ConfigureAwait(false);
            tempAssessmentJob = resultJob;
            Update(tempAssessmentJob);

            var seWarning = (tempAssessmentJob as IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted)?.Predicted.CorrectionInfo.SeWarning ?? "";
            if (!string.IsNullOrEmpty(seWarning))
            {
                // SeWarning arrives as a serialized key/value string. If parsing gives null, the
                // warning shown is empty.
                SeWarning = KeyValuePairs.FromSerialString(seWarning)?.ToString() ?? "";
            }
        }
    }

    /// <summary>
    /// Creates a physical sample if required.
    /// </summary>
    /// <returns>
    /// A task that returns true if spectral data is missing and processing has to stop; otherwise false.
    /// </returns>
    /// <remarks>
    /// Affects the assessment search result grid view model by updating the physical sample used for predicting.
    /// </remarks>
    private async Task<bool> CreatePhysicalIfRequiredAsync()
    {
        if (NewMeasurementArrived)
        {
            // A new measurement is used only when an over-white spectrum exists and the measured
            // facts condition is set. Otherwise the caller stops before prediction and saving.
            if (MeasuredSpectrumOverWhite == null || MeasuredSpectrumOverWhite.Count == 0 || factsConditions == null)
            {
                logger.Debug("No spectral data available - stop.");
                // no measurement.
                return true;
            }
            var filterFactsCondition = AssessmentFactsConditionMapper.FromDomain(factsConditions, geometryMapper, filterMapper);
            var service = GetJobService(tempAssessmentJob);

            // The over-black spectrum is required only when the job does not request over-white
            // only. A null over-black list then throws, and ProcessJobAsync reports the exception.
            AssessmentSpectralDataOverWhite spectralData = NeedsOverBlackMeasurement
                ? new AssessmentSpectralDataOverWhiteAndOverBlack(
                    MeasuredSpectrumOverWhite,
                    filterFactsCondition,
                    gloss60: gloss60 ?? double.NaN,
                    MeasuredSpectrumOverBlack
                    ?? throw new Exception("Over-black spectral data missing."),
                    filterFactsCondition,
                    contrast: double.NaN)
                : new AssessmentSpectralDataOverWhite(
                    MeasuredSpectrumOverWhite,
                    filterFactsCondition,
                    gloss60: gloss60 ?? double.NaN);

            var propertyValues = await service.GetSampleCustomPropertiesAsync(request, RamphastosCancellationToken);
            var physical = service.CreatePhysical(
                new AssessmentPhysicalProperties(tempAssessmentJob.Properties.SampleThicknessInMm, propertyValues),
                new AssessmentMeasurement(spectralData),
                new AssessmentRecipeComponents(request?.PhysicalSample.OptionalSampleRecipe ?? []),
                tempAssessmentJob.Properties.IlluminantObserver,
                RamphastosCancellationToken);
            var temp = tempAssessmentJob as IAssessmentJobWithTarget;
            // A job that has only a target gets the physical sample added. A complete job gets its
            // physical sample replaced. Any other job state passes through unchanged.
            var resultJob = temp != null
                ? await service.AddPhysicalAsync(
                    temp,
                    physical,
                    RamphastosCancellationToken).ConfigureAwait(false)
                : tempAssessmentJob is IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted finalJob
                    ? await service.EditPhysicalAsync(finalJob, physical, RamphastosCancellationToken).ConfigureAwait(false)
                    : tempAssessmentJob;
            tempAssessmentJob = resultJob;
            Update(tempAssessmentJob);
            // The flag is cleared only after the physical sample has been attached. An early abort
            // keeps it set, so the next ProcessJobAsync tries again.
            NewMeasurementArrived = false;
        }

        return false;
    }

    /// <summary>
    /// Creates a target using the obtained request information if required.
    /// </summary>
    /// <remarks>
    /// Affects the assessment search result grid view model by setting the target for prediction.
    /// </remarks>
    private async Task CreateTargetIfRequiredAsync()
    {
        var assessmentJobStarter = tempAssessmentJob as IAssessmentJobStarter;
        if (assessmentJobStarter != null)
        {
            // The target is added only when the job is still a starter and the request has target
            // spectra. Without spectra the job stays a starter, and every later step leaves it
            // alone.
            if (request?.Target.Spectra != null)
            {
                var service = GetJobService(assessmentJobStarter);
                
                var measurement = targetAssessmentMeasurementService.CreateTargetAssessmentMeasurement(request);

                var propertyValues = await service.GetTargetCustomPropertiesAsync(request, RamphastosCancellationToken);

                var target = service.CreateTarget(
                    new AssessmentTargetProperties(request.PhysicalSample.SampleThicknessInMm, request.Target.Contrast, request.Target.Id, propertyValues),
                    measurement,
                    request.Evaluation.DefaultIlluminantObserver,
                    RamphastosCancellationToken);
                tempAssessmentJob = await service.AddTargetAsync(assessmentJobStarter, target, RamphastosCancellationToken).ConfigureAwait(false);
    
                Update(tempAssessmentJob);
            }
        }
    }

    /// <summary>
    /// Creates an assessment job if required.
    /// </summary>
    /// <remarks>
    /// Affects the assessment search result grid view model by setting the initial assessment to modify.
    /// </remarks>
    private async Task CreateIfRequiredAsync()
    {
        // A job is created only once per request. GetAsync and SearchResultsAsync clear the old
        // job through Update(null) before a new request is loaded.
        if (tempAssessmentJob == null && request != null)
        {
            tempAssessmentJob = await GetJobService(request).CreateAsync(request, RamphastosCancellationToken);
            Update(tempAssessmentJob);
        }
    }

    /// <summary>
    /// Creates the correction options for the assessment.
    /// </summary>
    /// <returns>
    /// The correction options.
    /// </returns>
    private AssessmentCorrectionOptions CreateCorrectionOptions(IAssessmentJobBase j)
        => new(BatchCorrectionStrategy,
            (FormulationTypeEnum)(int)(j?.Properties.CorrectionOptions.FormulationType ?? default),
            TargetAmount,
            MaxAdditionAmount,
            BatchAdditionDeltaE,
            MaximumCanCapacity,
            contrastLowerLimit ?? new ContrastLowerLimit(null),
            contrastUpperLimit ?? new ContrastUpperLimit(null));

    /// <summary>
    /// Opens a job asynchronously based on the current assessment type.
    /// </summary>
    /// <returns>
    /// A task that represents the asynchronous operation.
    /// </returns>
    private async Task OpenJobAsync()
    {
        var waitSuccess = false;
        try
        {
            waitSuccess = await semaphoreSlim.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);
            await SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken).ConfigureAwait(false);
            OnPropertyChanged(nameof(Loading));
            if (tempAssessmentJob is IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted)
            {
                await OpenInNewWindow(tempAssessmentJob.Identifier, tempAssessmentJob, RamphastosCancellationToken);
            }
            else
            {
                throw new Exception("Cannot open assessment job.");
            }
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, Domain.Constants.ColibriModule.ColibriModuleEnum.ProductionAssessment);
        }
        finally
        {
            if (waitSuccess)
            {
                semaphoreSlim.Release();
            }

            OnPropertyChanged(nameof(Loading));
        }
    }

    /// <summary>
    /// Edits a recipe asynchronously based on the current assessment type.
    /// </summary>
    /// <returns>
    /// A task that represents the asynchronous operation.
    /// </returns>
    private async Task EditRecipeAsync()
    {
        var waitSuccess = false;
        try
        {
            waitSuccess = await semaphoreSlim.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);
            await SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken).ConfigureAwait(false);
            OnPropertyChanged(nameof(Loading));
            if (tempAssessmentJob is IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted)
            {
                await EditRecipeInClassicWindowAsync(tempAssessmentJob.Identifier, tempAssessmentJob, RamphastosCancellationToken);
            }
            else
            {
                throw new Exception("Cannot open assessment job.");
            }
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, Domain.Constants.ColibriModule.ColibriModuleEnum.ProductionAssessment);
        }
        finally
        {
            if (waitSuccess)
            {
                semaphoreSlim.Release();
            }

            OnPropertyChanged(nameof(Loading));
        }
    }


    /// <summary>
    /// Initiates the process to send a correction request by validating state, displaying feedback messages,
    /// and conditionally performing actions or showing warnings/modal dialogs.
    /// </summary>
    private async Task SendCorrectionAsync()
    {
        try
        {
            // This returns early while any other operation holds the semaphore, so a second send
            // cannot start during a prediction or a measurement.
            if (Loading)
            {
                logger.Debug("Loading in progress");
                return;
            }

            if (CanCapacityExceeded)
            {
                ShowWarningMessage(LiteralsResx.CAN_MAX_CAPACITY);
                return;
            }

            ShowInfoMessage(LiteralsResx.IN_PROGRESS);
            if (tempAssessmentJob is not IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted)
            {
                throw new Exception("Cannot approve job");
            }

            var predictedSampleFailed = assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.PredictedEvaluations.Any(i => i.PassedInfo.IsPassed == false);
            var physicalSampleFailed = assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.PhysicalEvaluations.Any(i => i.PassedInfo.IsPassed == false);
            var assessmentRejected = assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.Properties.CorrectionOptions.BatchCorrectionTypeEnum ==
                                     BatchCorrectionTypeEnum.BatchAbsoluteWithBinderAndRejectIfIncomease;
            var isQualityEvaluation = assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.Identifier.AssessmentType == AssessmentTypeEnum.Evaluation;

            // Three cases send the correction without asking. The physical sample fails while the
            // predicted sample passes. The batch strategy is the reject-if-increase type. The
            // assessment is a quality evaluation. Every other case asks for confirmation first.
            if ((physicalSampleFailed && !predictedSampleFailed) || // potential for correction, but is physical not within the given tolerances
                assessmentRejected || // rejected because e.g. more binder was added
                isQualityEvaluation // quality evaluations do not accept corrections
            )
            {
                await ReallySendCorrectionAsync(assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted).ConfigureAwait(false);
            }
            else
            {
                var dialogSettings = CustomDialogUiService.YesNo(
                    LiteralsResx.QUESTION,
                    LiteralsResx.DoYouReallyWantToSendCorrection,
                    result =>
                    {
                        if (result.MyResponse != YesNoDialogSettings.Yes)
                        {
                            return;
                        }

                        // The dialog callback is synchronous, so the send is run on a thread-pool
                        // task and blocked on. The send itself takes the semaphore, and this
                        // method's own Loading check has already passed by the time the dialog is
                        // answered.
                        Task.Run(() => ReallySendCorrectionAsync(assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted)).Wait();
                    }, false, Domain.Constants.ColibriModule.FromEnumOrDefault(Domain.Constants.ColibriModule.ColibriModuleEnum.ProductionAssessment));

                PushCustomModalDialog(dialogSettings);
            }
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, Domain.Constants.ColibriModule.ColibriModuleEnum.ProductionAssessment);
        }
    }

    /// <summary>
    /// Sends a correction for the given assessment job asynchronously.
    /// </summary>
    /// <param name="assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted">
    /// The assessment job that includes target, physical, substrate and predicted data required
    /// to compute the correction.
    /// </param>
    /// <remarks>
    /// This method attempts to acquire a semaphore before processing, handles exceptions internally,
    /// and displays appropriate messages based on the outcome.
    /// </remarks>
    public async Task ReallySendCorrectionAsync(IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted)
    {
        var waitSuccess = false;
        try
        {
            waitSuccess = await semaphoreSlim.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);
            OnPropertyChanged(nameof(Loading));
            await GetJobService(assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted).ApproveWithCorrectionAsync(assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted, RamphastosCancellationToken);
            await ResetAsync().ConfigureAwait(false);
            ShowSuccessMessage(LiteralsResx.COMPLETED);
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, Domain.Constants.ColibriModule.ColibriModuleEnum.ProductionAssessment);
        }
        finally
        {
            if (waitSuccess)
            {
                semaphoreSlim.Release();
            }

            OnPropertyChanged(nameof(Loading));
        }
    }

    /// <summary>
    /// Accepts an existing assessment result based on the current state.
    /// Handles invalid states, warns if loading is in progress, displays modal dialogs, and performs sequential actions
    /// such as approving without correction or resetting when no failures are present.
    /// </summary>
    private void AcceptExisting()
    {
        try
        {
            if (tempAssessmentJob is not IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted)
            {
                throw new Exception("Cannot accept existing job.");
            }

            // The job type is checked before Loading, so an unfinished job always reports an
            // error, even while loading.
            if (Loading)
            {
                logger.Debug("Loading in progress");
                return;
            }

            ShowInfoMessage(LiteralsResx.IN_PROGRESS);
            // If no predicted evaluation has IsPassed == false, the job is approved straight away
            // with no question. An evaluation whose IsPassed is null does not count as failed
            // here.
            if (!assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted.PredictedEvaluations.Any(i => i.PassedInfo.IsPassed == false))
            {
                // This blocks the command thread until the approval and reset finish.
                // ReallyAcceptExistingAsync takes the semaphore itself, so no lock may be held at
                // this point or it would wait forever.
                Task.Run(() => ReallyAcceptExistingAsync(assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted)).Wait();
                return;
            }

            var dialogSettings = CustomDialogUiService.YesNo(
                LiteralsResx.QUESTION,
                LiteralsResx.DoYouReallyWantToAcceptExisting,
                result =>
                {
                    if (result.MyResponse != YesNoDialogSettings.Yes)
                    {
                        return;
                    }

                    Task.Run(() => ReallyAcceptExistingAsync(assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted)).Wait();
                }, false, Domain.Constants.ColibriModule.FromEnumOrDefault(Domain.Constants.ColibriModule.ColibriModuleEnum.ProductionAssessment));

            PushCustomModalDialog(dialogSettings);
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, Domain.Constants.ColibriModule.ColibriModuleEnum.ProductionAssessment);
        }
    }

    /// <summary>
    /// Asynchronously approves the provided assessment job without applying corrections.
    /// </summary>
    /// <param name="assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted">
    /// The assessment job that contains target, physical, substrate, and predicted data.
    /// </param>
    /// <returns>
    /// A task representing the asynchronous operation. The task completes once the job has been
    /// approved and any subsequent actions have finished, or if an error occurred during processing.
    /// </returns>
    public async Task ReallyAcceptExistingAsync(IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted)
    {
        var waitSuccess = false;
        try
        {
            waitSuccess = await semaphoreSlim.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);
            OnPropertyChanged(nameof(Loading));
            await GetJobService(assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted).ApproveWithoutCorrectionAsync(assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted, RamphastosCancellationToken).ConfigureAwait(false);
            await ResetAsync().ConfigureAwait(false);
            ShowSuccessMessage(LiteralsResx.Success);
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, Domain.Constants.ColibriModule.ColibriModuleEnum.ProductionAssessment);
        }
        finally
        {
            if (waitSuccess)
            {
                semaphoreSlim.Release();
            }

            OnPropertyChanged(nameof(Loading));
        }
    }

    private Task ResetAsync()
    {
        SearchQuery = "";
        request = null;
        MeasuredSpectrumOverWhite = null;
        factsConditions = null;
        OpeningLink = "";
        searchResults = [];
        Update(null);
        OnPropertyChanged(nameof(HasSpectrum));
        OnPropertyChanged(nameof(Loading));
        if (productionAssessmentSettings?.UseSearchMode ?? false)
        {
            Task.Run(async () =>
            {
                await Task.Delay(TimeSpan.FromMilliseconds(200));
                await SearchAsync();
            });
        }

        return Task.CompletedTask;
    }

    private async Task RefreshAsync()
    {
        var waitSuccess = false;
        try
        {
            waitSuccess = await semaphoreSlim.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);
            OnPropertyChanged(nameof(Loading));
            if (tempAssessmentJob is IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted)
            {
                var result = await GetJobService(assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted).RefreshAsync(assessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted, RamphastosCancellationToken).ConfigureAwait(false);
                Update(result);
            }

            ShowSuccessMessage(LiteralsResx.Success);
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, Domain.Constants.ColibriModule.ColibriModuleEnum.ProductionAssessment);
        }
        finally
        {
            if (waitSuccess)
            {
                semaphoreSlim.Release();
            }

            OnPropertyChanged(nameof(Loading));
        }
    }

    /// <summary>
    /// Updates the view model's assessment state and properties based on the given assessment job.
    /// </summary>
    /// <param name="assessmentJob">
    /// The assessment job that holds target, physical, predicted, and substrate data along with correction options and property information.
    /// </param>
    /// <remarks>
    /// This method updates various computed values and state properties in the view model based on the data in the assessment job.
    /// </remarks>
    private void Update(IAssessmentJobBase assessmentJob)
    {
        // The job is stored before anything else, so the derived values below and the grids all
        // describe the same job. A null job resets everything to empty defaults.
        tempAssessmentJob = assessmentJob;
        var attributeConditionsMap = GetAttributeConditions(assessmentJob);
        MaxAdditionAmount = assessmentJob?.Properties.CorrectionOptions.MaxAdditionAmount;
        BatchAdditionDeltaE = assessmentJob?.Properties.CorrectionOptions.MaxAdditionDeltaE;
        TargetAmount = assessmentJob?.Properties.CorrectionOptions.TargetAmount;
        // Only the 10-degree observer gets a label. Every other observer shows as an empty string.
        IlluminantObserverDisplayName = assessmentJob?.Properties.IlluminantObserver == IlluminantObserverEnum.D65Ten
            ? "D65/10°"
            : "";
        AssessmentKind = assessmentJob?.Identifier.AssessmentType ?? default;
        // With no job, the strategy falls back to BatchAbsoluteWithBinder and not to the enum
        // default.
        BatchCorrectionStrategy = assessmentJob?.Properties.CorrectionOptions.BatchCorrectionTypeEnum ?? BatchCorrectionTypeEnum.BatchAbsoluteWithBinder;
        MaximumCanCapacity = assessmentJob?.Properties.CorrectionOptions.MaximumCapacity;
        contrastLowerLimit = assessmentJob?.Properties.CorrectionOptions.ContrastLowerLimit;
        contrastUpperLimit = assessmentJob?.Properties.CorrectionOptions.ContrastUpperLimit;
        Properties = new(assessmentJob?.Properties.CustomProperties.Select(i => new ProductionAssessmentProperty(i.PropertyTypeId, i.PropertyTypeDisplayName, i.Value)) ?? []);
        physicalIngredients = (assessmentJob as IAssessmentHasPhysical)?.Physical.RecipeComponents.Components ?? [];
        predictedIngredients = (assessmentJob as IAssessmentHasPredicted)?.Predicted.RecipeComponents.Components ?? [];

        shadePreviewDataSource.Initialize(new RecipeResultMeasurementPreviews(
            (assessmentJob as IAssessmentHasTarget)?.Target.ColorPreview.SelratiaColorPreview ?? "",
            (assessmentJob as IAssessmentHasPhysical)?.Physical.ColorPreview.SelratiaColorPreview ?? "",
            (assessmentJob as IAssessmentHasPredicted)?.Predicted.ColorPreview.SelratiaColorPreview ?? "",
            (assessmentJob as IAssessmentHasSubstrate)?.Substrate.ColorPreview.SelratiaColorPreview ?? ""));

        physicalEvaluations = (assessmentJob as IAssessmentHasPhysical)?.PhysicalEvaluations ?? new List<IAssessmentSampleEvaluation>();
        predictedEvaluations = (assessmentJob as IAssessmentHasPredicted)?.PredictedEvaluations ?? new List<IAssessmentSampleEvaluation>();
        // This is null when the job has no physical sample. An evaluation whose IsPassed is null
        // counts as failed. An empty list counts as passed.
        SamplePassed = (assessmentJob as IAssessmentHasPhysical)?.PhysicalEvaluations.All(i => i.PassedInfo.IsPassed ?? false);
        CorrectionPassed = (assessmentJob as IAssessmentHasPredicted)?.PredictedEvaluations.All(i => i.PassedInfo.IsPassed ?? false);

        var attributeConditions = attributeConditionsMap.Values.OrderBy(i => i.Index);
        AttributeConditions.Clear();
        AttributeConditions.AddRange(attributeConditions);

        var attributeRows = GetAttributes(assessmentJob, attributeConditionsMap);
        AttributeRows.Clear();
        AttributeRows.AddRange(attributeRows);
        // The evaluation fields must be set before GetAttributes and UpdateGrids run, because both
        // read them.
        UpdateGrids();
        OnPropertyChanged(nameof(HasAssessment));
        OnPropertyChanged(nameof(HasCorrection));
        OnPropertyChanged(nameof(NeedsOverBlackMeasurement));
    }

    private Dictionary<int, ProductionAssessmentColumnAttributeFactsCondition> GetAttributeConditions(IAssessmentJobBase? assessmentJob)
    {
        var columns = new Dictionary<int, ProductionAssessmentColumnAttributeFactsCondition>();
        var index = 0;
        // One column is made per distinct SpectrumEvaluation, in ascending enum order. Index
        // values run 0, 1, 2 in that same order. For example, tolerances with evaluations 2, 0, 2
        // give two columns: 0 at index 0 and 2 at index 1.
        foreach (var tolerance in (assessmentJob?.Properties.Tolerances ?? new List<IAssessmentTolerance>()).OrderBy(i => i.SpectrumEvaluation))
        {
            var spectrumEvaluation = (int)tolerance.SpectrumEvaluation;
            if (!columns.ContainsKey(spectrumEvaluation))
            {
                var displayName = GetDisplayName(tolerance);
                columns.Add(spectrumEvaluation, new ProductionAssessmentColumnAttributeFactsCondition(index, displayName, tolerance.SpectrumEvaluation));
                index++;
            }
        }

        return columns;
    }

    /// Determines the display name for a given assessment's spectral evaluation type.
    private static string GetDisplayName(IAssessmentTolerance assessmentTolerance)
    {
        return assessmentTolerance.SpectrumEvaluation == SpectrumEvaluationTypeEnum.SpecificValue ? "" : assessmentTolerance.SpectrumEvaluation.ToSpecularType().DisplayName ?? "";
    }

    /// <summary>
    /// Builds a list of attribute rows from the specified assessment job. Each row is constructed based on the provided
    /// conditions map, ensuring that attribute values are aggregated and formatted consistently.
    /// </summary>
    /// <param name="assessmentJob">The assessment job containing the attributes to be processed.</param>
    /// <param name="conditionsMap">
    /// A dictionary keyed by an integer that identifies columns; each entry contains condition information used to evaluate attributes.
    /// </param>
    /// <returns>A list of ProductionAssessmentAttributeRow objects representing the processed attributes of the job.</returns>
    /// <remarks>
    /// This method iterates through each attribute defined in the job's properties and computes a separate row, even if multiple
    /// conditions map to the same column (last condition wins). It also uses the condition index to determine where
    /// each attribute value is placed.
    /// </remarks>
    private List<ProductionAssessmentAttributeRow> GetAttributes(IAssessmentJobBase? assessmentJob, Dictionary<int, ProductionAssessmentColumnAttributeFactsCondition> conditionsMap)
    {
        var map = new Dictionary<string, Dictionary<int, ProductionAssessmentAttributeValue>>();
        var index = 0;
        var limitTemplates = assessmentJob?.Properties.LimitTemplates ?? Array.Empty<IAssessmentLimitTemplate>();
        foreach (var tolerance in assessmentJob?.Properties.Tolerances ?? new List<IAssessmentTolerance>())
        {
            //for each tolerance, we add exactly one row - even if multiple conditions map to the same column (last condition wins)
            foreach (var condition in conditionsMap.Values)
            {
                var attributeOid = tolerance.ToleranceAttributeOid;
                // Rows are keyed by attribute and both observers, so the same attribute under
                // different observers gets separate rows.
                var rowKey = $"{attributeOid}_{tolerance.IlluminantObserver1}_{tolerance.IlluminantObserver2}";
                var attributeType = AttributeType.GetAttributeType(attributeOid) ?? AttributeType.DeltaE;
                var actualPhysical = physicalEvaluations?.FirstOrDefault(i => FitsAssessmentEvaluation(i, condition, tolerance));
                var actualPredicted = predictedEvaluations?.FirstOrDefault(i => FitsAssessmentEvaluation(i, condition, tolerance));

                var primaryIndex = condition.Index;

                var colorPhysical = assessmentEvaluationService.GetHtmlColor(limitTemplates, actualPhysical);
                var colorPredicted = assessmentEvaluationService.GetHtmlColor(limitTemplates, actualPredicted);

                if (!map.ContainsKey(rowKey))
                {
                    map.Add(rowKey, new());
                }

                //row is used for ProductionAssessmentAttributeRow, index for ordering
                var rowDisplayName = CreateRowDisplayName(attributeType, tolerance);
                var row = new ProductionAssessmentAttributeValue(
                    index++,
                    attributeOid,
                    primaryIndex,
                    condition.DisplayName,
                    rowDisplayName,
                    actualPhysical?.AssessmentValue.ValueAsObject,
                    colorPhysical,
                    actualPredicted?.AssessmentValue.ValueAsObject,
                    colorPredicted,
                    actualPhysical?.AssessmentTolerance?.Limits ?? []);
                
                // The first value for a column is kept unless a later one has a physical or
                // predicted value. A later value with data replaces it, and a later empty value
                // never does.
                if (!map[rowKey].ContainsKey(primaryIndex))
                {
                    // no data in condition
                    map[rowKey].Add(primaryIndex, row);
                }
                else if (row.ValuePhysical != null || row.ValuePredicted != null)
                {
                    // force value
                    map[rowKey][primaryIndex] = row;
                }
            }
        }

        // The row order follows the dictionary's enumeration order, and the position in that order
        // becomes the row index.
        return map.Select((i, j) => CreateProductionAssessmentAttributeRow(i, j)).ToList();
    }

    private static string CreateRowDisplayName(AttributeType attributeType, IAssessmentTolerance tolerance)
    {
        var rowDisplayName = attributeType.DisplayName;
        var illuminantObserver1 = tolerance.IlluminantObserver1.MapIlluminantObserverEnum();
        var illuminantObserver2 = tolerance.IlluminantObserver2.MapIlluminantObserverEnum();

        // When both observers are the same, the name is shown only once, for example "(D65/10°)".
        var observerDisplayName = illuminantObserver1 == illuminantObserver2 ? "(" + illuminantObserver1.DisplayName + ")" : $"({illuminantObserver1.DisplayName}, {illuminantObserver2.DisplayName})";
        var result = rowDisplayName + " " + observerDisplayName;
        return result;
    }

    private static ProductionAssessmentAttributeRow CreateProductionAssessmentAttributeRow(KeyValuePair<string, Dictionary<int, ProductionAssessmentAttributeValue>> i, int j)
    {
        var row = i.Value;
        // Each row is added to the map together with at least one value, so First never throws
        // here.
        var firstValue = row.Values.First();
        return new(i.Key, firstValue.AttributeOid, firstValue.Label, j, row.Values.ToList());
    }

    /// <summary>
    /// Checks whether the supplied assessment sample evaluation fits the expected criteria defined by the condition and tolerance.
    /// </summary>
    /// <param name="assessmentSampleEvaluation">The sample evaluation to verify.</param>
    /// <param name="condition">An instance containing the expected spectrum evaluation.</param>
    /// <param name="tolerance">An instance containing tolerance details including the attribute identifier, spectrum evaluation, and two illuminant observers.</param>
    /// <returns>
    /// <c>true</c> if the sample evaluation matches both the tolerance attribute identifier and the condition’s spectrum evaluation, and its assessment tolerance observers correspond with the provided observers; otherwise, <c>false</c>.
    /// </returns>
    /// <remarks>
    /// This overload delegates the comparison to a detailed evaluation method that checks attribute and evaluation criteria.
    /// </remarks>
    private bool FitsAssessmentEvaluation(IAssessmentSampleEvaluation assessmentSampleEvaluation, ProductionAssessmentColumnAttributeFactsCondition condition, IAssessmentTolerance tolerance)
    {
        return FitsAssessmentEvaluation(assessmentSampleEvaluation,
            tolerance.ToleranceAttributeOid,
            tolerance.IlluminantObserver1,
            tolerance.IlluminantObserver2,
            condition.SpectrumEvaluation);
    }

    /// <summary>
    /// Determines if the given assessment sample evaluation fits the specified criteria.
    /// </summary>
    /// <param name="actual">
    /// The assessment sample evaluation to evaluate.
    /// </param>
    /// <param name="attributeOid">
    /// The expected attribute identifier that must match the evaluation's tolerance attribute identifier.
    /// </param>
    /// <param name="illuminantObserver1">
    /// The first illuminant observer that should match the evaluation's first illuminant observer.
    /// </param>
    /// <param name="illuminantObserver2">
    /// The second illuminant observer that should match the evaluation's second illuminant observer.
    /// </param>
    /// <param name="spectrumEvaluation">
    /// The expected spectrum evaluation type that must match the evaluation's spectrum evaluation type.
    /// </param>
    /// <returns>
    /// True if the assessment sample evaluation's tolerance attribute identifier, spectrum evaluation, and both illuminant observers
    /// match the provided values; otherwise, false.
    /// </returns>
    private static bool FitsAssessmentEvaluation(IAssessmentSampleEvaluation actual, Guid attributeOid, IlluminantObserverEnum illuminantObserver1, IlluminantObserverEnum illuminantObserver2,
        SpectrumEvaluationTypeEnum spectrumEvaluation)
    {
        return actual.AssessmentTolerance.ToleranceAttributeOid == attributeOid
               && actual.AssessmentTolerance.SpectrumEvaluation == spectrumEvaluation
               && actual.AssessmentTolerance.IlluminantObserver1 == illuminantObserver1
               && actual.AssessmentTolerance.IlluminantObserver2 == illuminantObserver2;
    }

    /// <summary>
    /// Handles incoming measurement data by processing and averaging sample measurements.
    /// </summary>
    /// <param name="sampleList">
    /// A collection of sample measurements received from the measuring device.
    /// </param>
    /// <param name="spectroPipelineSourceEnum">
    /// An enumeration representing the source of the spectral pipeline data.
    /// </param>
    /// <returns>
    /// A <see cref="MeasurementReceivedHandler"/> object indicating whether all required measurements have been acquired.
    /// </returns>
    public override MeasurementReceivedHandler MeasurementReceived(ImprovedObservableCollection<Domain.DbEntities.SampleAggregate.AbstractSample> sampleList, Domain.Constants.SpectroPipelineSourceEnum spectroPipelineSourceEnum)
    {
        return TryToAverage(sampleList);
    }

    /// <summary>
    /// Gets a value indicating whether an average measurement modal is visible in the UI stack.
    /// </summary>
    /// <returns>
    /// <c>true</c> if a modal dialog view-model implementing <see cref="IModalAverageTargetOrSubstrateMeasurementsDialogViewModel"/> is active; otherwise, <c>false</c>.
    /// </returns>
    /// <remarks>
    /// It examines the top modal of the root's modal stack.
    /// </remarks>
    private bool AverageMeasurementModalVisible =>
        (Root as IModalStackProvider)?.ModalStackViewModel?.GetTopModal()?.ModalDialogViewModel is IModalAverageTargetOrSubstrateMeasurementsDialogViewModel;

    private void StopMeasurementsAveragingModal()
    {
        targetOrSubstrateAveragingViewModel?.Reset();
    }

    /// <summary>
    /// Attempts to average spectral measurements from a sample list and updates the transitional assessment job.
    /// </summary>
    /// <param name="sampleList">
    /// A collection of spectral measurements to process.
    /// </param>
    /// <returns>
    /// A <see cref="MeasurementReceivedHandler"/> indicating whether additional measurements are required to complete averaging.
    /// </returns>
    private MeasurementReceivedHandler TryToAverage(ImprovedObservableCollection<Domain.DbEntities.SampleAggregate.AbstractSample> sampleList)
    {
        // Without the edit permission, a sample that already has a spectrum cannot be measured
        // again.
        if (!EditSampleAllowed && HasSpectrum)
        {
            logger.Info("Cannot override existing measurement.");
            ShowWarningMessage(LiteralsResx.INVALID);
            return new MeasurementReceivedHandler();
        }

        if (!HasAssessment)
        {
            logger.Info("No assessment.");
            ShowWarningMessage(LiteralsResx.INVALID);
            return new MeasurementReceivedHandler();
        }

        if (tempAssessmentJob == null)
        {
            logger.Info("Assessment invalid, no assessment available.");
            ShowWarningMessage(LiteralsResx.INVALID);
            return new MeasurementReceivedHandler();
        }

        var spectrumContext = sampleList.FirstOrDefault()?.Measurements
            ?.FirstOrDefault()?.SpectraOverWhite
            ?.FirstOrDefault()?.SpectrumCondition;

        if (spectrumContext == null)
        {
            logger.DebugFormat("No spectrum condition in measurement - reject.");
            return new MeasurementReceivedHandler();
        }

        var filter = FilterFactsCondition == null
            ? null
            : productionAssessmentFactory.CreateFactsCondition(FilterFactsCondition, Spectrometer.Abstractions.Constants.SpectrumFormat.Wildcard);
        // A measurement whose condition does not fit the request filter throws. Nothing in this
        // method catches it, so the exception reaches the caller of MeasurementReceived.
        if (filter != null && !spectrumContext.FitsFilter(filter))
        {
            throw new FilterMismatchException(filter, spectrumConditionFactory.CreateFactsCondition(spectrumContext));
        }

        // A new averaging view model and dialog are created only for the first reading. Later
        // readings go into the dialog that is already open.
        var isTargetOrSubstrateAveragingModalVisible = AverageMeasurementModalVisible;
        if (!isTargetOrSubstrateAveragingModalVisible)
        {
            CreateAndInitializeTargetOrSubstrateAveragingViewModel();
        }

        var measurementReceivedHandler = targetOrSubstrateAveragingViewModel?.MeasurementReceived(sampleList, Domain.Constants.SpectroPipelineSourceEnum.FirstBest);
        if (!isTargetOrSubstrateAveragingModalVisible)
        {
            PushModalDialog(
                LiteralsResx.MEASURE,
                targetOrSubstrateAveragingViewModel!,
                LiteralsResx.OK,
                LiteralsResx.CANCEL,
                async () =>
                {
                    try
                    {
                        // Only an explicit false blocks confirmation. If the view model is null,
                        // the dialog proceeds.
                        if (targetOrSubstrateAveragingViewModel?.IsAveragedMeasurementValid() == false)
                        {
                            ShowWarningMessage(LiteralsResx.NotEnoughMeasurements);
                            return false;
                        }

                        SetAveragedMeasurement();
                        StopMeasurementsAveragingModal();
                        // The flag must be set before ProcessJobAsync, because
                        // CreatePhysicalIfRequiredAsync only attaches the measurement when the
                        // flag is set.
                        NewMeasurementArrived = true;
                        await ProcessJobAsync().ConfigureAwait(false);
                        return true;
                    }
                    catch(Exception ex)
                    {
                        ShowErrorAndLogDetails(logger, ex, Domain.Constants.ColibriModule.ColibriModuleEnum.ProductionAssessment);
                        return false;
                    }
                },
                () =>
                {
                    StopMeasurementsAveragingModal();
                    return Task.FromResult(true);
                },
                ModalDialogSize.Large);
        }

        return measurementReceivedHandler ?? new MeasurementReceivedHandler();
    }

    private void CreateAndInitializeTargetOrSubstrateAveragingViewModel()
    {
        // The previous averaging view model is disposed before it is replaced, so a new dialog
        // never shares state with an old one.
        targetOrSubstrateAveragingViewModel?.Dispose();
        targetOrSubstrateAveragingViewModel = targetOrSubstrateAveragingViewModelProvider.CreateAndInitialize(NeedsOverBlackMeasurement, productionAssessmentSettings?.MinimumNumberOfAverages, null);
    }

    private void SetAveragedMeasurement()
    {
        try
        {
            if (targetOrSubstrateAveragingViewModel?.AveragedMeasurement is not { } overWhiteAndBlackModel)
            {
                ShowWarningMessage(LiteralsResx.NotEnoughMeasurements);
                return;
            }

            ShowInfoMessage(LiteralsResx.AverageMeasurementSuccessfullyAssignedToTarget);
            SetMeasurementModel(overWhiteAndBlackModel);
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, Domain.Constants.ColibriModule.ColibriModuleEnum.ProductionAssessment);
        }
    }

    /// <summary>
    /// Sets the measurement model based on an averaged over-white and over-black measurement.
    /// </summary>
    /// <param name="averagedMeasurement">
    /// A measurement model containing over-white and over-black spectral data; if null, sets spectral data to null.
    /// </param>
    /// <remarks>
    /// This method extracts spectral data from the provided measurement, sets the gloss value for over-white measurements, and updates fact conditions.
    /// It also triggers an update notification for HasSpectrum.
    /// </remarks>
    private void SetMeasurementModel(IOverWhiteAndBlackModel averagedMeasurement)
    {
        // A null model clears all four fields, which makes HasSpectrum false.
        MeasuredSpectrumOverWhite = averagedMeasurement?.OverWhiteModel?.GetAllSpectra();
        MeasuredSpectrumOverBlack = averagedMeasurement?.OverBlackModel?.GetAllSpectra();
        gloss60 = averagedMeasurement?.OverWhiteModel?.Gloss;
        factsConditions = averagedMeasurement?.OverWhiteModel?.FactsCondition;
        OnPropertyChanged(nameof(HasSpectrum));
    }

    /// Displays a success message as a toast notification.
    /// Constructs and shows a toast message with a predetermined title, type, and message style.
    /// The method produces a success notification, utilizing the provided message and specific configuration values.
    /// This is typically used to indicate to the user that an operation was completed successfully.
    private void ShowSuccessMessage(string message) =>
        CreateToastr(message, LiteralsResx.INFORMATION, Domain.Constants.ToastModel.ToastrTypeEnum.BottomRightCorner, Domain.Constants.ToastModel.ToastrMessageTypeEnum.ToastSuccess);

    /// Displays an informational message to the user using a toaster notification.
    /// Configures the notification with a predefined title, type, and message style,
    /// utilizing the application's notification system to create and show the message.
    private void ShowInfoMessage(string message) =>
        CreateToastr(message, LiteralsResx.INFORMATION, Domain.Constants.ToastModel.ToastrTypeEnum.BottomRightCorner, Domain.Constants.ToastModel.ToastrMessageTypeEnum.ToastInfo);

    /// Displays a warning message as a non-blocking toaster notification.
    /// Constructs and shows a toast message with a predetermined title, type, and message style.
    /// This method is used to alert users in a non-intrusive manner regarding warnings or critical notices.
    private void ShowWarningMessage(string message) =>
        CreateToastr(message, LiteralsResx.WARNING, Domain.Constants.ToastModel.ToastrTypeEnum.BottomRightCorner, Domain.Constants.ToastModel.ToastrMessageTypeEnum.ToastWarning);

    private async Task OpenInNewWindow(IAssessmentIdentifier identifier, IAssessmentJobBase job, CancellationToken cancellationToken)
    {
        var element = await GetJobService(job).GetEntityAsync(identifier, cancellationToken);
        await OpenInNewWindow(element, identifier, cancellationToken);
    }

    private async Task OpenInNewWindow(object element, IAssessmentIdentifier identifier, CancellationToken cancellationToken)
    {
        if (element == null)
        {
            logger.WarnFormat("Cannot find any entity for identifier {0}.", identifier);
            return;
        }

        var mainViewModel = Root as IModalStackProviderAndMainViewModel;
        if (mainViewModel == null)
        {
            logger.WarnFormat("Cannot find main view-model from root with ramphastos path '{0}'.", Root.RamphastosPath);
            return;
        }

        FolderType? pinnedFolder = null;
        await openingService.OpenElementAsync(mainViewModel, (Domain.Interfaces.Ui.LibraryPreviewElements.IPreviewElement)element, pinnedFolder, cancellationToken);
    }

    private async Task EditRecipeInClassicWindowAsync(IAssessmentIdentifier identifier, IAssessmentJobBase job, CancellationToken cancellationToken)
    {
        await editRecipeService.Edit(identifier, job.Properties.TargetId, this, cancellationToken);
    }

    /// <summary>
    /// Disposes resources held by the view model and unsubscribes from events.
    /// </summary>
    /// <remarks>
    /// Removes event handlers, disposes local resources and saves the user's grid settings.
    /// </remarks>
    public void Dispose()
    {
        try
        {
            semaphoreSlim.Dispose();
            shadePreviewDataSource.Dispose();
            dataContext.Dispose();
            // The shade widget is disposed before the grid handlers are removed. Any exception
            // here also stops the settings save, because both are in the same try block.
            shadeViewModel.Dispose();
            targetOrSubstrateAveragingViewModel?.Dispose();
            SearchResultsGridViewModel.ColumnVisibilityChanged -= SearchResultsGridViewModel_ColumnVisibilityChanged;
            SearchResultsGridViewModel.ColumnWidthChanged -= SearchResultsGridViewModel_ColumnWidthChanged;
            SearchResultsGridViewModel.ColumnPositionChanged -= SearchResultsGridViewModel_ColumnPositionChanged;
            SearchResultsGridViewModel.ColumnSortColumnSelectionChanged -= SearchResultsGridViewModel_ColumnSortColumnSelectionChanged;
            SearchResultsGridViewModel.DoubleClick -= SearchResultsGridViewModel_DoubleClick;
            // This blocks disposal until the column settings have been saved. Any exception from
            // it is logged and not rethrown.
            Task.Run(() => productionAssessmentUserSettingsSaveLoadService.SaveSettingsForCurrentUserAsync(userSettings, CancellationToken.None)).Wait();
        }
        catch (Exception ex)
        {
            logger.Error(ex);
        }
    }

    private void SearchResultsGridViewModel_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs eventArgs) =>
        BaseGridViewModel.OnColumnWidthChangedHandler(sender, eventArgs, GetOrCreateColumnSettings(eventArgs.ColumnDefinitonName));

    private void SearchResultsGridViewModel_ColumnVisibilityChanged(object sender, ColumnVisibilityChangedEventArgs eventArgs) =>
        BaseGridViewModel.OnVisibilityChangedHandler(sender, eventArgs, GetOrCreateColumnSettings(eventArgs.ColumnDefinitonName));

    private void SearchResultsGridViewModel_ColumnPositionChanged(object sender, ColumnPositionChangedEventArgs eventArgs)
    {
        BaseGridViewModel.OnColumnPositionChangedHandler(sender, eventArgs, userSettings.SearchResultGridColumnDefinitions, () => SearchResultsGridViewModel.TriggerColumnsDefinitionChanged(),
            columnName => GetOrCreateColumnSettings(columnName));
    }

    private void SearchResultsGridViewModel_ColumnSortColumnSelectionChanged(object sender, ColumnSortSelectionChangedEventArgs columnSortSelectionChangedEventArgs) =>
        BaseGridViewModel.OnSortColumnSelectionChangedHandler(sender, columnSortSelectionChangedEventArgs, columnName => GetOrCreateColumnSettings(columnName),
            userSettings.SearchResultGridColumnDefinitions);

    private GridColumnDefinitionModel GetOrCreateColumnSettings(string columnDefinitionName)
    {
        var gridColumnDefinitions = userSettings.SearchResultGridColumnDefinitions;
        return BaseGridViewModel.GetOrCreateColumnSettings(columnDefinitionName, gridColumnDefinitions);
    }

    private async Task SearchResultsGridViewModel_DoubleClick(object sender, DoubleClickEventArgs eventArgs)
    {
        try
        {
            var item = SearchResultsGridViewModel.Options.data.FirstOrDefault(i => i.Oid == eventArgs.ElementOid);
            if (item == null)
            {
                return;
            }

            // This loads the request of the clicked row by its Id. GetAsync takes the semaphore
            // itself.
            await GetAsync(item.Id);
        }
        catch (Exception ex)
        {
            ShowErrorAndLogDetails(logger, ex, Domain.Constants.ColibriModule.ColibriModuleEnum.ProductionAssessment);
        }
    }

    private void DisplayToastrInfoMessage(string message)
    {
        DisplayToastrMessage(message, Domain.Constants.ToastModel.ToastrMessageTypeEnum.ToastInfo);
    }

    private void DisplayToastrMessage(string message, Domain.Constants.ToastModel.ToastrMessageTypeEnum messageType, Exception? exception = null)
    {
        CreateToastr(message, LiteralsResx.ProductionAssessment, Domain.Constants.ToastModel.ToastrTypeEnum.BottomRightCorner, messageType, exception);
    }

    private async Task<string> GetOpeningLinkAsync()
    {
        if (tempAssessmentJob == null)
        {
            return "";
        }

        // A link is returned only for a ColorQuality entity. Any other entity type returns an
        // empty string.
        var entity = await GetJobService(tempAssessmentJob).GetEntityAsync(tempAssessmentJob.Identifier, RamphastosCancellationToken) as Domain.DbEntities.ColorQualityAggregate.ColorQuality;
        if (entity != null)
        {
            return routeCreatorUiService.ColorQualityRoute(entity);
        }

        return "";
    }
}
