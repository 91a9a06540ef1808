/*
 * Drives the editing of one ingredient recipe in four modes: target, physical, prediction without
 * batch addition and prediction with batch addition. Each mode has its own grid, three of which
 * share one row collection, and a further grid lists the ingredients not yet in the recipe. An
 * Initialize*Async entry point sets the mode, then InitializeAsync stores the recipes and colorant
 * set, resolves combinatorics conflicts and fills the grids. Amount, viscosity, unit and thickness
 * changes write into the edited recipe, call a formulation service and rebuild the view through
 * ReInitAsync. A one-slot SemaphoreSlim serializes this work and is exposed as Loading, which
 * nested steps check so they skip work instead of blocking. A background loop started in the
 * constructor polls every half second and, when idle, sets the target amount to the sum of the
 * shown grid's physical amounts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DomainMethods.JobAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Static;
using Selratia.Domain.Tuples;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Synchronization;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Common;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Startup.Common.Abstractions;
using Selratia.Ui.Grid;
using Selratia.Ui.Grid.GridOptionsProviders;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Widgets.ThicknessDefinitionSelection.ViewModels;
using Newtonsoft.Json.Linq;
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.Widgets.EditRecipe.ViewModels;

/// <summary>
/// ViewModel for editing a ColorQuality recipe. Both - job and wizard.
/// </summary>
public class EditRecipeViewModel : ColibriViewModel
{
    private readonly ILibraryUiService libraryUiService;
    private readonly IColibriLoggerSingleton logger;
    private readonly IWhiteLabelService whiteLabelService;
    private readonly IFormulationService formulationService;
    private readonly IJobRecipeIngredientFactory jobRecipeIngredientFactory;
    private readonly IJobMeasurementRecipeFactory jobMeasurementRecipeFactory;
    private readonly IJobFormulationService jobFormulationService;
    private readonly IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache;
    private readonly IDataBrowserBizService dataBrowserBizService;
    /// <summary>
    /// These five combinatorics factories are passed as a set to the combinatorics parameter
    /// conversions in InitializeAsync; sumLimitsFactory is also used when a loaded result is
    /// converted in OnResultSelectedAsync.
    /// </summary>
    private readonly ICombiParamIngredientGroupFactory combiParamIngredientGroupFactory;
    private readonly ICombiParamIngredientFactory combiParamIngredientFactory;
    private readonly ICombiParamAttachedIngredientFactory combiParamAttachedIngredientFactory;
    private readonly ISumLimitsFactory sumLimitsFactory;
    private readonly IIngredientCombiListDataFactory ingredientCombiListDataFactory;

    /// <summary>
    /// A single slot makes semaphoreSlim a non-reentrant async lock. A method that holds it and
    /// then reaches another method waiting on it with an infinite timeout would never resume, so
    /// the nested update paths check Loading first and return.
    /// </summary>
    private const int SemaphoreCount = 1;

    /// <summary>
    /// Recipe roles: recipeTarget is the target formulation and recipePhysical the recipe that
    /// physical and both prediction edits write to. recipePredicted is the prediction built next to
    /// it, and recipeLastPhysical is an earlier physical recipe shown for comparison. A null field
    /// means the current mode was given no such recipe.
    /// </summary>
    private JobMeasurementRecipe? recipeLastPhysical;
    private JobMeasurementRecipe? recipePhysical;
    private JobMeasurementRecipe? recipePredicted;
    private JobMeasurementRecipe? recipeTarget;
    /// <summary>
    /// Set by InitializeAsync, or by OnResultSelectedAsync when a result arrives before any
    /// colorant set is known. The total amount, solvent and ink film thickness updates return early
    /// while it is null, and AmountType falls back to Formulation.
    /// </summary>
    private ColorantSet? colorantSetForRecipe;
    /// <summary>
    /// Replaced by the settings object passed to each Initialize call. The column width and
    /// visibility handlers write the user's choices into its EditRecipeSettingsModel, and
    /// InitGridSettings reads them back.
    /// </summary>
    private ColorQualityWizardRecipeSettings settings;

    private GenericGridViewModel<IngredientUiModel<JobRecipeIngredient>> recipeIngredientTargetGridViewModel;
    private GenericGridViewModel<IngredientUiModel<JobRecipeIngredient>> recipeIngredientNoBatchGridViewModel;
    private GenericGridViewModel<IngredientUiModel<JobRecipeIngredient>> recipeIngredientWithBatchGridViewModel;
    private GenericGridViewModel<IngredientUiModel<JobRecipeIngredient>> recipeIngredientPhysicalGridViewModel;
    private GenericGridViewModel<AdditionalIngredientUiModel<JobRecipeIngredient>> additionalIngredientGridViewModel;
    private ThicknessDefinitionSelectionViewModel thicknessDefinitionSelectionViewModel;

    /// <summary>
    /// Selects which grid is shown, which recipe edits are written to and which ingredient of a row
    /// GetEdited returns. Assign it through the State property so the Show and Hide flags are
    /// announced to the client.
    /// </summary>
    private EditRecipeViewModelState state;
    /// <summary>
    /// When true, the add and remove commands log at debug level and return without touching any
    /// grid.
    /// </summary>
    private bool additionalIngredientButtonsDisabled;
    private string warning;
    /// <summary>
    /// Taken from the first recipe that is edited and kept across later rebuilds, because
    /// InitializeAsync assigns it only while it is still null.
    /// </summary>
    private INK_DISPLAY_TYPE? inkDisplayTypeEnum;
    /// <summary>
    /// Written by the viscosity command and by InitializeAsync from the edited recipe's formulation
    /// parameters. The public setter never writes it directly.
    /// </summary>
    private double? viscosityInUserUnits;
    private VISCOSITY_UNIT? viscosityUnitEnum;
    /// <summary>
    /// Total amount shown to the user. InitializeAsync sets it to the sum of the edited recipe's
    /// gravimetric contents, and the polling loop later sets it to the sum of the shown grid's
    /// physical amounts.
    /// </summary>
    private double? targetAmount;

    /// <summary>
    /// Command instances are created on demand by the Create*Command helpers, which receive these
    /// fields by reference.
    /// </summary>
    private RamphastosNullableValueCommand<double>? updateTotalAmountCommand;
    private RamphastosNullableValueCommand<double>? updateViscosityCommand;
    private RamphastosParameterCommand<VISCOSITY_UNIT>? updateViscosityUnitCommand;
    private RamphastosVoidCommand? clearIngredientsCommand;
    private RamphastosVoidCommand? loadCommand;
    private RamphastosVoidCommand? resetCommand;
    private RamphastosParameterCommand<Guid>? addIngredientCommand;
    private RamphastosParameterCommand<Guid>? removeIngredientCommand;

    /// <summary>
    /// Taken by loading, adding, removing, total amount scaling, solvent and thickness updates and
    /// by the polling loop. Loading reports true while its one slot is taken.
    /// </summary>
    private readonly SemaphoreSlim semaphoreSlim = new(SemaphoreCount, SemaphoreCount);
    /// <summary>
    /// Every ingredient the user can pick from. InitializeAsync builds it as a new list and may add
    /// a solvent to it, and the additional-ingredient grid shows the entries whose OID is not among
    /// the edited rows.
    /// </summary>
    private List<JobRecipeIngredient> allIngredients = new();

    /// <summary>
    /// Constructor
    /// </summary>
    public EditRecipeViewModel(
        IColibriLoggerSingleton logger,
        ILibraryUiService libraryUiService,
        IWhiteLabelService whiteLabelService,
        IFormulationService formulationService,
        IJobRecipeIngredientFactory jobRecipeIngredientFactory,
        IJobMeasurementRecipeFactory jobMeasurementRecipeFactory,
        ThicknessDefinitionSelectionViewModel t,
        IJobFormulationService jobFormulationService,
        IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache,
        IDataBrowserBizService dataBrowserBizService,
        JobRecipeIngredientUiModelGridOptionsProvider jobRecipeIngredientUiModelGridOptionsProvider,
        JobRecipeAdditionalIngredientUiModelGridOptionsProvider jobRecipeAdditionalIngredientUiModelGridOptionsProvider,
        ICombiParamIngredientGroupFactory combiParamIngredientGroupFactory,
        ICombiParamIngredientFactory combiParamIngredientFactory,
        ICombiParamAttachedIngredientFactory combiParamAttachedIngredientFactory,
        ISumLimitsFactory sumLimitsFactory,
        IIngredientCombiListDataFactory ingredientCombiListDataFactory
    )
    {
        // The services are stored first, then each grid's columns are configured from the provider
        // options. Every First lookup by column name below requires the provider's options to
        // contain that column, since First throws InvalidOperationException when nothing matches.
        this.logger = logger;
        this.libraryUiService = libraryUiService;
        this.whiteLabelService = whiteLabelService;
        this.formulationService = formulationService;
        this.jobRecipeIngredientFactory = jobRecipeIngredientFactory;
        this.jobMeasurementRecipeFactory = jobMeasurementRecipeFactory;
        this.jobFormulationService = jobFormulationService;
        this.colorantSetWithoutCalibrationSamplesCache = colorantSetWithoutCalibrationSamplesCache;
        this.dataBrowserBizService = dataBrowserBizService;
        this.combiParamIngredientGroupFactory = combiParamIngredientGroupFactory;
        this.combiParamIngredientFactory = combiParamIngredientFactory;
        this.combiParamAttachedIngredientFactory = combiParamAttachedIngredientFactory;
        this.sumLimitsFactory = sumLimitsFactory;
        this.ingredientCombiListDataFactory = ingredientCombiListDataFactory;

        WatchPropertyChanges = false; // private fields cause the RamphastosClient to crash
        // Starting in Undefined means no grid is shown, IsValidState is false and the polling loop
        // idles until one of the Initialize*Async methods runs.
        State = EditRecipeViewModelState.Undefined;

        // Placeholder until an Initialize call supplies the real settings, so the column handlers
        // have a model to write into before that.
        settings = new ColorQualityWizardRecipeSettings();

        Warning = "";

        // The thickness selector is subscribed here and unsubscribed in Dispose; its change event
        // leads to ThicknessDefinitionChangedAsync, which rescales the edited recipe.
        ThicknessDefinitionSelectionViewModel = t;
        ThicknessDefinitionSelectionViewModel.ThicknessDefinitionChanged += ThicknessDefinitionChangedAsync;

        // Target grid: the physical amount column is made editable and given the plain amount
        // caption. The two last-physical columns are removed, while the predicted and addition
        // columns stay in the definitions but are hidden.
        RecipeIngredientTargetGridViewModel =
            new GenericGridViewModel<IngredientUiModel<JobRecipeIngredient>>(jobRecipeIngredientUiModelGridOptionsProvider.GetGridOptions());
        var colDefAmountTarget = RecipeIngredientTargetGridViewModel.Options.columnDefs!.First(i => i.name == "PhysicalAmountInUserUnits");
        colDefAmountTarget.enableCellEditOnFocus = true;
        colDefAmountTarget.enableCellEdit = true;
        colDefAmountTarget.editableCellTemplate = @"ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/editableNumberCell.html";
        colDefAmountTarget.displayName = LiteralsResx.AMOUNT;

        // Removing a column definition, unlike hiding it, also keeps the stored-visibility loops
        // in InitializeAsync and InitGridSettings from showing it again, because those loops only
        // reach columns still present.
        var lastPhysicalColDef = RecipeIngredientTargetGridViewModel
            .Options
            .columnDefs!
            .First(i => i.name == "LastPhysicalAmountInUserUnits");
        RecipeIngredientTargetGridViewModel
            .Options
            .columnDefs!
            .Remove(lastPhysicalColDef);

        var lastPhysicalAdditionColDef = RecipeIngredientTargetGridViewModel
            .Options
            .columnDefs!
            .First(i => i.name == "LastPhysicalAdditionAmountInUserUnits");
        RecipeIngredientTargetGridViewModel
            .Options
            .columnDefs!
            .Remove(lastPhysicalAdditionColDef);

        // Hidden rather than removed, so stored target visibility settings for these names can
        // still turn them on in this grid.
        RecipeIngredientTargetGridViewModel.Options.columnDefs!.First(i => i.name == "PredictedAmountInUserUnits").visible = false;
        RecipeIngredientTargetGridViewModel.Options.columnDefs!.First(i => i.name == "AdditionAmountInUserUnits").visible = false;
        RecipeIngredientTargetGridViewModel.Options.columnDefs!.First(i => i.name == "Fix").visible = true;
        RecipeIngredientTargetGridViewModel.Options.columnDefs!.First(i => i.name == "IngredientOid").visible = true;

        // The same OnCustomAction handler serves all five grids and routes its work by State, not
        // by the sender.
        RecipeIngredientTargetGridViewModel.CustomAction += OnCustomAction;
        RecipeIngredientTargetGridViewModel.ColumnWidthChanged += OnRecipeIngredientTargetGridColumnWidthChanged;
        RecipeIngredientTargetGridViewModel.ColumnVisibilityChanged += OnRecipeIngredientTargetVisibilityChanged;

        // Physical grid: the physical amount column is editable, the predicted and addition
        // columns are removed, and the two last-physical columns stay. InitializeAsync later shows
        // them only when a last physical recipe was given.
        RecipeIngredientPhysicalGridViewModel =
            new GenericGridViewModel<IngredientUiModel<JobRecipeIngredient>>(jobRecipeIngredientUiModelGridOptionsProvider.GetGridOptions());
        var colDefAmountPhysical = RecipeIngredientPhysicalGridViewModel.Options.columnDefs!.First(i => i.name == "PhysicalAmountInUserUnits");
        colDefAmountPhysical.enableCellEditOnFocus = true;
        colDefAmountPhysical.enableCellEdit = true;
        colDefAmountPhysical.editableCellTemplate = @"ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/editableNumberCell.html";

        var predictedColDef = RecipeIngredientPhysicalGridViewModel
            .Options
            .columnDefs!
            .First(i => i.name == "PredictedAmountInUserUnits");
        RecipeIngredientPhysicalGridViewModel
            .Options
            .columnDefs!
            .Remove(predictedColDef);

        var additionColDef = RecipeIngredientPhysicalGridViewModel
            .Options
            .columnDefs!
            .First(i => i.name == "AdditionAmountInUserUnits");
        RecipeIngredientPhysicalGridViewModel
            .Options
            .columnDefs!
            .Remove(additionColDef);

        RecipeIngredientPhysicalGridViewModel.Options.columnDefs!.First(i => i.name == "Fix").visible = true;
        RecipeIngredientPhysicalGridViewModel.Options.columnDefs!.First(i => i.name == "IngredientOid").visible = true;

        RecipeIngredientPhysicalGridViewModel.CustomAction += OnCustomAction;
        RecipeIngredientPhysicalGridViewModel.ColumnWidthChanged += OnRecipeIngredientPhysicalGridColumnWidthChanged;
        RecipeIngredientPhysicalGridViewModel.ColumnVisibilityChanged += OnRecipeIngredientPhysicalVisibilityChanged;

        // No-batch prediction grid: the predicted amount column is the editable one, and the
        // addition and last-physical-addition columns are removed, so the last-physical amount
        // column remains.
        RecipeIngredientNoBatchGridViewModel =
            new GenericGridViewModel<IngredientUiModel<JobRecipeIngredient>>(jobRecipeIngredientUiModelGridOptionsProvider.GetGridOptions());
        var colDefAmountNoBatch = RecipeIngredientNoBatchGridViewModel.Options.columnDefs!.First(i => i.name == "PredictedAmountInUserUnits");
        colDefAmountNoBatch.enableCellEditOnFocus = true;
        colDefAmountNoBatch.enableCellEdit = true;
        colDefAmountNoBatch.editableCellTemplate = @"ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/editableNumberCell.html";

        var additionActionsColDef = RecipeIngredientNoBatchGridViewModel
            .Options
            .columnDefs!
            .First(i => i.name == "AdditionAmountInUserUnits");
        RecipeIngredientNoBatchGridViewModel
            .Options
            .columnDefs!
            .Remove(additionActionsColDef);

        var lastPhysicalAdditionActionsColDef = RecipeIngredientNoBatchGridViewModel
            .Options
            .columnDefs!
            .First(i => i.name == "LastPhysicalAdditionAmountInUserUnits");
        RecipeIngredientNoBatchGridViewModel
            .Options
            .columnDefs!
            .Remove(lastPhysicalAdditionActionsColDef);

        RecipeIngredientNoBatchGridViewModel.Options.columnDefs!.First(i => i.name == "Fix").visible = true;

        RecipeIngredientNoBatchGridViewModel.CustomAction += OnCustomAction;
        RecipeIngredientNoBatchGridViewModel.ColumnWidthChanged += OnRecipeIngredientNoBatchGridColumnWidthChanged;
        RecipeIngredientNoBatchGridViewModel.ColumnVisibilityChanged += OnRecipeIngredientNoBatchVisibilityChanged;

        RecipeIngredientNoBatchGridViewModel.Options.columnDefs!.First(i => i.name == "IngredientOid").visible = true;

        // With-batch prediction grid: the predicted amount column is hidden, the addition amount
        // column becomes editable, and both last-physical columns are removed.
        RecipeIngredientWithBatchGridViewModel =
            new GenericGridViewModel<IngredientUiModel<JobRecipeIngredient>>(jobRecipeIngredientUiModelGridOptionsProvider.GetGridOptions());
        RecipeIngredientWithBatchGridViewModel.Options.columnDefs!.First(i => i.name == "PredictedAmountInUserUnits").visible = false;
        var columnDefAddition = RecipeIngredientWithBatchGridViewModel.Options.columnDefs!.First(i => i.name == "AdditionAmountInUserUnits");
        columnDefAddition.enableCellEditOnFocus = true;
        columnDefAddition.enableCellEdit = true;
        columnDefAddition.editableCellTemplate = @"ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/editableNumberCell.html";

        var lastPhysicalAdditionWithBatchActionsColDef = RecipeIngredientWithBatchGridViewModel
            .Options
            .columnDefs!
            .First(i => i.name == "LastPhysicalAdditionAmountInUserUnits");
        RecipeIngredientWithBatchGridViewModel
            .Options
            .columnDefs!
            .Remove(lastPhysicalAdditionWithBatchActionsColDef);

        var lastPhysicalActionsColDef = RecipeIngredientWithBatchGridViewModel
            .Options
            .columnDefs!
            .First(i => i.name == "LastPhysicalAmountInUserUnits");
        RecipeIngredientWithBatchGridViewModel
            .Options
            .columnDefs!
            .Remove(lastPhysicalActionsColDef);

        RecipeIngredientWithBatchGridViewModel.Options.columnDefs!.First(i => i.name == "Fix").visible = true;

        RecipeIngredientWithBatchGridViewModel.CustomAction += OnCustomAction;
        RecipeIngredientWithBatchGridViewModel.ColumnWidthChanged += OnRecipeIngredientWithBatchGridColumnWidthChanged;
        RecipeIngredientWithBatchGridViewModel.ColumnVisibilityChanged += OnRecipeIngredientWithBatchVisibilityChanged;

        RecipeIngredientWithBatchGridViewModel.Options.columnDefs!.First(i => i.name == "IngredientOid").visible = true;

        // The additional-ingredient grid comes from its own options provider and keeps its column
        // definitions unchanged.
        AdditionalIngredientGridViewModel =
            new GenericGridViewModel<AdditionalIngredientUiModel<JobRecipeIngredient>>(jobRecipeAdditionalIngredientUiModelGridOptionsProvider.GetGridOptions());

        AdditionalIngredientGridViewModel.CustomAction += OnCustomAction;
        AdditionalIngredientGridViewModel.ColumnVisibilityChanged += OnAdditionalIngredientVisibilityChanged;
        AdditionalIngredientGridViewModel.ColumnWidthChanged += OnAdditionalIngredientsGridColumnWidthChanged;

        // The loop reads RamphastosCancellationToken once at its start and runs until that token
        // is cancelled.
        Task.Run(UpdatePollingOfTotalAmountWithIngredientAmountTask); // no await needed; "fire and forget" intended.
    }

    #region Events

    /// <summary>
    /// Raised after user changes to the recipe, such as cell edits, adds, removes, clears, resets,
    /// fix toggles and loaded results, so the owner can react. Several call sites raise it from a
    /// pool thread.
    /// </summary>
    internal event ManualRecipeEditChangedHandler ManualRecipeEditChanged;
    /// <summary>
    /// When at least one handler is attached, OnResultSelectedAsync hands the loaded result to it
    /// instead of building and loading a recipe itself.
    /// </summary>
    internal event ResultLoadedHandler ResultLoaded;

    #endregion Events

    #region Properties

    private ColorQualityWizardRecipeSettings Settings
    {
        // Falls back to a fresh settings object when the field is null, so the column handlers
        // always have a model to write into.
        get
        {
            return settings ??= new ColorQualityWizardRecipeSettings();
        }
    }

    /// <summary>
    /// GridViewModel displayed when editing a following target formulation.
    /// </summary>
    public GenericGridViewModel<IngredientUiModel<JobRecipeIngredient>> RecipeIngredientTargetGridViewModel
    {
        get => recipeIngredientTargetGridViewModel;
        private set => SetValue(ref recipeIngredientTargetGridViewModel, value);
    }

    /// <summary>
    /// GridViewModel displayed when editing a prediction in case without a batch addition.
    /// </summary>
    public GenericGridViewModel<IngredientUiModel<JobRecipeIngredient>> RecipeIngredientNoBatchGridViewModel
    {
        get => recipeIngredientNoBatchGridViewModel;
        private set => SetValue(ref recipeIngredientNoBatchGridViewModel, value);
    }

    /// <summary>
    /// GridViewModel displayed when editing a prediction in case with a batch addition.
    /// </summary>
    public GenericGridViewModel<IngredientUiModel<JobRecipeIngredient>> RecipeIngredientWithBatchGridViewModel
    {
        get => recipeIngredientWithBatchGridViewModel;
        private set => SetValue(ref recipeIngredientWithBatchGridViewModel, value);
    }

    /// <summary>
    /// GridViewModel displayed when editing a physical formulation.
    /// </summary>
    public GenericGridViewModel<IngredientUiModel<JobRecipeIngredient>> RecipeIngredientPhysicalGridViewModel
    {
        get => recipeIngredientPhysicalGridViewModel;
        private set => SetValue(ref recipeIngredientPhysicalGridViewModel, value);
    }

    /// <summary>
    /// GridViewModel for additional ingredients.
    /// </summary>
    public GenericGridViewModel<AdditionalIngredientUiModel<JobRecipeIngredient>> AdditionalIngredientGridViewModel
    {
        get => additionalIngredientGridViewModel;
        private set => SetValue(ref additionalIngredientGridViewModel, value);
    }

    /// <summary>
    /// ViewModel for selecting a thickness definition.
    /// </summary>
    public ThicknessDefinitionSelectionViewModel ThicknessDefinitionSelectionViewModel
    {
        get => thicknessDefinitionSelectionViewModel;
        private set => SetValue(ref thicknessDefinitionSelectionViewModel, value);
    }

    /// <summary>
    /// Editing state of the viewmodel.
    /// </summary>
    private EditRecipeViewModelState State
    {
        get => state;
        // The Show and Hide flags are computed from State and raise no notice of their own, so
        // every assignment announces each of them.
        set
        {
            state =  value;
            OnPropertyChanged(nameof(ShowRecipeIngredientTargetGridViewModel));
            OnPropertyChanged(nameof(ShowRecipeIngredientPhysicalGridViewModel));
            OnPropertyChanged(nameof(ShowRecipeIngredientNoBatchGridViewModel));
            OnPropertyChanged(nameof(ShowRecipeIngredientWithBatchGridViewModel));
            OnPropertyChanged(nameof(HideResetButton));
        }
    }

    /// <summary>
    /// Flag indicating the state of the UI. Reset button is only visible in certain situations.
    /// </summary>
    public bool HideResetButton => State == EditRecipeViewModelState.Target;

    /// <summary>
    /// Flag indicating whether the <see cref="RecipeIngredientTargetGridViewModel"/> mode is active.
    /// </summary>
    public bool ShowRecipeIngredientTargetGridViewModel => State == EditRecipeViewModelState.Target;

    /// <summary>
    /// Flag indicating whether the <see cref="RecipeIngredientPhysicalGridViewModel"/> mode is active.
    /// </summary>
    public bool ShowRecipeIngredientPhysicalGridViewModel => State == EditRecipeViewModelState.Physical;

    /// <summary>
    /// Flag indicating whether the <see cref="RecipeIngredientNoBatchGridViewModel"/> mode is active.
    /// </summary>
    public bool ShowRecipeIngredientNoBatchGridViewModel => State == EditRecipeViewModelState.PredictionNoBatchAddition;

    /// <summary>
    /// Flag indicating whether the <see cref="RecipeIngredientWithBatchGridViewModel"/> mode is active.
    /// </summary>
    public bool ShowRecipeIngredientWithBatchGridViewModel => State == EditRecipeViewModelState.PredictionWithBatchAddition;

    /// <summary>
    /// A Flag indicating if buttons for  addition of third party colorant concentrate are disabled.
    /// </summary>
    public bool AdditionalIngredientButtonsDisabled
    {
        get => additionalIngredientButtonsDisabled;
        private set => SetValue(ref additionalIngredientButtonsDisabled, value);
    }

    /// <summary>
    /// Shall be true if loading is in process.
    /// </summary>
    public bool Loading => semaphoreSlim.CurrentCount < 1;

    /// <summary>
    /// Rows created later take this value. Without a colorant set it falls back to Formulation.
    /// </summary>
    private AmountType AmountType => colorantSetForRecipe?.GetAmountType() ?? AmountType.Formulation;

    /// <summary>
    /// Number of digits used for formulation rounding.
    /// </summary>
    public int NumDigitsFormulation => recipePhysical?.CalculationParameters?.NoDigitsFormulation ?? 4;

    /// <summary>
    /// Read from recipePhysical's formulation parameters, with the default enum value when the
    /// recipe or its parameters are missing. InitializeEditPredictionAsync uses it to choose
    /// between the two prediction states, and each created row receives it.
    /// </summary>
    private BatchCorrectionModeTypeSafe BatchCorrectionMode =>
        BatchCorrectionModeTypeSafe.FromEnumOrDefault(
            recipePhysical
                ?.FormulationParameters
                ?.ToFormulationParameters()
                .GetBatchCorrectionModeOrDefault() ?? default);

    /// <summary>
    /// Warning of calculation.
    /// </summary>
    public string Warning
    {
        get => warning;
        private set => SetValue(ref warning, value);
    }

    /// <summary>
    /// Ink display type property.
    /// </summary>
    public INK_DISPLAY_TYPE? InkDisplayTypeEnum
    {
        get => inkDisplayTypeEnum;
        private set => SetValue(ref inkDisplayTypeEnum, value);
    }

    /// <summary>
    /// Flag that indicates whether the colorant set is a colorant set used for inks.
    /// </summary>
    [RamphastosWatchOnClient]
    public bool IsInkIndustry => colorantSetForRecipe?.GetIndustryOrDefault().IsInkIndustry ?? false;

    /// <summary>
    /// Flag that tells whether the viscosity property shall be visible or not.
    /// </summary>
    [RamphastosWatchOnClient]
    public bool HasViscosity => colorantSetForRecipe?.HasViscosity == true;

    /// <summary>
    /// Viscosity in user selected units.
    /// </summary>
    [RamphastosWatchOnClient]
    public double? ViscosityInUserUnits
    {
        get => viscosityInUserUnits;
        set
        {
            // Stores nothing itself. The value is handed to UpdateViscosityCommand on a pool
            // thread, which stores it, recomputes the solvent and then raises the change notice.
            Task.Run(() => UpdateViscosityCommand.Execute(value)); // no await needed; "fire and forget" intended
        }
    }

    /// <summary>
    /// Viscosity unit that is currently selected.
    /// </summary>
    [RamphastosWatchOnClient]
    public VISCOSITY_UNIT? ViscosityUnitEnum
    {
        get => viscosityUnitEnum;
        set
        {
            // The setter stores nothing itself. The command stores the unit when it differs and
            // then raises the change notice. A null unit is sent as the default unit.
            Task.Run(() => UpdateViscosityUnitCommand.Execute(value ?? ViscosityUnitObject.Default().Unit)); // no await needed; "fire and forget" intended
        }
    }

    /// <summary>
    /// All available viscosity units.
    /// </summary>
    public IReadOnlyCollection<ViscosityUnitObject> AllViscosityUnits => ViscosityUnitObject.AllViscosityUnitObjects;

    /// <summary>
    /// Display name of the targeted amount.
    /// </summary>
    [RamphastosWatchOnClient]
    public string? AmountDisplayName => TryGetActualEditedRecipe()?.FormulationParameters?.ToFormulationParameters().GetAmountDisplayName();

    /// <summary>
    /// Target amount of ColorantSet.
    /// </summary>
    public double? TargetAmount
    {
        // Plain setter with no change notice and no rescaling. UpdateTotalAmountCommand is the
        // path that rescales, and callers raise the TargetAmount notice themselves.
        get => targetAmount;
        set => targetAmount = value;
    }

    /// <summary>
    /// Stores the amount and writes it into all amount fields of the edited recipe's formulation
    /// parameters, without rescaling ingredients or raising notices. In Undefined state, or when
    /// the recipe has no parameters, only the field changes.
    /// </summary>
    internal void SetTargetWithoutUpdate(double newTargetAmount)
    {
        targetAmount = newTargetAmount;
        var recipeToEdit = TryGetActualEditedRecipe();
        if(recipeToEdit?.FormulationParameters != null)
        {
            recipeToEdit.FormulationParameters = CQFormulationParameters.WithAllAmounts(recipeToEdit.FormulationParameters, newTargetAmount);
        }
    }

    /// <summary>
    /// Command to update the total amount information.
    /// </summary>
    public RamphastosNullableValueCommand<double> UpdateTotalAmountCommand => updateTotalAmountCommand ?? CreateNullableValueCommand<double>(ref updateTotalAmountCommand, CreatedUpdateTotalAmountCommand, nameof(UpdateTotalAmountCommand));

    private async Task CreatedUpdateTotalAmountCommand(double? newTotalAmount)
    {
        // Like the other command bodies below, errors are shown and logged here instead of
        // reaching the client command.
        try
        {
            await UpdateTotalAmountAsync(newTotalAmount)
                .ConfigureAwait(false);
        }
        catch(Exception e)
        {
            ShowErrorAndLogDetails(logger, e);
        }
    }

    /// <summary>
    /// Command to update the viscosity.
    /// </summary>
    public RamphastosNullableValueCommand<double> UpdateViscosityCommand => updateViscosityCommand ?? CreateNullableValueCommand<double>(ref updateViscosityCommand, CreateUpdateViscosityCommand, nameof(UpdateViscosityCommand));

    private async Task CreateUpdateViscosityCommand(double? newViscosityInUserUnits)
    {
        try
        {
            // A cleared input arrives as null and leaves both the viscosity and the solvent as
            // they are.
            if(newViscosityInUserUnits == null)
            {
                return;
            }

            // Values within 1e-7 count as unchanged, and an unset current viscosity counts as 0.
            // For example, entering 0 while none is set does nothing.
            if(Math.Abs((viscosityInUserUnits ?? 0d) - newViscosityInUserUnits.Value) < 0.0000001)
            {
                return;
            }

            // Stored before UpdateSolventAsync because that method reads ViscosityInUserUnits,
            // which returns this field.
            viscosityInUserUnits = newViscosityInUserUnits;

            await UpdateSolventAsync().ConfigureAwait(false);

            // Raised whether or not UpdateSolventAsync recomputed anything, since that method
            // returns early when a colorant set or recipe is missing or another operation is
            // running.
            OnPropertyChanged(nameof(ViscosityInUserUnits));
        }
        catch(Exception e)
        {
            ShowErrorAndLogDetails(logger, e);
        }
    }

    /// <summary>
    /// Command to update the viscosity unit.
    /// </summary>
    public RamphastosParameterCommand<VISCOSITY_UNIT> UpdateViscosityUnitCommand => updateViscosityUnitCommand ?? CreateValueCommand<VISCOSITY_UNIT>(ref updateViscosityUnitCommand, CreateUpdateViscosityUnitCommand, nameof(UpdateViscosityUnitCommand));

    private async Task CreateUpdateViscosityUnitCommand(VISCOSITY_UNIT newViscosityUnitEnum)
    {
        try
        {
            // The same unit again is ignored. Unlike the viscosity path, the field and its notice
            // come before the solvent update, which reads ViscosityUnitEnum.
            if(newViscosityUnitEnum == viscosityUnitEnum)
            {
                return;
            }

            viscosityUnitEnum = newViscosityUnitEnum;
            OnPropertyChanged(nameof(ViscosityUnitEnum));

            await UpdateSolventAsync().ConfigureAwait(false);
        }
        catch(Exception e)
        {
            ShowErrorAndLogDetails(logger, e);
        }
    }

    /// <summary>
    /// Clears the <see cref="IngredientUiModel{T}" /> of the selected grid.
    /// </summary>
    public RamphastosVoidCommand ClearIngredientsCommand => CreateCommand(ref clearIngredientsCommand, ClearCreateTask, "ClearIngredientsCommand");

    private async Task ClearCreateTask()
    {
        try
        {
            // Rows are removed one at a time through RemoveIngredientAsync, and a single change
            // event follows once all are gone.
            await ClearIngredientsAsync().ConfigureAwait(false);
            ManualRecipeEditChanged?.Invoke(new ManualRecipeEditChangedEventArgs());
        }
        catch(Exception e)
        {
            ShowErrorAndLogDetails(logger, e);
        }
    }

    /// <summary>
    /// Begins the loading process to fill the <see cref="IngredientUiModel{T}" /> of the selected grid.
    /// </summary>
    public RamphastosVoidCommand LoadCommand => loadCommand ?? CreateCommand(ref loadCommand, CreatedLoadCommand, "LoadCommand");

    private async Task CreatedLoadCommand()
    {
        try
        {
            await LoadAsync().ConfigureAwait(false);
        }
        catch(Exception e)
        {
            ShowErrorAndLogDetails(logger, e);
        }
    }

    /// <summary>
    /// Reset the grid to the originally loaded measurement recipe (IngredientUiModel).
    /// </summary>
    public RamphastosVoidCommand ResetCommand => resetCommand ?? CreateCommand(ref resetCommand, ResetCoreAsync, "ResetCommand");

    private async Task ResetCoreAsync()
    {
        try
        {
            // Reset rebuilds the current mode from the stored recipes, and the owner is told
            // afterwards.
            await ResetAsync().ConfigureAwait(false);
            ManualRecipeEditChanged?.Invoke(new ManualRecipeEditChangedEventArgs());
        }
        catch(Exception e)
        {
            ShowErrorAndLogDetails(logger, e);
        }
    }

    /// <summary>
    /// Adds an ingredient to the <see cref="IngredientUiModel{T}" /> of the selected grid.
    /// </summary>
    public RamphastosParameterCommand<Guid> AddIngredientCommand => addIngredientCommand ?? CreateValueCommand<Guid>(ref addIngredientCommand, AddIngredientCommandMethod, nameof(AddIngredientCommand));

    private async Task AddIngredientCommandMethod(Guid oid)
    {
        try
        {
            // The check runs before the semaphore is taken, so a disabled add never waits on a
            // running operation.
            if(AdditionalIngredientButtonsDisabled)
            {
                logger.Debug("Adding of ingredients is disabled.");
                return;
            }

            await AddIngredientAsync(oid).ConfigureAwait(false);
            ManualRecipeEditChanged?.Invoke(new ManualRecipeEditChangedEventArgs());
        }
        catch(Exception e)
        {
            ShowErrorAndLogDetails(logger, e);
        }
    }

    /// <summary>
    /// Removes an ingredient from the <see cref="IngredientUiModel{T}" /> of the selected grid.
    /// </summary>
    public RamphastosParameterCommand<Guid> RemoveIngredientCommand => removeIngredientCommand ?? CreateValueCommand<Guid>(ref removeIngredientCommand, CreatedRemoveIngredientCommand, nameof(RemoveIngredientCommand));

    private async Task CreatedRemoveIngredientCommand(Guid oid)
    {
        try
        {
            // Same guard as for adding: a disabled remove is logged and dropped.
            if(AdditionalIngredientButtonsDisabled)
            {
                logger.Debug("Removing of ingredients is disabled.");
                return;
            }

            await RemoveIngredientAsync(oid).ConfigureAwait(false);
            ManualRecipeEditChanged?.Invoke(new ManualRecipeEditChangedEventArgs());
        }
        catch(Exception e)
        {
            ShowErrorAndLogDetails(logger, e);
        }
    }

    #endregion Properties

    #region Commands

    /// <summary>
    /// Executed if the user has changed the value inside an grid cell with editable content.
    /// Updates the underlying recipe.
    /// </summary>
    public void UpdateIngredientAmount(Guid oid, object value, string propertyName)
    {
        // The value may arrive as a string, a double, or a Json.NET JValue holding a double or a
        // long. Each later check overwrites an earlier one, and strings are parsed with the
        // invariant culture, so "12.5" gives 12.5.
        double? doubleValue = null;

        if(double.TryParse(value as string ?? "", CultureInfo.InvariantCulture, out var doubleResult))
        {
            doubleValue = doubleResult;
        }

        if(value is double d)
        {
            doubleValue = d;
        }

        // A JValue holding NaN or an infinity leaves the value null, so the edit is dropped by the
        // check below.
        if(value is JValue { Value: double jDouble and not double.NaN and not double.NegativeInfinity and not double.PositiveInfinity })
        {
            doubleValue = jDouble;
        }

        if(value is JValue { Value: long jLong })
        {
            doubleValue = Convert.ToDouble(jLong);
        }

        // Anything still null or NaN, such as a boolean or an unparsable string, is logged and
        // ignored without changing the grid.
        if(doubleValue == null || double.IsNaN(doubleValue.Value))
        {
            logger.DebugFormat("Could not parse value '{0}' to double.", value);
            return;
        }

        // Rows are matched by their own Oid, not their ingredient OID, in whichever grid State
        // selects. GetActualGridViewModel throws when State is Undefined.
        var ingredientToEdit = GetActualGridViewModel()?.Options?.data?.FirstOrDefault(i => i.Oid == oid);
        if(ingredientToEdit == null)
        {
            logger.DebugFormat("Could not find an item with oid '{0}'", oid);
            return;
        }

        // The name sent with the grid action is used as a property name on the row model through
        // reflection. Column names must therefore match row properties such as
        // PhysicalAmountInUserUnits, and the property must accept a double.
        var propertyInfo = ingredientToEdit.GetType()?.GetProperty(propertyName);
        if(propertyInfo == null)
        {
            logger.DebugFormat("Could not property with name '{0}'", propertyName);
            return;
        }

        propertyInfo.SetValue(ingredientToEdit, doubleValue);

        // The change event goes out on a pool thread after the row value is set.
        Task.Run(() => { ManualRecipeEditChanged?.Invoke(new ManualRecipeEditChangedEventArgs()); });
    }

    /// <summary>
    /// Resets the state, so no recipe to displayed.
    /// </summary>
    public void ResetRecipe() => State = EditRecipeViewModelState.Undefined;

    #endregion Commands

    #region Internals

    /// <summary>
    /// Init for edit target.
    /// </summary>
    public async Task InitializeEditTargetAsync(
        IReadOnlyCollection<JobRecipeIngredient> newAllIngredients,
        JobMeasurementRecipe newTargetRecipe,
        ColorantSet newColorantSetForRecipe,
        ColorQualityWizardRecipeSettings cQWizardRecipeSettings
    )
    {
        // State must be set before InitializeAsync, which picks the edited recipe by State and
        // throws when it finds none. A recipe created from the target by the factory is passed as
        // the physical one, so grid rows come from it while parameter changes go to recipeTarget.
        State = EditRecipeViewModelState.Target;
        await InitializeAsync(newAllIngredients, newTargetRecipe, newColorantSetForRecipe, null, jobMeasurementRecipeFactory.Create(newTargetRecipe), null, cQWizardRecipeSettings).ConfigureAwait(false);
        UpdateAvailableIngredientsGrid();
        // HasViscosity is announced here after the colorant set has been stored by
        // InitializeAsync.
        OnPropertyChanged(nameof(HasViscosity));
    }

    /// <summary>
    /// Serializes the clear, reorder and refill of the shown grid's rows in AddIngredient.
    /// </summary>
    private readonly LockObject actualGridLockObject = new();

    /// <summary>
    /// Init for edit prediction.
    /// </summary>
    public async Task InitializeEditPredictionAsync(
        IReadOnlyCollection<JobRecipeIngredient> newAllIngredients,
        JobMeasurementRecipe newTargetRecipe,
        ColorantSet newColorantSetForRecipe,
        JobMeasurementRecipe newRecipePhysical,
        JobMeasurementRecipe newRecipePredicted,
        ColorQualityWizardRecipeSettings settings1
    )
    {
        // NoBatchAddition is set first so that InitializeAsync resolves recipePhysical as the
        // edited recipe. The final prediction state depends on BatchCorrectionMode, which reads
        // recipePhysical as stored by InitializeAsync.
        State = EditRecipeViewModelState.PredictionNoBatchAddition;
        await InitializeAsync(newAllIngredients, newTargetRecipe, newColorantSetForRecipe, null, newRecipePhysical, newRecipePredicted, settings1).ConfigureAwait(false);
        var addition = BatchCorrectionMode.IsAdditionMode;
        // For example, a physical recipe whose batch correction mode is an addition mode ends in
        // PredictionWithBatchAddition and shows the addition grid, while any other mode keeps the
        // no-batch grid.
        State = addition ? EditRecipeViewModelState.PredictionWithBatchAddition : EditRecipeViewModelState.PredictionNoBatchAddition;
        UpdateAvailableIngredientsGrid();
    }

    /// <summary>
    /// Init for edit physical.
    /// </summary>
    public async Task InitializeEditPhysicalAsync(
        IReadOnlyCollection<JobRecipeIngredient> newAllIngredients,
        JobMeasurementRecipe newTargetRecipe,
        ColorantSet newColorantSetForRecipe,
        JobMeasurementRecipe newRecipePhysical,
        JobMeasurementRecipe newLastPhysicalRecipe,
        ColorQualityWizardRecipeSettings settings1
    )
    {
        // Physical state routes edits to recipePhysical. The last physical recipe given here is
        // shown only in the comparison columns.
        State = EditRecipeViewModelState.Physical;
        await InitializeAsync(newAllIngredients, newTargetRecipe, newColorantSetForRecipe, newLastPhysicalRecipe, newRecipePhysical, null, settings1).ConfigureAwait(false);
        UpdateAvailableIngredientsGrid();
    }

    /// <summary>
    /// Initializes the view by all available items - for example all available ingredients - and by the measurement recipe. First - Edit target is created from result. Second - the operator can edit the target to match his preferences and create a recipe.
    /// </summary>
    private async Task InitializeAsync(
        IReadOnlyCollection<JobRecipeIngredient> newAllIngredients,
        JobMeasurementRecipe newTargetRecipe,
        ColorantSet? newColorantSetForRecipe,
        JobMeasurementRecipe newLastPhysicalRecipe,
        JobMeasurementRecipe newRecipePhysical,
        JobMeasurementRecipe newJobMeasurementRecipePredicted,
        ColorQualityWizardRecipeSettings settings1
    )
    {
        // The colorant set, target recipe, ingredient list, physical recipe and settings are
        // checked here. The last physical and predicted recipes are not checked and may be null.
        Check.ArgumentNullCheck(newColorantSetForRecipe, nameof(newColorantSetForRecipe), nameof(InitializeAsync));
        Check.ArgumentNullCheck(newTargetRecipe, nameof(newTargetRecipe), nameof(InitializeAsync));
        Check.ArgumentNullCheck(newAllIngredients, nameof(newAllIngredients), nameof(InitializeAsync));
        Check.ArgumentNullCheck(newRecipePhysical, nameof(newRecipePhysical), nameof(InitializeAsync));
        Check.ArgumentNullCheck(settings1, nameof(settings1), nameof(InitializeAsync));
        settings = settings1;

        // A new list, so the solvent added below does not change the caller's collection.
        allIngredients = [.. newAllIngredients];
        var industry = newColorantSetForRecipe.GetIndustryOrDefault();
        var formulationParameters = newRecipePhysical.FormulationParameters.ToFormulationParameters();
        var inkDisplayType = formulationParameters.GetInkDisplayTypeOrDefault();
        var inkDisplayTypeSafe = InkDisplayTypeSafe.FromEnumOrDefault(inkDisplayType);
        // A solvent row with amount 0 and the recipe's viscosity unit is added for ink colorant
        // sets whose ink display type uses viscosity. Nothing is added when the list already holds
        // the solvent OID, so repeated rebuilds add it once.
        if(industry.IsInkIndustry && inkDisplayTypeSafe.HasViscosity)
        {
            var totalSolventIngredientCountBeforeUpdate = allIngredients.Count(i => i.IngredientOid == INGREDIENT_GUID.SOLVENT_OID);
            if(totalSolventIngredientCountBeforeUpdate == 0)
            {
                var solvent = jobRecipeIngredientFactory
                    .CreateSolvent(
                        0,
                        formulationParameters.GetViscosityUnitOrDefault(),
                        newColorantSetForRecipe.SolventName
                    );
                allIngredients.Add(solvent);
            }
        }

        recipeTarget = newTargetRecipe;
        colorantSetForRecipe = newColorantSetForRecipe;
        recipePhysical = newRecipePhysical;
        recipeLastPhysical = newLastPhysicalRecipe;

        // Each of the three recipes' combinatorics parameters is converted to domain form, checked
        // against the colorant set with an empty price list, and written back only when the
        // returned flag Item2 is true. A null recipe or null parameters make the whole chain null,
        // so the pattern check fails and nothing is written.
        var combinatoricsParametersResult = recipeTarget?.CombinatoricsParameters?.ToCombinatoricsParameters(
                combiParamIngredientGroupFactory,
                combiParamIngredientFactory,
                combiParamAttachedIngredientFactory,
                sumLimitsFactory,
                ingredientCombiListDataFactory
            )
            .SolveColorantSetConflicts(
                combiParamIngredientFactory,
                combiParamIngredientGroupFactory,
                colorantSetForRecipe,
                Array.Empty<Ingredient_UserGroup_Price>()
            );

        if(combinatoricsParametersResult is { Item2: true })
        {
            recipeTarget!.CombinatoricsParameters = combinatoricsParametersResult.Value.Item1.ToCQCombinatoricsParameters(sumLimitsFactory);
        }

        var combinatoricsParametersResultPhysical = recipePhysical?.CombinatoricsParameters?.ToCombinatoricsParameters(
                combiParamIngredientGroupFactory,
                combiParamIngredientFactory,
                combiParamAttachedIngredientFactory,
                sumLimitsFactory,
                ingredientCombiListDataFactory
            )
            .SolveColorantSetConflicts(
                combiParamIngredientFactory,
                combiParamIngredientGroupFactory,
                colorantSetForRecipe,
                Array.Empty<Ingredient_UserGroup_Price>()
            );

        if(combinatoricsParametersResultPhysical is { Item2: true })
        {
            recipePhysical!.CombinatoricsParameters = combinatoricsParametersResultPhysical.Value.Item1.ToCQCombinatoricsParameters(sumLimitsFactory);
        }

        var combinatoricsParametersResultLastPhysical = recipeLastPhysical?.CombinatoricsParameters?.ToCombinatoricsParameters(
                combiParamIngredientGroupFactory,
                combiParamIngredientFactory,
                combiParamAttachedIngredientFactory,
                sumLimitsFactory,
                ingredientCombiListDataFactory
            )
            .SolveColorantSetConflicts(
                combiParamIngredientFactory,
                combiParamIngredientGroupFactory,
                colorantSetForRecipe,
                Array.Empty<Ingredient_UserGroup_Price>()
            );

        if(combinatoricsParametersResultLastPhysical is { Item2: true })
        {
            recipeLastPhysical!.CombinatoricsParameters = combinatoricsParametersResultLastPhysical.Value.Item1.ToCQCombinatoricsParameters(sumLimitsFactory);
        }

        // Any warning from an earlier calculation is cleared; the thickness, solvent and amount
        // updates set a new one after they recompute.
        Warning = "";

        // This must come after recipeTarget and recipePhysical are assigned, because the lookup
        // reads those fields according to State.
        var recipeToEdit = TryGetActualEditedRecipe();

        if(recipeToEdit == null)
        {
            throw new InvalidOperationException("no recipe to edit!");
        }

        // Viscosity and unit shown to the user come from the edited recipe. In Target state that
        // is recipeTarget, not the physical recipe whose parameters were read above for the
        // solvent check.
        var formulationParametersRecipe = recipeToEdit.FormulationParameters.ToFormulationParameters();

        viscosityUnitEnum = formulationParametersRecipe.GetViscosityUnitOrDefault();
        OnPropertyChanged(nameof(ViscosityUnitEnum));

        viscosityInUserUnits = formulationParametersRecipe.GetViscosityOrDefault();
        OnPropertyChanged(nameof(ViscosityInUserUnits));

        if(InkDisplayTypeEnum == null)
        {
            inkDisplayTypeEnum = formulationParametersRecipe.GetInkDisplayTypeOrDefault();
            OnPropertyChanged(nameof(InkDisplayTypeEnum));
        }

        OnPropertyChanged(nameof(IsInkIndustry));

        // The thickness selector starts from the edited recipe's current relative thickness and
        // definition OID within the colorant set, or Guid.Empty when there is no colorant set.
        await ThicknessDefinitionSelectionViewModel
            .InitAsync(
                colorantSetForRecipe?.Oid ?? Guid.Empty,
                recipeToEdit.FormulationParameters.ThicknessDefinitionRelativeThickness,
                recipeToEdit.FormulationParameters.ThicknessDefinitionOid
            )
            .ConfigureAwait(false);

        await UpdateInkFilmThicknessAsync(1, 1).ConfigureAwait(false);

        // Physical grid rows wrap the ingredients of the physical recipe passed in, with an empty
        // prediction collection and NoBatchCorrection, rounded to NumDigitsFormulation.
        var recipeIngredients = new ImprovedObservableCollection<IngredientUiModel<JobRecipeIngredient>>(
            (recipePhysical?.Ingredients ?? new ManualTrackingCollection<JobRecipeIngredient>())
                .Create(
                    new ManualTrackingCollection<JobRecipeIngredient>(),
                    AmountType,
                    NumDigitsFormulation,
                    BatchCorrectionModeTypeSafe.NoBatchCorrection,
                    recipePhysical?.Ingredients,
                    null
                )
        );

        // The last-physical columns of the physical grid are shown only when a last physical
        // recipe was supplied, for example on a rebuild after a new result was loaded in Physical
        // state.
        var editMode = recipeLastPhysical != null;

        // The target grid's stored visibility is applied to all four ingredient grids. A stored
        // key naming a column that a grid lacks, such as one removed in the constructor, is
        // skipped for that grid.
        foreach(var visibilitySetting in settings.EditRecipeSettingsModel.RecipeIngredientTargetColumnVisibility)
        {
            foreach(var columnDef in RecipeIngredientPhysicalGridViewModel.Options.columnDefs!.Where(i => i.name == visibilitySetting.Key)) columnDef.visible = visibilitySetting.Value;
            foreach(var columnDef in RecipeIngredientTargetGridViewModel.Options.columnDefs!.Where(i => i.name == visibilitySetting.Key)) columnDef.visible = visibilitySetting.Value;
            foreach(var columnDef in RecipeIngredientNoBatchGridViewModel.Options.columnDefs!.Where(i => i.name == visibilitySetting.Key)) columnDef.visible = visibilitySetting.Value;
            foreach(var columnDef in RecipeIngredientWithBatchGridViewModel.Options.columnDefs!.Where(i => i.name == visibilitySetting.Key)) columnDef.visible = visibilitySetting.Value;
        }

        RecipeIngredientPhysicalGridViewModel.Options.columnDefs!.First(i => i.name == "LastPhysicalAmountInUserUnits").visible = editMode;
        RecipeIngredientPhysicalGridViewModel.Options.columnDefs!.First(i => i.name == "LastPhysicalAdditionAmountInUserUnits").visible = editMode;
        RecipeIngredientPhysicalGridViewModel.Options.columnDefs!.First(i => i.name == "Fix").visible = true;

        RecipeIngredientPhysicalGridViewModel.Options.data = recipeIngredients;
        OnPropertyChanged(nameof(RecipeIngredientPhysicalGridViewModel));

        // From here on recipePhysical holds what jobMeasurementRecipeFactory.Create returns for
        // the argument. The shared grid below and the later NumDigitsFormulation and
        // BatchCorrectionMode reads use that recipe.
        recipePhysical = jobMeasurementRecipeFactory.Create(newRecipePhysical);

        // Without a given prediction, the predicted recipe is created from the physical one, so
        // the prediction columns start from the physical ingredients.
        if(newJobMeasurementRecipePredicted == null)
        {
            var recipeEditPredicted = jobMeasurementRecipeFactory.Create(recipePhysical);
            recipePredicted = recipeEditPredicted;
        }
        else
        {
            recipePredicted = jobMeasurementRecipeFactory.Create(newJobMeasurementRecipePredicted);
        }

        logger.Debug("Init EditPhysicalRecipeIngredientsViewModel.");

        var ingredientsTarget = recipePhysical?.Ingredients ?? new ManualTrackingCollection<JobRecipeIngredient>();
        var ingredientsPrediction = recipePredicted?.Ingredients ?? new ManualTrackingCollection<JobRecipeIngredient>();

        // Target, no-batch and with-batch grids share this one row collection, so a row added,
        // removed or edited in one of them appears in the others. It rounds to 2 digits when the
        // calculation parameters give none, while the physical grid falls back to 4.
        var ingredientsGrid = new ImprovedObservableCollection<IngredientUiModel<JobRecipeIngredient>>(ingredientsTarget.Create(ingredientsPrediction, AmountType,
            recipePhysical?.CalculationParameters?.NoDigitsFormulation ?? 2, BatchCorrectionMode));

        RecipeIngredientTargetGridViewModel.Options.data = ingredientsGrid;

        RecipeIngredientNoBatchGridViewModel.Options.data = ingredientsGrid;

        RecipeIngredientWithBatchGridViewModel.Options.data = ingredientsGrid;

        OnPropertyChanged(nameof(RecipeIngredientTargetGridViewModel));
        OnPropertyChanged(nameof(RecipeIngredientNoBatchGridViewModel));
        OnPropertyChanged(nameof(RecipeIngredientWithBatchGridViewModel));

        // The target amount becomes the sum of the edited recipe's gravimetric contents, for
        // example 40 and 60 give 100, and it is also written into that recipe's formulation
        // parameters.
        var totalAmountTarget = recipeToEdit?.Ingredients?.Sum(i => i.GravimetricContent) ?? 0;
        SetTargetWithoutUpdate(totalAmountTarget);

        // Runs after the target-visibility loop and the last-physical defaults, so each grid's own
        // stored visibility and widths take precedence over both for the column names they
        // contain.
        InitGridSettings();

        OnPropertyChanged(nameof(TargetAmount));
        OnPropertyChanged(nameof(RecipeIngredientTargetGridViewModel));
        OnPropertyChanged(nameof(RecipeIngredientNoBatchGridViewModel));
        OnPropertyChanged(nameof(RecipeIngredientWithBatchGridViewModel));
    }

    private void InitGridSettings()
    {
        // For each grid, stored visibility and width are looked up by column name. Columns without
        // a stored entry keep their current setting, and a null width dictionary skips widths
        // entirely.
        foreach(var columnDef in RecipeIngredientPhysicalGridViewModel.Options.columnDefs)
        {
            if(Settings.EditRecipeSettingsModel.RecipeIngredientPhysicalColumnVisibility.TryGetValue(columnDef.name, out var visible))
            {
                columnDef.visible = visible;
            }

            if(Settings.EditRecipeSettingsModel.RecipeIngredientPhysicalColumnWidths?.TryGetValue(columnDef.name, out var width) == true)
            {
                columnDef.width = width;
            }
        }

        foreach(var columnDef in RecipeIngredientTargetGridViewModel.Options.columnDefs)
        {
            if(Settings.EditRecipeSettingsModel.RecipeIngredientTargetColumnVisibility.TryGetValue(columnDef.name, out var visible))
            {
                columnDef.visible = visible;
            }

            if(Settings.EditRecipeSettingsModel.RecipeIngredientTargetColumnWidths?.TryGetValue(columnDef.name, out var width) == true)
            {
                columnDef.width = width;
            }
        }

        foreach(var columnDef in RecipeIngredientNoBatchGridViewModel.Options.columnDefs)
        {
            if(Settings.EditRecipeSettingsModel.RecipeIngredientNoBatchColumnVisibility.TryGetValue(columnDef.name, out var visible))
            {
                columnDef.visible = visible;
            }

            if(Settings.EditRecipeSettingsModel.RecipeIngredientNoBatchColumnWidths?.TryGetValue(columnDef.name, out var width) == true)
            {
                columnDef.width = width;
            }
        }

        foreach(var columnDef in RecipeIngredientWithBatchGridViewModel.Options.columnDefs)
        {
            if(Settings.EditRecipeSettingsModel.RecipeIngredientWithBatchColumnVisibility.TryGetValue(columnDef.name, out var visible))
            {
                columnDef.visible = visible;
            }

            if(Settings.EditRecipeSettingsModel.RecipeIngredientWithBatchColumnWidths?.TryGetValue(columnDef.name, out var width) == true)
            {
                columnDef.width = width;
            }
        }

        foreach(var columnDef in AdditionalIngredientGridViewModel.Options.columnDefs)
        {
            if(Settings.EditRecipeSettingsModel.AdditionalIngredientColumnVisibility.TryGetValue(columnDef.name, out var visible))
            {
                columnDef.visible = visible;
            }

            if(Settings.EditRecipeSettingsModel.AdditionalIngredientColumnWidths?.TryGetValue(columnDef.name, out var width) == true)
            {
                columnDef.width = width;
            }
        }
    }

    /// <summary>
    /// Unsubscribes from the events of the child view models.
    /// </summary>
    public virtual void Dispose()
    {
        // Detaches every handler attached in the constructor, so the grids and the thickness
        // selector stop calling into this instance.
        if(ThicknessDefinitionSelectionViewModel != null)
        {
            ThicknessDefinitionSelectionViewModel.ThicknessDefinitionChanged -= ThicknessDefinitionChangedAsync;
        }

        AdditionalIngredientGridViewModel.CustomAction -= OnCustomAction;
        AdditionalIngredientGridViewModel.ColumnVisibilityChanged -= OnAdditionalIngredientVisibilityChanged;
        AdditionalIngredientGridViewModel.ColumnWidthChanged -= OnAdditionalIngredientsGridColumnWidthChanged;

        RecipeIngredientNoBatchGridViewModel.CustomAction -= OnCustomAction;
        RecipeIngredientNoBatchGridViewModel.ColumnVisibilityChanged -= OnRecipeIngredientNoBatchVisibilityChanged;
        RecipeIngredientNoBatchGridViewModel.ColumnWidthChanged -= OnRecipeIngredientNoBatchGridColumnWidthChanged;

        RecipeIngredientWithBatchGridViewModel.CustomAction -= OnCustomAction;
        RecipeIngredientWithBatchGridViewModel.ColumnVisibilityChanged -= OnRecipeIngredientWithBatchVisibilityChanged;
        RecipeIngredientWithBatchGridViewModel.ColumnWidthChanged -= OnRecipeIngredientWithBatchGridColumnWidthChanged;

        RecipeIngredientTargetGridViewModel.CustomAction -= OnCustomAction;
        RecipeIngredientTargetGridViewModel.ColumnVisibilityChanged -= OnRecipeIngredientTargetVisibilityChanged;
        RecipeIngredientTargetGridViewModel.ColumnWidthChanged -= OnRecipeIngredientTargetGridColumnWidthChanged;

        RecipeIngredientPhysicalGridViewModel.CustomAction -= OnCustomAction;
        RecipeIngredientPhysicalGridViewModel.ColumnVisibilityChanged -= OnRecipeIngredientPhysicalVisibilityChanged;
        RecipeIngredientPhysicalGridViewModel.ColumnWidthChanged -= OnRecipeIngredientPhysicalGridColumnWidthChanged;
    }

    /// <summary>
    /// Shall be true if some is edited.
    /// </summary>
    public bool IsValidState() => State != EditRecipeViewModelState.Undefined;

    #endregion Internals

    #region EH/Methods

    /// <summary>
    /// Returns the actual presented grid.
    /// </summary>
    public GenericGridViewModel<IngredientUiModel<JobRecipeIngredient>> GetActualGridViewModel()
    {
        // Undefined throws instead of returning null, so GetEdited, AddIngredient,
        // RemoveIngredientAsync and cell edits all need an initialized state.
        switch(State)
        {
            case EditRecipeViewModelState.Undefined:
                throw new InvalidOperationException($"Invalid state. '{State}'");
            case EditRecipeViewModelState.Target:
                return RecipeIngredientTargetGridViewModel;
            case EditRecipeViewModelState.Physical:
                return RecipeIngredientPhysicalGridViewModel;
            case EditRecipeViewModelState.PredictionNoBatchAddition:
                return RecipeIngredientNoBatchGridViewModel;
            case EditRecipeViewModelState.PredictionWithBatchAddition:
                return RecipeIngredientWithBatchGridViewModel;
            default:
                throw new ArgumentOutOfRangeException(nameof(State), State, "Unknown state in retrieve recipe.");
        }
    }

    /// <summary>
    /// Returns the collection of the ingredients added by operator.
    /// </summary>
    public List<JobRecipeIngredient> GetEdited()
    {
        // Rows are ordered by Sequence. Target and Physical return each row's physical ingredient,
        // both prediction states return the predicted one, and rows lacking it are left out of the
        // result.
        var allEdited = GetActualGridViewModel()
            .Options
            .data
            .OrderBy(i => i.Sequence);

        IEnumerable<JobRecipeIngredient> edited;

        switch(State)
        {
            case EditRecipeViewModelState.Target:
            case EditRecipeViewModelState.Physical:
                edited = allEdited.Select(i => i.PhysicalSampleIngredient);

                break;
            case EditRecipeViewModelState.PredictionNoBatchAddition:
            case EditRecipeViewModelState.PredictionWithBatchAddition:
                edited = allEdited.Select(i => i.PredictedSampleIngredient);

                break;
            default:
                throw new InvalidOperationException("Supposedly unreachable case encountered");
        }

        return edited.Where(i => i != null).ToList();
    }

    private async Task ClearIngredientsAsync()
    {
        // The OIDs are copied into an array first because each RemoveIngredientAsync call removes
        // rows from the collection read here. Each removal takes and releases the semaphore on its
        // own.
        var ingredientOids = GetEdited()
            .Where(i => i != null)
            .Select(i => i.IngredientOid)
            .ToArray();

        foreach(var ingredientOid in ingredientOids)
        {
            await RemoveIngredientAsync(ingredientOid).ConfigureAwait(false);
        }
    }

    private void OnAdditionalIngredientsGridColumnWidthChanged(object sender, ColumnWidthChangedEventArgs eventArgs)
    {
        // Accepts "*" or a positive whole number together with a column name, so "0", "-5" or
        // "auto" are ignored. A star is stored unchanged, and a number is converted with
        // GetColumnWidthRatio against the grid width and stored only when that conversion
        // succeeds.
        if(eventArgs.Width != "*" && (!int.TryParse(eventArgs.Width, out var width) || width <= 0 || string.IsNullOrEmpty(eventArgs.ColumnDefinitonName)))
        {
            return;
        }

        if(eventArgs.Width == "*")
        {
            Settings.EditRecipeSettingsModel.AdditionalIngredientColumnWidths[eventArgs.ColumnDefinitonName] = eventArgs.Width; // '*' needed as is for the grid ordering to work properly.
            return;
        }

        if(UiGridConversionService.GetColumnWidthRatio(eventArgs.Width, eventArgs.Gridwidth, out var columnWidthInPercentOfGridWidthSetting))
        {
            Settings.EditRecipeSettingsModel.AdditionalIngredientColumnWidths[eventArgs.ColumnDefinitonName] = BaseGridViewModel.GetColumnSettingsWidthString(columnWidthInPercentOfGridWidthSetting);
        }
    }

    private void OnRecipeIngredientPhysicalGridColumnWidthChanged(object sender, ColumnWidthChangedEventArgs eventArgs)
    {
        // Same checks and conversion as the additional-ingredient handler; the result goes to the
        // physical grid's widths, which InitGridSettings reapplies on the next initialization.
        if(eventArgs.Width != "*" && (!int.TryParse(eventArgs.Width, out var width) || width <= 0 || string.IsNullOrEmpty(eventArgs.ColumnDefinitonName)))
        {
            return;
        }

        if(eventArgs.Width == "*")
        {
            Settings.EditRecipeSettingsModel.RecipeIngredientPhysicalColumnWidths[eventArgs.ColumnDefinitonName] = eventArgs.Width; // '*' needed as is for the grid ordering to work properly.
            return;
        }

        if(UiGridConversionService.GetColumnWidthRatio(eventArgs.Width, eventArgs.Gridwidth, out var columnWidthInPercentOfGridWidthSetting))
        {
            Settings.EditRecipeSettingsModel.RecipeIngredientPhysicalColumnWidths[eventArgs.ColumnDefinitonName] = BaseGridViewModel.GetColumnSettingsWidthString(columnWidthInPercentOfGridWidthSetting);
        }
    }

    private void OnRecipeIngredientNoBatchGridColumnWidthChanged(object sender, ColumnWidthChangedEventArgs eventArgs)
    {
        // Same rules as the other width handlers, written to the no-batch grid's widths.
        if(eventArgs.Width != "*" && (!int.TryParse(eventArgs.Width, out var width) || width <= 0 || string.IsNullOrEmpty(eventArgs.ColumnDefinitonName)))
        {
            return;
        }

        if(eventArgs.Width == "*")
        {
            Settings.EditRecipeSettingsModel.RecipeIngredientNoBatchColumnWidths[eventArgs.ColumnDefinitonName] = eventArgs.Width; // '*' needed as is for the grid ordering to work properly.
            return;
        }

        if(UiGridConversionService.GetColumnWidthRatio(eventArgs.Width, eventArgs.Gridwidth, out var columnWidthInPercentOfGridWidthSetting))
        {
            Settings.EditRecipeSettingsModel.RecipeIngredientNoBatchColumnWidths[eventArgs.ColumnDefinitonName] = BaseGridViewModel.GetColumnSettingsWidthString(columnWidthInPercentOfGridWidthSetting);
        }
    }

    private void OnRecipeIngredientTargetGridColumnWidthChanged(object sender, ColumnWidthChangedEventArgs eventArgs)
    {
        // Same rules as the other width handlers, written to the target grid's widths.
        if(eventArgs.Width != "*" && (!int.TryParse(eventArgs.Width, out var width) || width <= 0 || string.IsNullOrEmpty(eventArgs.ColumnDefinitonName)))
        {
            return;
        }

        if(eventArgs.Width == "*")
        {
            Settings.EditRecipeSettingsModel.RecipeIngredientTargetColumnWidths[eventArgs.ColumnDefinitonName] = eventArgs.Width; // '*' needed as is for the grid ordering to work properly.
            return;
        }

        if(UiGridConversionService.GetColumnWidthRatio(eventArgs.Width, eventArgs.Gridwidth, out var columnWidthInPercentOfGridWidthSetting))
        {
            Settings.EditRecipeSettingsModel.RecipeIngredientTargetColumnWidths[eventArgs.ColumnDefinitonName] = BaseGridViewModel.GetColumnSettingsWidthString(columnWidthInPercentOfGridWidthSetting);
        }
    }

    private void OnRecipeIngredientWithBatchGridColumnWidthChanged(object sender, ColumnWidthChangedEventArgs eventArgs)
    {
        // Same rules as the other width handlers, written to the with-batch grid's widths.
        if(eventArgs.Width != "*" && (!int.TryParse(eventArgs.Width, out var width) || width <= 0 || string.IsNullOrEmpty(eventArgs.ColumnDefinitonName)))
        {
            return;
        }

        if(eventArgs.Width == "*")
        {
            Settings.EditRecipeSettingsModel.RecipeIngredientWithBatchColumnWidths[eventArgs.ColumnDefinitonName] = eventArgs.Width; // '*' needed as is for the grid ordering to work properly.
            return;
        }

        if(UiGridConversionService.GetColumnWidthRatio(eventArgs.Width, eventArgs.Gridwidth, out var columnWidthInPercentOfGridWidthSetting))
        {
            Settings.EditRecipeSettingsModel.RecipeIngredientWithBatchColumnWidths[eventArgs.ColumnDefinitonName] = BaseGridViewModel.GetColumnSettingsWidthString(columnWidthInPercentOfGridWidthSetting);
        }
    }

    private void OnAdditionalIngredientVisibilityChanged(object sender, ColumnVisibilityChangedEventArgs args)
    {
        // Stores the opposite of the column definition's visible flag as read here. A column name
        // not found in this grid is ignored.
        var columnDefinition = AdditionalIngredientGridViewModel.Options.columnDefs.FirstOrDefault(colDef => colDef.name == args.ColumnDefinitonName);

        if(columnDefinition != null)
        {
            Settings.EditRecipeSettingsModel.AdditionalIngredientColumnVisibility[columnDefinition.name] = !columnDefinition.visible; //Property is already updated
        }
    }

    private void OnRecipeIngredientPhysicalVisibilityChanged(object sender, ColumnVisibilityChangedEventArgs args)
    {
        // Same rule for the physical grid; InitGridSettings reads these entries back for that grid
        // alone.
        var columnDefinition = RecipeIngredientPhysicalGridViewModel.Options.columnDefs.FirstOrDefault(colDef => colDef.name == args.ColumnDefinitonName);

        if(columnDefinition != null)
        {
            Settings.EditRecipeSettingsModel.RecipeIngredientPhysicalColumnVisibility[columnDefinition.name] = !columnDefinition.visible; //Property is already updated
        }
    }

    private void OnRecipeIngredientTargetVisibilityChanged(object sender, ColumnVisibilityChangedEventArgs args)
    {
        // Same rule for the target grid. These entries are applied to all four ingredient grids in
        // InitializeAsync before each grid's own settings.
        var columnDefinition = RecipeIngredientTargetGridViewModel.Options.columnDefs.FirstOrDefault(colDef => colDef.name == args.ColumnDefinitonName);

        if(columnDefinition != null)
        {
            Settings.EditRecipeSettingsModel.RecipeIngredientTargetColumnVisibility[columnDefinition.name] = !columnDefinition.visible; //Property is already updated
        }
    }

    private void OnRecipeIngredientNoBatchVisibilityChanged(object sender, ColumnVisibilityChangedEventArgs args)
    {
        // Same rule for the no-batch prediction grid.
        var columnDefinition = RecipeIngredientNoBatchGridViewModel.Options.columnDefs.FirstOrDefault(colDef => colDef.name == args.ColumnDefinitonName);

        if(columnDefinition != null)
        {
            Settings.EditRecipeSettingsModel.RecipeIngredientNoBatchColumnVisibility[columnDefinition.name] = !columnDefinition.visible; //Property is already updated
        }
    }

    private void OnRecipeIngredientWithBatchVisibilityChanged(object sender, ColumnVisibilityChangedEventArgs args)
    {
        // Same rule for the with-batch prediction grid.
        var columnDefinition = RecipeIngredientWithBatchGridViewModel.Options.columnDefs.FirstOrDefault(colDef => colDef.name == args.ColumnDefinitonName);

        if(columnDefinition != null)
        {
            Settings.EditRecipeSettingsModel.RecipeIngredientWithBatchColumnVisibility[columnDefinition.name] = !columnDefinition.visible; //Property is already updated
        }
    }

    private void OnCustomAction(object sender, CustomActionEventHandlerArgs args)
    {
        try
        {
            // Actions containing "after-cell-edit:" carry the edited property name after the last
            // colon. For example, "after-cell-edit:PhysicalAmountInUserUnits" yields
            // PhysicalAmountInUserUnits.
            if(args.ActionName.Contains("after-cell-edit:"))
            {
                var propertyName = args.ActionName.Split(':')?.LastOrDefault() ?? "";
                Task.Run(() => { UpdateIngredientAmount(args.Oid, args.Value, propertyName); }); // no await needed; "fire and forget" intended.
            }

            // The remaining action names are matched exactly. Each case hands its work to a pool
            // thread so the grid event returns at once, and the try block covers only the
            // dispatch.
            switch(args.ActionName)
            {
                case "add-ingredient":
                    Task.Run(() => AddIngredientCommand.Execute(args.Oid)); // no await needed; "fire and forget" intended.
                    break;
                case "remove-button":
                    Task.Run(() => RemoveIngredientCommand.Execute(args.Oid)); // no await needed; "fire and forget" intended.
                    break;
                case "editable-cell-value-changed":
                    Task.Run(() => { ManualRecipeEditChanged?.Invoke(new ManualRecipeEditChangedEventArgs()); }); // no await needed; "fire and forget" intended.
                    break;
                case "editable-checkbox-ingredient-ui-cell-value-changed":
                    Task.Run(() =>
                    {
                        // The toggle comes before the event so the owner sees the new fix state.
                        ToggleIngredientFixProperty(args);
                        ManualRecipeEditChanged?.Invoke(new ManualRecipeEditChangedEventArgs());
                    }); // no await needed; "fire and forget" intended.
                    break;
                default:
                    logger.DebugFormat("Unknown command '{0}' encountered for recipe edit.", args.Oid);
                    break;
            }
        }
        catch(Exception e)
        {
            ShowErrorAndLogDetails(logger, e);
        }
    }

    private void ToggleIngredientFixProperty(CustomActionEventHandlerArgs args)
    {
        // Looks up the edited ingredient with the row's ingredient OID, which in prediction states
        // is the predicted ingredient, and flips its IsFixed flag. No match leaves everything
        // unchanged.
        var ingredientToEdit = GetEdited()
            .FirstOrDefault(i => i.IngredientOid == args.Oid);

        if(ingredientToEdit != null)
        {
            ingredientToEdit.IsFixed = !ingredientToEdit.IsFixed;
        }
    }

    private async Task LoadAsync()
    {
        var waitSuccess = false;

        try
        {
            // A second load while any operation holds the slot is logged and dropped, not queued.
            // Undefined state throws and is reported by the catch block.
            if(Loading)
            {
                logger.Debug("Already loading... please wait until previous request is finished.");
                return;
            }

            if(State == EditRecipeViewModelState.Undefined)
            {
                throw new InvalidOperationException($"Wrong state! '{State}'.");
            }

            // Waits without a timeout. If the token is cancelled the wait throws, waitSuccess
            // stays false and the finally block releases nothing.
            waitSuccess = await semaphoreSlim.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);
            OnPropertyChanged(nameof(Loading));

            await SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken).ConfigureAwait(false);

            // Opens the recipe selection with OnResultSelectedAsync as callback, and the slot
            // stays taken until SelectRecipeAsync returns.
            await libraryUiService.SelectRecipeAsync(this, OnResultSelectedAsync, null, RamphastosCancellationToken).ConfigureAwait(false);
        }
        catch(Exception e)
        {
            ShowErrorAndLogDetails(logger, e);
        }
        finally
        {
            // Released only when it was acquired, so an early return or a failed wait never frees
            // a slot owned by another operation.
            if(waitSuccess)
            {
                semaphoreSlim.Release();
            }

            OnPropertyChanged(nameof(Loading));
        }
    }

    /// <summary>
    /// Sets additional ingredient buttons to enabled.
    /// </summary>
    public void SetAdditionalIngredientButtons(bool newAdditionalIngredientButtonsDisabled)
    {
        AdditionalIngredientButtonsDisabled = newAdditionalIngredientButtonsDisabled;
    }

    /// <summary>
    /// Event handler.
    /// </summary>
    public async Task OnResultSelectedAsync(object sender, ElementSelectedEventArgsGeneric<IPreviewElement> elementSelectedEventArgsGeneric)
    {
        // Only the first selected element is used; an empty selection is reported with the invalid
        // warning.
        var iPreviewElement = elementSelectedEventArgsGeneric.Elements?.FirstOrDefault();

        if(iPreviewElement == null)
        {
            logger.Error("No result selected!");
            CreateWarningToastrInternal(LiteralsResx.INVALID);
            return;
        }

        // The loaded element must be a Recipe with a LastSequenceResult; anything else is reported
        // as invalid.
        var result = (await dataBrowserBizService.LoadElementAsync(iPreviewElement, RamphastosCancellationToken).ConfigureAwait(false) as Recipe)?.LastSequenceResult;

        if(result == null)
        {
            logger.Error("No result selected!");
            CreateWarningToastrInternal(LiteralsResx.INVALID);
            return;
        }

        // When no colorant set is known yet, the result's own set is looked up, with Guid.Empty
        // when the result names none.
        if(colorantSetForRecipe == null)
        {
            colorantSetForRecipe = await colorantSetWithoutCalibrationSamplesCache.GetColorantSetByOidAsync(result.ColorantSetOid ?? Guid.Empty, RamphastosCancellationToken).ConfigureAwait(false);

            if(colorantSetForRecipe == null)
            {
                logger.Error("No ColorantSet available!");
                CreateWarningToastrInternal(LiteralsResx.INVALID);
                return;
            }
        }

        // A result whose colorant set differs from the one being edited is refused with the mixing
        // warning, and nothing is changed.
        if(result.ColorantSetOid != colorantSetForRecipe.Oid)
        {
            logger.WarnFormat("Wrong ColorantSet '{0}' for the selected result '{1}'.", colorantSetForRecipe?.Oid, result.Oid);
            CreateWarningToastrInternal(LiteralsResx.DetectedMixingOfColorantSets);
            return;
        }

        if(ResultLoaded != null)
        {
            await ResultLoaded.Invoke(new ResultLoadedEventArgs(result)).ConfigureAwait(false);
        }
        else
        {
            // Without a ResultLoaded handler, the result's batch is calculated against a partial
            // formulation for its coating type and turned into a job recipe. The current mode is
            // then rebuilt around that recipe.
            var formulation = formulationService.CreatePartialFormulation(colorantSetForRecipe, result.CalculationParameters.CoatingTypeEnum);
            formulationService.CalculateBatch(formulation, result);

            var recipe = jobMeasurementRecipeFactory.CreateFromPhysicalOrPredicted(result.ToCQResult(sumLimitsFactory));

            await ReInitAsync(recipe).ConfigureAwait(false);

            ManualRecipeEditChanged?.Invoke(new ManualRecipeEditChangedEventArgs());
        }
    }

    /// <summary>
    /// Rebuilds the current mode around a new recipe. Physical treats it as the new physical recipe
    /// and keeps the old physical one as the last physical; a rebuild around the edited physical
    /// recipe itself keeps the last physical. Prediction treats it as the new
    /// predicted recipe. Target ignores it and reloads the stored target.
    /// </summary>
    private async Task ReInitAsync(JobMeasurementRecipe newRecipe)
    {
        switch(State)
        {
            case EditRecipeViewModelState.Undefined:
                throw new InvalidOperationException("Invalid state to retrieve recipe.");
            case EditRecipeViewModelState.Physical:
                // For example, loading result R in Physical state gives physical R and last
                // physical the previous recipePhysical. UpdateSolventAsync passes recipePhysical
                // itself, so recipeLastPhysical is kept.
                await InitializeEditPhysicalAsync(allIngredients, recipeTarget, colorantSetForRecipe, newRecipe, ReferenceEquals(newRecipe, recipePhysical) ? recipeLastPhysical : recipePhysical, settings).ConfigureAwait(false);
                break;
            case EditRecipeViewModelState.Target:
                // The new recipe is not used here; any change written into recipeTarget by the
                // calling update is shown because the grids are rebuilt from it.
                await InitializeEditTargetAsync(allIngredients, recipeTarget, colorantSetForRecipe, settings).ConfigureAwait(false);
                break;
            case EditRecipeViewModelState.PredictionNoBatchAddition:
            case EditRecipeViewModelState.PredictionWithBatchAddition:
                await InitializeEditPredictionAsync(allIngredients, recipeTarget, colorantSetForRecipe, recipePhysical, newRecipe, settings).ConfigureAwait(false);
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(State), State, "Unknown state in retrieve recipe.");
        }
    }

    /// <summary>
    /// Creates warning toastr with given <paramref name="message" />.
    /// </summary>
    /// <param name="message">The message to be displayed.</param>
    private void CreateWarningToastrInternal(string message)
    {
        // The toast title is the module name the white-label service returns for ColorQuality.
        CreateToastr(message, whiteLabelService.ModuleName(ColibriModule.ColorQuality),
            ToastModel.ToastrTypeEnum.Warning, ToastModel.ToastrMessageTypeEnum.Html);
    }

    private async Task AddIngredientAsync(Guid ingredientOid)
    {
        var waitSuccess = false;

        try
        {
            // Unlike the solvent and amount updates, this waits for the slot instead of checking
            // Loading, so an add requested during a load is carried out after the load finishes.
            waitSuccess = await semaphoreSlim.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);

            // The additional grid is searched by ingredient OID or row Oid, so the client may send
            // either.
            var found = AdditionalIngredientGridViewModel
                .Options
                .data
                .FirstOrDefault(i => i.IngredientOid == ingredientOid || i.Oid == ingredientOid);

            if(found?.GetIngredient() == null)
            {
                logger.WarnFormat("Could not find ingredient with OID '{0}' to add.", ingredientOid);
                CreateWarningToastrInternal(LiteralsResx.INVALID);
                return;
            }

            IngredientUiModel<JobRecipeIngredient> ingredientToBeAdded;

            switch(State)
            {
                case EditRecipeViewModelState.Physical:
                    ingredientToBeAdded = CreatePhysicalIngredientUiModel(found.GetIngredient(), null);
                    break;
                case EditRecipeViewModelState.Undefined:
                    throw new InvalidOperationException("Invalid state!");
                case EditRecipeViewModelState.Target:
                    ingredientToBeAdded = CreateTargetIngredientUiModel(found.GetIngredient());
                    break;
                case EditRecipeViewModelState.PredictionNoBatchAddition:
                case EditRecipeViewModelState.PredictionWithBatchAddition:
                    // In prediction states the new row is paired with the physical grid's
                    // ingredient of the same OID when there is one.
                    var correspondingPhysicalUiModel =
                        RecipeIngredientPhysicalGridViewModel
                            .Options
                            .data
                            .FirstOrDefault(i => i.IngredientOid == found.IngredientOid);
                    ingredientToBeAdded = CreatePredictedIngredientUiModel(correspondingPhysicalUiModel?.PhysicalSampleIngredient, found.GetIngredient());
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(State), State, "Unknown state in retrieve recipe.");
            }

            AddIngredient(ingredientToBeAdded);
        }
        catch(OperationCanceledException e)
        {
            // Cancellation is logged at debug level only; other errors are shown to the user.
            logger.Debug(e);
        }
        catch(Exception e)
        {
            ShowErrorAndLogDetails(logger, e);
        }
        finally
        {
            if(waitSuccess)
            {
                semaphoreSlim.Release();
            }

            OnPropertyChanged(nameof(Loading));
        }
    }

    private void AddIngredient(IngredientUiModel<JobRecipeIngredient> ingredientToBeAdded)
    {
        if(ingredientToBeAdded == null)
        {
            throw new ArgumentNullException(nameof(ingredientToBeAdded));
        }

        // Whichever ingredient is present, the physical one first, has its amounts zeroed and its
        // gravimetric content copied from the edited recipe's ingredient with the same OID, or 0
        // if none matches. It is then attached to the edited recipe.
        if(ingredientToBeAdded.PhysicalSampleIngredient != null)
        {
            ingredientToBeAdded.PhysicalSampleIngredient.SetAllAmountsToZero();
            ingredientToBeAdded.PhysicalSampleIngredient.GravimetricContent = TryGetActualEditedRecipe()?.Ingredients?
                .FirstOrDefault(i => i.IngredientOid == ingredientToBeAdded.IngredientOid)?.GravimetricContent ?? 0;
            ingredientToBeAdded.PhysicalSampleIngredient.SetJobMeasurementRecipe(TryGetActualEditedRecipe());
        }
        else if(ingredientToBeAdded.PredictedSampleIngredient != null)
        {
            ingredientToBeAdded.PredictedSampleIngredient.SetAllAmountsToZero();
            ingredientToBeAdded.PredictedSampleIngredient.GravimetricContent = TryGetActualEditedRecipe()?.Ingredients?
                .FirstOrDefault(i => i.IngredientOid == ingredientToBeAdded.IngredientOid)?.GravimetricContent ?? 0;
            ingredientToBeAdded.PredictedSampleIngredient.SetJobMeasurementRecipe(TryGetActualEditedRecipe());
        }

        lock(actualGridLockObject)
        {
            // Existing rows are ordered against recipePhysical and the collection is refilled,
            // with the new row last and Sequence equal to the new count. For example, three rows
            // before the add give the new row Sequence 4.
            var physical = GetActualGridViewModel().Options.data.ToList();
            var ordered = IngredientUiModelOrder<JobRecipeIngredient>
                .Order(physical, recipePhysical);

            GetActualGridViewModel().Options.data.Clear();

            ordered.Add(ingredientToBeAdded);
            ingredientToBeAdded.Sequence = ordered.Count;

            GetActualGridViewModel().Options.data.AddRange(ordered);
            GetActualGridViewModel().TriggerOptionsChanged(); // triggering a "move up" for the added row ...
        }

        // Rebuilt afterwards so the added ingredient disappears from the additional grid.
        UpdateAvailableIngredientsGrid();
    }

    /// <summary>
    /// The recipe that amount and parameter changes are written to can differ from the grid being
    /// shown. Physical edits and both prediction states write to recipePhysical. Undefined yields
    /// null, and callers treat that as "nothing to edit".
    /// </summary>
    private JobMeasurementRecipe? TryGetActualEditedRecipe()
    {
        switch(State)
        {
            case EditRecipeViewModelState.Undefined:
                return null;
            case EditRecipeViewModelState.Target:
                return recipeTarget;
            // In Physical state the last physical recipe is only shown for comparison and is never
            // edited.
            case EditRecipeViewModelState.Physical:
            case EditRecipeViewModelState.PredictionNoBatchAddition:
            case EditRecipeViewModelState.PredictionWithBatchAddition:
                return recipePhysical;
            default:
                throw new ArgumentOutOfRangeException(nameof(State), State, "Unknown state in retrieve recipe.");
        }
    }

    private void UpdateAvailableIngredientsGrid()
    {
        // The additional grid is rebuilt from scratch with every entry of allIngredients whose OID
        // is not among the edited ingredients. Stored visibility is reapplied first, and each
        // stored key must name one of its columns because First throws otherwise.
        var ingredientOids = new HashSet<Guid>(GetEdited().Where(i => i != null).Select(i => i.IngredientOid));

        foreach(var visibilitySetting in settings.EditRecipeSettingsModel.AdditionalIngredientColumnVisibility)
        {
            AdditionalIngredientGridViewModel.Options.columnDefs!.First(i => i.name == visibilitySetting.Key).visible = visibilitySetting.Value;
        }

        AdditionalIngredientGridViewModel.Options.data.Clear();
        AdditionalIngredientGridViewModel.Options.data.AddRange(CreateAdditionalIngredientUiModel(allIngredients.Where(i => !ingredientOids.Contains(i.IngredientOid))));

        AdditionalIngredientGridViewModel.TriggerOptionsChanged();
    }

    /// <summary>
    /// Removes an ingredient from the edited recipe.
    /// </summary>
    private async Task RemoveIngredientAsync(Guid ingredientOid)
    {
        var waitSuccess = false;

        try
        {
            // Waits for the slot like adding does, so removals queue behind a running operation
            // instead of being dropped.
            waitSuccess = await semaphoreSlim.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);

            var gridViewModel = GetActualGridViewModel();

            var ingredientInGrid = gridViewModel
                .Options
                .data
                .FirstOrDefault(i => i.IngredientOid == ingredientOid || i.Oid == ingredientOid);

            if(ingredientInGrid == null)
            {
                logger.ErrorFormat("Could not find ingredient with OID '{0}' in ColorantSet.", ingredientOid);
                return;
            }

            // Only the physical ingredient's amounts are zeroed. In prediction states the
            // predicted ingredient leaves together with the row, and since three grids share the
            // collection the row disappears from all of them.
            ingredientInGrid.PhysicalSampleIngredient?.SetAllAmountsToZero();
            gridViewModel.Options.data.Remove(ingredientInGrid);
            gridViewModel.TriggerOptionsChanged();

            // Rebuilt so the removed ingredient becomes selectable again in the additional grid.
            UpdateAvailableIngredientsGrid();
        }
        catch(OperationCanceledException oce)
        {
            logger.Debug(oce);
        }
        catch(Exception e)
        {
            ShowErrorAndLogDetails(logger, e);
        }
        finally
        {
            if(waitSuccess)
            {
                semaphoreSlim.Release();
            }

            OnPropertyChanged(nameof(Loading));
        }
    }

    private List<AdditionalIngredientUiModel<JobRecipeIngredient>> CreateAdditionalIngredientUiModel(IEnumerable<JobRecipeIngredient> ingredients)
    {
        var retVal = new List<AdditionalIngredientUiModel<JobRecipeIngredient>>();

        // Each ingredient gets a new row model wrapping the ingredient object itself.
        foreach(var ingredient in ingredients)
        {
            retVal.Add(CreateAdditionalIngredientUiModel(ingredient));
        }

        return retVal;
    }

    private AdditionalIngredientUiModel<JobRecipeIngredient> CreateAdditionalIngredientUiModel(JobRecipeIngredient ingredient)
    {
        var retVal = new AdditionalIngredientUiModel<JobRecipeIngredient>(ingredient);

        return retVal;
    }

    private IngredientUiModel<JobRecipeIngredient> CreateTargetIngredientUiModel(JobRecipeIngredient targetIngredient)
    {
        return CreateIngredientUiModel(targetIngredient, null, null);
    }

    private IngredientUiModel<JobRecipeIngredient> CreatePhysicalIngredientUiModel(JobRecipeIngredient physicalIngredient, JobRecipeIngredient? lastPhysicalIngredient)
    {
        return CreateIngredientUiModel(physicalIngredient, null, lastPhysicalIngredient);
    }

    private IngredientUiModel<JobRecipeIngredient> CreatePredictedIngredientUiModel(JobRecipeIngredient? physicalIngredient, JobRecipeIngredient? predictedIngredient)
    {
        // When the predicted ingredient is missing but a physical one exists, the factory creates
        // the predicted one from the physical one. When both are null the row has neither.
        if(predictedIngredient == null && physicalIngredient != null)
        {
            predictedIngredient = jobRecipeIngredientFactory.Create(physicalIngredient);
        }

        return CreateIngredientUiModel(physicalIngredient, predictedIngredient, null);
    }

    /// <summary>
    /// Rows take the current AmountType, NumDigitsFormulation and BatchCorrectionMode, so the
    /// colorant set and recipePhysical of the running mode must already be stored when a row is
    /// made.
    /// </summary>
    private IngredientUiModel<JobRecipeIngredient> CreateIngredientUiModel(
        JobRecipeIngredient? physicalIngredient,
        JobRecipeIngredient? predictedIngredient,
        JobRecipeIngredient? lastPhysicalIngredient
    ) => new(physicalIngredient, predictedIngredient, AmountType, NumDigitsFormulation, BatchCorrectionMode, lastPhysicalIngredient);

    private async Task ResetAsync()
    {
        // Each mode is rebuilt from the recipes kept in the fields. Target reloads recipeTarget,
        // Physical starts a new physical recipe from the target and keeps the last physical one,
        // the prediction states start a new prediction from recipePhysical, and Undefined does
        // nothing.
        switch(State)
        {
            case EditRecipeViewModelState.Target:
                await InitializeEditTargetAsync(allIngredients, recipeTarget, colorantSetForRecipe, settings).ConfigureAwait(false);
                break;
            case EditRecipeViewModelState.Physical:
                await InitializeEditPhysicalAsync(allIngredients, recipeTarget, colorantSetForRecipe, jobMeasurementRecipeFactory.Create(recipeTarget), recipeLastPhysical, settings).ConfigureAwait(false);
                break;
            case EditRecipeViewModelState.PredictionNoBatchAddition:
            case EditRecipeViewModelState.PredictionWithBatchAddition:
                await InitializeEditPredictionAsync(allIngredients, recipeTarget, colorantSetForRecipe, recipePhysical, jobMeasurementRecipeFactory.Create(recipePhysical), settings).ConfigureAwait(false);
                break;
            case EditRecipeViewModelState.Undefined:
                return;
            default:
                throw new ArgumentOutOfRangeException(nameof(State), State, "Unknown state in retrieve recipe.");
        }
    }

    /// <summary>
    /// Applies changed thickness definition.
    /// </summary>
    /// <param name="thicknessDefinitionChangedEventArgs">The event with the thickness definition changed.</param>
    private async Task ThicknessDefinitionChangedAsync(ThicknessDefinitionChangedEventArgs thicknessDefinitionChangedEventArgs)
    {
        var thicknessDefinition = thicknessDefinitionChangedEventArgs.ThicknessDefinition;

        var recipeToEdit = TryGetActualEditedRecipe();

        if(recipeToEdit == null)
        {
            return;
        }

        // Missing thickness values count as relative thickness 1. Moving from none to a definition
        // with 1.2 converts from 1 to 1.2, while clearing a definition whose thickness is 1 leaves
        // the amounts as they are.
        var oldThicknessDefinition = recipeToEdit.FormulationParameters?.ThicknessDefinitionRelativeThickness ?? 1d;
        var newThicknessDefinition = thicknessDefinition?.RelativeThickness ?? 1d;

        // A chosen definition is copied into the formulation parameters. Clearing it removes the
        // definition from the parameters, with 1d passed as relative thickness.
        if(thicknessDefinition != null && recipeToEdit.FormulationParameters != null)
        {
            recipeToEdit.FormulationParameters = CQFormulationParameters
                .WithThicknessDefinition(
                    recipeToEdit.FormulationParameters,
                    thicknessDefinition?.Oid ?? Guid.Empty,
                    thicknessDefinition?.Id ?? "",
                    thicknessDefinition?.Name ?? "",
                    thicknessDefinition?.Info ?? "",
                    thicknessDefinition?.UnitEnum.ToCQTHICKNESS_UNITEnum() ?? ThicknessUnit.Default().UnitEnum.ToCQTHICKNESS_UNITEnum(),
                    thicknessDefinition?.PrintProcessEnum.ToCQPrintProcessEnum() ?? PrintProcess.Default().Enum.ToCQPrintProcessEnum(),
                    thicknessDefinition?.ModeEnum.ToCQThicknessDefinitionModeEnum() ?? ThicknessDefinitionModeEnum.Automatic.ToCQThicknessDefinitionModeEnum(),
                    thicknessDefinition?.ColorantSetOid ?? Guid.Empty,
                    thicknessDefinition?.RelativeThickness ?? 1d
                );
        }
        else if(recipeToEdit.FormulationParameters != null)
        {
            recipeToEdit.FormulationParameters = CQFormulationParameters
                .WithoutThicknessDefinition(recipeToEdit.FormulationParameters, 1d);
        }

        await UpdateInkFilmThicknessAsync(oldThicknessDefinition, newThicknessDefinition).ConfigureAwait(false);
    }

    private async Task UpdateInkFilmThicknessAsync(double relativeInkFilmThicknessFrom, double relativeInkFilmThicknessTo)
    {
        if(colorantSetForRecipe == null)
        {
            logger.Warn("Missing ColorantSet.");
            return;
        }

        // Checked before waiting, so when this runs inside an operation that already holds the
        // slot, such as InitializeAsync during a rebuild, it returns at once instead of waiting on
        // the one-slot semaphore.
        if(Loading)
        {
            logger.Debug("Loading in progress.");
            return;
        }

        var editedRecipe = TryGetActualEditedRecipe();

        if(editedRecipe == null)
        {
            logger.Debug("No recipe edited.");
            return;
        }

        // From and to values within 1e-7 count as equal, and nothing is recomputed.
        if(Math.Abs(relativeInkFilmThicknessFrom - relativeInkFilmThicknessTo) < 0.0000001)
        {
            return;
        }

        var waitSuccess = false;

        try
        {
            waitSuccess = await semaphoreSlim.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);
            OnPropertyChanged(nameof(Loading));

            // The service rescales the edited recipe from the old to the new relative thickness.
            // The view is then rebuilt around that same recipe and its calculation warning is
            // shown.
            jobFormulationService.ChangeInkFilmThickness(editedRecipe, colorantSetForRecipe, relativeInkFilmThicknessFrom,
                relativeInkFilmThicknessTo, null);

            if(allIngredients != null)
            {
                await ReInitAsync(editedRecipe).ConfigureAwait(false);
            }

            Warning = BuildWarningString(editedRecipe.SeWarning);
        }
        catch(OperationCanceledException oce)
        {
            logger.Debug(oce);
        }
        catch(Exception e)
        {
            ShowErrorAndLogDetails(logger, e);
        }
        finally
        {
            if(waitSuccess)
            {
                semaphoreSlim.Release();
            }

            OnPropertyChanged(nameof(Loading));
        }
    }

    private static string BuildWarningString(string? seWarning)
    {
        // Null or empty input gives an empty string.
        if(string.IsNullOrEmpty(seWarning))
        {
            return "";
        }

        // Pairs are written back to back with no separator, so pairs (A, 1) and (B, 2) give "A:
        // '1'.B: '2'.".
        var kvu = KeyValuePairs.FromSerialString(seWarning);
        var retValBuilder = new StringBuilder();

        foreach(var kvPair in kvu!.LabelValue)
        {
            retValBuilder.Append(kvPair.Label).AppendFormat(": '{0}'.", kvPair.Value);
        }

        return retValBuilder.ToString();
    }

    private async Task UpdateSolventAsync()
    {
        // The colorant set, edited recipe and Loading are checked before the wait, so a call made
        // during another operation is dropped rather than queued.
        if(colorantSetForRecipe == null)
        {
            logger.Warn("Missing ColorantSet.");
            return;
        }

        var editedRecipe = TryGetActualEditedRecipe();

        if(editedRecipe == null)
        {
            logger.Warn("Missing recipe.");
            return;
        }

        if(Loading)
        {
            logger.Debug("Loading in progress."); ;
            return;
        }

        var waitSuccess = false;

        try
        {
            waitSuccess = await semaphoreSlim.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);
            OnPropertyChanged(nameof(Loading));

            // The current viscosity and unit are written into the edited recipe's parameters with
            // a record with-expression. A null unit falls back through
            // ViscosityUnitObject.FromEnumOrDefault, and the service then recomputes the solvent
            // amount from them.
            editedRecipe.FormulationParameters = editedRecipe.FormulationParameters with
            {
                Viscosity = ViscosityInUserUnits,
                ViscosityUnit = ViscosityUnitObject.FromEnumOrDefault(ViscosityUnitEnum).Unit.ToCQVISCOSITY_UNITEnum()
            };

            jobFormulationService.UpdateSolventAmount(editedRecipe, colorantSetForRecipe, null);

            // The rebuild passes the same recipe, so in Physical state the last physical recipe is
            // kept.
            await ReInitAsync(editedRecipe).ConfigureAwait(false);

            Warning = BuildWarningString(editedRecipe.SeWarning);
        }
        catch(OperationCanceledException oce)
        {
            logger.Debug(oce);
        }
        catch(Exception e)
        {
            ShowErrorAndLogDetails(logger, e);
        }
        finally
        {
            if(waitSuccess)
            {
                semaphoreSlim.Release();
            }

            OnPropertyChanged(nameof(Loading));
        }
    }

    private async Task UpdateTotalAmountAsync(double? newTargetAmount)
    {
        // No need to catch exception it is already included in command execution.

        if(newTargetAmount == null)
        {
            return;
        }

        if(colorantSetForRecipe == null)
        {
            return;
        }

        var editedRecipe = TryGetActualEditedRecipe();

        if(editedRecipe == null)
        {
            logger.Debug("No job measurement recipe available in wizard - no update of total amount.");
            return;
        }

        // Checked before waiting, so a total amount change sent during another operation is
        // dropped, not queued.
        if(Loading)
        {
            logger.Debug("Loading in process."); ;
            return;
        }

        var waitSuccess = false;

        try
        {
            waitSuccess = await semaphoreSlim.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);
            OnPropertyChanged(nameof(Loading));

            await SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken).ConfigureAwait(false);

            var grid = GetActualGridViewModel();

            var data = grid?.Options?.data ?? new ImprovedObservableCollection<IngredientUiModel<JobRecipeIngredient>>();

            var currentValue = 0d;

            // Only the amount column the user sees is summed: physical amounts in Target and
            // Physical, predicted amounts without batch addition. With batch addition currentValue
            // stays 0.
            if(State == EditRecipeViewModelState.Physical || State == EditRecipeViewModelState.Target) // displayed current value in grid: physical amounts
            {
                currentValue = data.Sum(i => i.PhysicalAmountInUserUnits);
            }
            else if(State == EditRecipeViewModelState.PredictionNoBatchAddition) // displayed current value in grid: predicted amount
            {
                currentValue = data.Sum(i => i.PredictedAmountInUserUnits);
            }

            // Rows are scaled by target over current. A grid summing 200 with a new target of 100
            // gives 0.5 and halves each amount, while a coefficient outside (1e-7, 1e9), such as
            // the infinity or NaN from a zero sum or a negative target, leaves the rows unscaled.
            var newCoefficient = newTargetAmount.Value / currentValue;
            if(newCoefficient is > 0.0000001 and < 1000000000.0)
            {
                foreach(var ingredientModel in data)
                {
                    if(State == EditRecipeViewModelState.Physical || State == EditRecipeViewModelState.Target)
                    {
                        ingredientModel.PhysicalAmountInUserUnits *= newCoefficient;
                    }
                    else if(State == EditRecipeViewModelState.PredictionNoBatchAddition)
                    {
                        // Without batch addition, the addition amount is scaled together with the
                        // predicted amount.
                        ingredientModel.PredictedAmountInUserUnits *= newCoefficient;
                        ingredientModel.AdditionAmountInUserUnits *= newCoefficient;
                    }
                }
            }

            // The new total goes into the recipe's parameters first, because ScaleToTotalAmount
            // then scales the recipe for the colorant set's amount type.
            editedRecipe.FormulationParameters = CQFormulationParameters.WithAllAmounts(editedRecipe.FormulationParameters, newTargetAmount.Value);

            var amountType = colorantSetForRecipe.GetAmountType();
            jobFormulationService.ScaleToTotalAmount(editedRecipe, amountType);

            grid?.TriggerOptionsChanged();

            await SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken).ConfigureAwait(false);

            TargetAmount = newTargetAmount.Value; // Update of TargetAmount is required BEFORE ReInitialize due to refreshing. Because the old TargetAmount still active due the async task.

            // The rebuild recomputes TargetAmount from the recipe's gravimetric contents, so the
            // shown total ends up as the scaled recipe's sum.
            await ReInitAsync(editedRecipe).ConfigureAwait(false);

            Warning = BuildWarningString(editedRecipe.SeWarning);

            grid?.TriggerOptionsChanged();

            await SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken).ConfigureAwait(false);
        }

        catch(OperationCanceledException oce)
        {
            logger.Debug(oce);
        }
        catch(Exception e)
        {
            ShowErrorAndLogDetails(logger, e);
        }
        finally
        {
            if(waitSuccess)
            {
                semaphoreSlim.Release();
            }

            OnPropertyChanged(nameof(Loading));
            // TargetAmount is announced even after a failure or cancellation, so the client reads
            // back the stored value.
            OnPropertyChanged(nameof(TargetAmount));
            await SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken).ConfigureAwait(false);
        }
    }

    private async Task UpdatePollingOfTotalAmountWithIngredientAmountTask()
    {
        var waitTime = TimeSpan.FromMilliseconds(500);
        var ct = RamphastosCancellationToken;

        while(!ct.IsCancellationRequested)
        {
            // Each pass waits half a second first, so the first check happens about 500 ms after
            // construction.
            await SleepService.WaitAsync(waitTime, ct).ConfigureAwait(false);

            var waitSuccess = false;

            try
            {
                // Passes are skipped while nothing is edited or another operation holds the slot.
                // continue still runs the finally block, where waitSuccess is false and nothing is
                // released.
                if(!IsValidState() || Loading)
                {
                    // Do nothing as the state is invalid or something is loading.
                    continue;
                }

                waitSuccess = await semaphoreSlim.WaitAsync(-1, RamphastosCancellationToken);

                // The sum always uses physical amounts of the shown grid, whatever the state.
                // SetTargetWithoutUpdate writes it into targetAmount and into the edited recipe's
                // formulation parameters.
                var total = GetActualGridViewModel().Options?.data?.Sum(i => i.PhysicalAmountInUserUnits) ?? 0d;

                var oldTarget = targetAmount ?? double.NaN;

                SetTargetWithoutUpdate(total);

                var newTarget = targetAmount ?? double.NaN;

                // A notice is raised only when the target moved by more than 1e-7, so a change
                // from 100.0 to 100.00000005 is not announced.
                if(Math.Abs(oldTarget - newTarget) > 0.0000001)
                {
                    OnPropertyChanged(nameof(TargetAmount));
                }
            }
            catch(OperationCanceledException oce)
            {
                // Cancellation ends the loop; other errors are shown and polling continues on the
                // next pass.
                logger.Debug(oce);
                break;
            }
            catch(Exception e)
            {
                ShowErrorAndLogDetails(logger, e);
            }
            finally
            {
                if(waitSuccess)
                {
                    semaphoreSlim.Release();
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Undefined is 0, so the field's default value before the constructor runs is Undefined. The
    /// other values are spaced by 10 and are only compared by name in this class.
    /// </summary>
    private enum EditRecipeViewModelState
    {
        Undefined = 0,
        Target = 10,
        Physical = 20,
        PredictionNoBatchAddition = 30,
        PredictionWithBatchAddition = 40
    }
}
