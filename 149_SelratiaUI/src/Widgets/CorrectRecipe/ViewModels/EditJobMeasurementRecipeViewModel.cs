/*
 * Drives a recipe-correction widget for one job: it shows the physical recipe of the last sample
 * measurement next to a predicted recipe, lets the user edit either, and runs prediction,
 * automatic, manual and virtual correction to produce a list of correction suggestions. Data
 * events from DataSource trigger UpdateChartFromDataSource, which reloads everything on a worker
 * thread through InitAsyncInternal. Loading, editing and calculating methods serialise on one
 * semaphore, and Loading is derived from that semaphore's count. A small state machine held in
 * State (Undefined, Auto, EditPhysical, EditPrediction) decides which child view model is visible.
 * Taking over a suggestion rewrites the measurements in the job sequence and raises prediction or
 * sequence events, which in turn trigger a reload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Attributes;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using static Selratia.Domain.Constants.ColibriModule;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.Computation;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Events;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Extensions;
using Selratia.Domain.Factory;
using Selratia.Domain.ImportExport.Dispensing;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Biz.Reporting;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Reporting.ColorQuality;
using Selratia.Domain.Tracking;
using Selratia.Domain.Tuples;
using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Synchronization;
using Selratia.Framework.Time;
using Selratia.ImportExportTools.Abstractions.Interfaces.Cxf;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Produce.Cq.Entities.Common;
using Selratia.Produce.Cq.Entities.Sample;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Ui.Library.ViewModels.Previews;
using Selratia.Ui.Widgets.Common.ViewModels;
using Selratia.Ui.Widgets.Formulation.ViewModels;
using ObriLin.Core.Commands;
using ObriLin.Core.Files;
using ExportRecipe = Selratia.Domain.ImportExport.Dispensing.ExportRecipe;

namespace Selratia.Ui.Widgets.CorrectRecipe.ViewModels
{
    /// <summary>
    /// Every measurement, setting and colorant set is read from DataSource, so DataSource must be
    /// assigned before Initialize subscribes to its events and starts the first load.
    /// </summary>
    public class EditJobMeasurementRecipeViewModel
        : DataContextWidgetViewModel<Guid, IEditJobMeasurementRecipeWidgetDataSource>, IEditJobMeasurementRecipeWidget
    {
        // infrastructure
        private readonly IColibriLoggerSingleton logger;
        private readonly IWhiteLabelService whiteLabelService;
        private readonly IJobMeasurementRecipeFactory jobMeasurementRecipeFactory;
        private readonly IJobRecipeCorrector jobRecipeCorrector;
        private readonly IJobRecipePredictor jobRecipePredictor;
        private readonly IJobConditionFactory jobConditionFactory;
        private readonly IJobMeasurementFactory jobMeasurementFactory;
        private readonly IJobRecipeIngredientFactory jobRecipeIngredientFactory;
        private readonly IJobFormulationService jobFormulationService;
        private readonly IReportService reportService;
        private readonly IIngredientUserGroupPriceRepository ingredientUserGroupPriceRepository;
        private readonly ICxF3Exporter cxF3Exporter;
        private readonly IColibriStatusPoco colibriStatusPoco;
        private readonly ICxF3StreamWriter cxF3StreamWriter;
        private readonly IObjectFactory objectFactory;
        private readonly IIngredientCombiListRepository ingredientCombiListRepository;
        private readonly ISumLimitsFactory sumLimitsFactory;
        /// <summary>
        /// Guards loads, edits and calculations against each other; each guarded method remembers
        /// whether WaitAsync succeeded and releases only in that case, so a cancelled wait never
        /// over-releases.
        /// </summary>
        private readonly SemaphoreSlimExtended loadingSemaphoreSlim = new SemaphoreSlimExtended();
        /// <summary>
        /// Its token is passed to every guarded wait and background calculation; Dispose disposes
        /// it together with the event handlers.
        /// </summary>
        private readonly SelratiaCancellationTokenSource colibriCancellationTokenSource = new SelratiaCancellationTokenSource();
        /// <summary>
        /// Filled by InitAsyncInternal from the price repository and passed to the corrector in
        /// CorrectAsync; it stays null until a load has reached that step.
        /// </summary>
        private Ingredient_UserGroup_Price[] ingredientUserGroupPricesAndConcentrationFactors;

        // properties
        private ReadonlyFormulationViewModel readonlyFormulationViewModel;
        private EditPhysicalRecipeIngredientsViewModel editPhysicalRecipeIngredientsViewModel;
        private EditPredictionRecipeViewModel editPredictionRecipeViewModel;
        private FormulationViewModel formulationViewModel;
        private RecipeDownloadViewModel recipeDownloadViewModel;
        private RamphastosVoidCommand editPhysicalCommand;
        private RamphastosVoidCommand editPredictionCommand;
        private RamphastosVoidCommand acceptEditedPhysicalCommand;
        private RamphastosVoidCommand discardEditedPhysicalCommand;
        private RamphastosVoidCommand acceptEditedPredictionCommand;
        private RamphastosVoidCommand discardEditedPredictionCommand;
        private RamphastosVoidCommand scaleCommand;
        private RamphastosVoidCommand predictCommand;
        private RamphastosVoidCommand correctCommand;
        private RamphastosVoidCommand manualCorrectCommand;
        private RamphastosVoidCommand showSettingsCommand;
        private RamphastosVoidCommand closeSettingsCommand;
        private RamphastosParameterCommand<string> selectSuggestionCommand;
        private RamphastosVoidCommand suggestRecipeCommand;
        private bool everythingDisabled;
        private bool hasPhysicalRecipe;
        private bool hasIngredientsOpticalData;
        private bool showReadonlyFormulationViewModel;
        private bool showEditPhysicalRecipeIngredientsViewModel;
        private bool canEditPhysical;
        private bool showEditPredictionRecipeViewModel;
        private bool showFormulationViewModel;
        private bool hideEverything;
        private Guid? selectedCorrectionSuggestionOid;
        /// <summary>
        /// Backing list for CorrectionSuggestions; InitAsyncInternal can replace it with the list
        /// stored on the last sample measurement, and UpdateCorrectionSuggestions clears and
        /// refills it in place.
        /// </summary>
        private List<RecipeCorrectionSuggestion> correctionSuggestions = new List<RecipeCorrectionSuggestion>();
        private AmountType amountType;
        /// <summary>
        /// Text shown to the user; InitAsyncInternal appends to it, while AcceptEditedPhysical and
        /// the take-over methods reassign it, so appended text stays until one of those runs.
        /// </summary>
        private string warning;

        public EditJobMeasurementRecipeViewModel(
            IColibriLoggerSingleton logger,
            IJobMeasurementRecipeFactory jobMeasurementRecipeFactory,
            IWhiteLabelService whiteLabelService,
            IJobRecipeCorrector jobRecipeCorrector,
            IJobRecipePredictor jobRecipePredictor,
            IJobMeasurementFactory jobMeasurementFactory,
            IJobFormulationService jobFormulationService,
            ReadonlyFormulationViewModel rfvm,
            EditPhysicalRecipeIngredientsViewModel eprivm,
            EditPredictionRecipeViewModel eprvm,
            FormulationViewModel fvm,
            IReportService reportService,
            IIngredientUserGroupPriceRepository ingredientUserGroupPriceRepository,
            IJobConditionFactory jobConditionFactory,
            RecipeDownloadViewModel rdvm,
            ICxF3Exporter cxF3Exporter,
            IColibriStatusPoco colibriStatusPoco,
            ICxF3StreamWriter cxF3StreamWriter,
            IObjectFactory objectFactory,
            IJobRecipeIngredientFactory jobRecipeIngredientFactory,
            IIngredientCombiListRepository ingredientCombiListRepository,
            ISumLimitsFactory sumLimitsFactory
        )
        {
            this.logger = logger;
            this.sumLimitsFactory = sumLimitsFactory;
            this.jobMeasurementRecipeFactory = jobMeasurementRecipeFactory;
            this.whiteLabelService = whiteLabelService;
            this.jobRecipeCorrector = jobRecipeCorrector;
            this.jobRecipePredictor = jobRecipePredictor;
            this.jobMeasurementFactory = jobMeasurementFactory;
            this.jobFormulationService = jobFormulationService;
            // Starts hidden and enabled; nothing is shown until InitAsyncInternal has data and
            // moves State away from Undefined.
            WatchPropertyChanges = false;
            HideEverything = true;
            EverythingDisabled = false;
            ReadonlyFormulationViewModel = rfvm;
            EditPhysicalRecipeIngredientsViewModel = eprivm;
            EditPredictionRecipeViewModel = eprvm;
            FormulationViewModel = fvm;
            this.RecipeDownloadViewModel = rdvm;

            this.cxF3Exporter = cxF3Exporter;
            this.colibriStatusPoco = colibriStatusPoco;
            this.cxF3StreamWriter = cxF3StreamWriter;
            this.objectFactory = objectFactory;

            this.jobRecipeIngredientFactory = jobRecipeIngredientFactory;
            this.ingredientCombiListRepository = ingredientCombiListRepository;
            this.reportService = reportService;
            this.ingredientUserGroupPriceRepository = ingredientUserGroupPriceRepository;
            this.jobConditionFactory = jobConditionFactory;
            ShowReadonlyFormulationViewModel = false;
            ShowEditPhysicalRecipeIngredientsViewModel = false;
            ShowEditPredictionRecipeViewModel = false;
            // Undefined marks "never loaded", so the first successful InitAsyncInternal switches
            // to Auto while later reloads keep whatever edit state is current.
            State = ColorQualityCorrectionState.Undefined;
            amountType = AmountType.Formulation;
            hasPhysicalRecipe = false;
            canEditPhysical = true;
        }

        /// <summary>
        /// Shared token for this widget's own work, separate from the base class token used for the
        /// repository load and the delayed Loading notifications.
        /// </summary>
        private CancellationToken CancellationToken
        {
            get { return colibriCancellationTokenSource.CancellationTokenSource.Token; }
        }

        public ReadonlyFormulationViewModel ReadonlyFormulationViewModel
        {
            get { return readonlyFormulationViewModel; }
            private set { SetValue(ref readonlyFormulationViewModel, value); }
        }

        public EditPhysicalRecipeIngredientsViewModel EditPhysicalRecipeIngredientsViewModel
        {
            get { return editPhysicalRecipeIngredientsViewModel; }
            private set { SetValue(ref editPhysicalRecipeIngredientsViewModel, value); }
        }

        public EditPredictionRecipeViewModel EditPredictionRecipeViewModel
        {
            get { return editPredictionRecipeViewModel; }
            private set { SetValue(ref editPredictionRecipeViewModel, value); }
        }

        public FormulationViewModel FormulationViewModel
        {
            get { return formulationViewModel; }
            private set { SetValue(ref formulationViewModel, value); }
        }

        public RecipeDownloadViewModel RecipeDownloadViewModel
        {
            get { return recipeDownloadViewModel; }
            private set { SetValue(ref recipeDownloadViewModel, value); }
        }

        // Commands
        public RamphastosVoidCommand EditPhysicalCommand
        {
            get
            {
                // Each command is created once and cached in its field through CreateCommand's ref
                // parameter; the async lambdas forward to the private methods below.
                return editPhysicalCommand ?? CreateCommand(ref editPhysicalCommand,
                    async () => await EditPhysicalAsync().ConfigureAwait(false));
            }
        }

        public RamphastosVoidCommand EditPredictionCommand
        {
            get
            {
                return editPredictionCommand ?? CreateCommand(ref editPredictionCommand,
                    async () => await EditPredictionAsync().ConfigureAwait(false));
            }
        }

        public RamphastosVoidCommand AcceptEditedPhysicalCommand
        {
            get
            {
                return acceptEditedPhysicalCommand ?? CreateCommand(ref acceptEditedPhysicalCommand, async () =>
                {
                    try
                    {
                        // The edited recipe is written into the job sequence first, then the whole
                        // widget reloads so every panel shows the replaced physical measurement; a
                        // false result from the reload is only logged.
                        AcceptEditedPhysical();
                        if (!await InitAsyncInternal().ConfigureAwait(false))
                        {
                            logger.Debug("accepting edited physical was not successful.");
                        }
                    }
                    catch (Exception e)
                    {
                        ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.ColorQuality, nameof(AcceptEditedPhysicalCommand));
                    }
                });
            }
        }

        public RamphastosVoidCommand DiscardEditedPhysicalCommand
        {
            get
            {
                return discardEditedPhysicalCommand ?? CreateCommand(ref discardEditedPhysicalCommand,
                    () =>
                    {
                        DiscardEditedPhysical();
                    });
            }
        }

        public RamphastosVoidCommand AcceptEditedPredictionCommand
        {
            get
            {
                return acceptEditedPredictionCommand ?? CreateCommand(ref acceptEditedPredictionCommand,
                    async () => await AcceptEditedPredictionAsync().ConfigureAwait(false));
            }
        }

        public RamphastosVoidCommand DiscardEditedPredictionCommand
        {
            get
            {
                return discardEditedPredictionCommand ?? CreateCommand(ref discardEditedPredictionCommand,
                    () =>
                    {
                        DiscardEditedPrediction();
                    });
            }
        }

        public RamphastosVoidCommand ScaleCommand
        {
            get
            {
                return scaleCommand ?? CreateCommand(ref scaleCommand,
                    () =>
                    {
                        Scale();
                    });
            }
        }

        public RamphastosVoidCommand PredictCommand
        {
            // Also executed directly by AcceptEditedPredictionAsync, so a prediction recalculation
            // runs before an edited prediction is stored.
            get { return CreateCommand(ref predictCommand, async () => await PredictAsync().ConfigureAwait(false)); }
        }

        public RamphastosVoidCommand CorrectCommand
        {
            get { return CreateCommand(ref correctCommand, async () => await AutoCorrectAsync().ConfigureAwait(false)); }
        }

        public RamphastosVoidCommand ManualCorrectCommand
        {
            get
            {
                return CreateCommand(ref manualCorrectCommand, async () => await ManualCorrectAsync().ConfigureAwait(false));
            }
        }

        public RamphastosVoidCommand ShowSettingsCommand
        {
            get { return CreateCommand(ref showSettingsCommand, () => ShowSettings()); }
        }

        public RamphastosVoidCommand CloseSettingsCommand
        {
            get { return CreateCommand(ref closeSettingsCommand, () => CloseSettings()); }
        }

        public RamphastosParameterCommand<string> SelectSuggestionCommand
        {
            get
            {
                return selectSuggestionCommand ?? CreateCommand<string>(ref selectSuggestionCommand,
                    async (string oidAsString) =>
                    {
                        Guid oid;
                        // A string that does not parse leaves oid as Guid.Empty, which
                        // CorrectionSuggestionSelectedAsync treats as "nothing selected" and only
                        // logs.
                        Guid.TryParse(oidAsString, out oid);
                        await SelectCorrectionSuggestionAsync(oid).ConfigureAwait(false);
                    }, nameof(SelectSuggestionCommand));
            }
        }

        public RamphastosVoidCommand VirtualRecipeCorrectionCommand
        {
            get
            {
                // Exceptions from the virtual correction, including the permission check, are
                // turned into an error message here rather than escaping the command.
                return CreateCommand(ref suggestRecipeCommand, async () =>
                {
                    try
                    {
                        await VirtualRecipeCorrectionAsync().ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.ColorQuality, nameof(VirtualRecipeCorrectionCommand));
                    }
                });
            }
        }

        public FileLoadResult RecipeReportDownloadProvider()
        {
            try
            {
                // Builds the PDF report for the download panel; with no color quality or no target
                // it returns an empty result instead of throwing.
                ColorQuality? colorQuality = DataSource.LastSampleMeasurement?.JobSequence?.ColorQuality;
                JobMeasurement? target = DataSource.TargetMeasurement;
                if (colorQuality == null || target == null)
                {
                    return new FileLoadResult(null, null);
                }

                // The target measurement's Id is used both as the report key and to look up the
                // target's measurement recipe below.
                int lastSampleMeasurementId = target.Id;

                JobMeasurementRecipeReport reportData =
                    new JobMeasurementRecipeReport(lastSampleMeasurementId, colorQuality);

                // The report template comes from the target's measurement recipe; when the target,
                // recipe or template is missing, the default template Oid is used.
                var reportId =
                    colorQuality.Target?.GetById(lastSampleMeasurementId)
                        ?.MeasurementRecipe?.ColormatchTemplateOid ??
                    DEFAULT_ITEMS.DEFAULT_COLORMATCH_TEMPLATE_OID;
                MemoryStream reportMemoryStream =
                    (MemoryStream)reportService.CreateReport(reportData, reportId);
                // The report is created before this check, but when it carries no last recipe
                // sequence data, no file name can be built and an empty result is returned.
                if (reportData.LastRecipeSequenceData == null)
                {
                    return new FileLoadResult(null, null);
                }

                string fileName =
                    $"{colorQuality.Name}-{reportData.LastRecipeSequenceData.Name}.pdf";

                // Slashes and colons would break the file name, so both become dashes; for example
                // color quality "Red/Blue" with sequence "Run 3:1" gives "Red-Blue-Run 3-1.pdf".
                fileName = fileName.Replace('/', '-').Replace(':', '-');

                string result = RecipeDownloadViewModel.GetPdfFileName(fileName);

                // Rewinds the stream written by the report service so the download reads the PDF
                // from its first byte.
                reportMemoryStream.Seek(0, SeekOrigin.Begin);
                FileLoadResult downloadResult =
                    new FileLoadResult(result,
                        reportMemoryStream);

                return downloadResult;
            }
            catch (Exception e)
            {
                logger.Error("Could not create report!", e);
                CreateInfoToastrInternal(LiteralsResx.ERROR);

                // The error is logged and shown as a toast, then rethrown so the caller of the
                // provider also sees the failure.
                throw;
            }
        }

        [DoNotSerializeToUi]
        private JobMeasurement? PredictionBeforeManualEdit { get; set; } = null;

        public bool PrintPredictedRecipeEnabled
        {
            get
            {
                ClaimsPrincipal currentPrincipal =
                    objectFactory.Create<IUserState>().Principal;
                // Both flags are computed on every read from the current user's principal, so they
                // follow permission changes without a reload.
                return currentPrincipal.HasColibriPermissions((Permission.ExportRecipe));
            }
        }

        public bool VirtualRecipeCorrectionEnabled
        {
            get
            {
                ClaimsPrincipal currentPrincipal =
                    objectFactory.Create<IUserState>().Principal;
                return currentPrincipal.HasColibriPermission(Permission.VirtualRecipeCorrectionAllowed);
            }
        }

        public bool EverythingDisabled
        {
            get { return everythingDisabled; }
            private set { SetValue(ref everythingDisabled, value); }
        }

        public bool CanPrintPredictedRecipe
        {
            // True only when a prediction exists and has a recipe; UpdateChartFromDataSource
            // raises the change for it after each load.
            get { return DataSource.LastPredictedMeasurement?.MeasurementRecipe != null; }
        }

        public int NumDigitsFormulation
        {
            // Digits for formulation amounts from the physical recipe's calculation parameters,
            // falling back to 4 when any link in the chain is null.
            get { return DataSource?.LastPhysicalJobMeasurementRecipe?.CalculationParameters?.NoDigitsFormulation ?? 4; }
        }

        public BatchCorrectionModeTypeSafe GetBatchCorrectionMode()
        {
            // Reads the batch correction mode from the physical recipe's formulation parameters;
            // with no recipe or parameters, Absolute is used.
            return BatchCorrectionModeTypeSafe.FromEnumOrDefault(DataSource?.LastPhysicalJobMeasurementRecipe
                ?.FormulationParameters
                ?.ToFormulationParameters().GetBatchCorrectionModeOrDefault() ?? BatchCorrectionMode.Absolute);
        }

        public bool IsInkMatch
        {
            get { return DataSource?.TargetMeasurement?.MeasurementRecipe?.IsInkMatch() ?? false; }
        }

        public bool HasPhysicalRecipe
        {
            get { return hasPhysicalRecipe; }
            private set { SetValue(ref hasPhysicalRecipe, value); }
        }

        public bool HasIngredientsOpticalData
        {
            get { return hasIngredientsOpticalData; }
            private set { SetValue(ref hasIngredientsOpticalData, value); }
        }

        public bool ShowReadonlyFormulationViewModel
        {
            get { return showReadonlyFormulationViewModel; }
            private set { SetValue(ref showReadonlyFormulationViewModel, value); }
        }

        public bool ShowEditPhysicalRecipeIngredientsViewModel
        {
            get { return showEditPhysicalRecipeIngredientsViewModel; }
            private set { SetValue(ref showEditPhysicalRecipeIngredientsViewModel, value); }
        }

        public bool CanEditPhysical
        {
            get { return canEditPhysical; }
            private set { SetValue(ref canEditPhysical, value); }
        }

        public bool ShowEditPredictionRecipeViewModel
        {
            get { return showEditPredictionRecipeViewModel; }
            private set { SetValue(ref showEditPredictionRecipeViewModel, value); }
        }

        public bool ShowFormulationViewModel
        {
            get { return showFormulationViewModel; }
            private set { SetValue(ref showFormulationViewModel, value); }
        }

        public bool HideEverything
        {
            get { return hideEverything; }
            private set { SetValue(ref hideEverything, value); }
        }

        private ColorQualityCorrectionState State { get; set; }

        public int? PhysicalJobSequence
        {
            get
            {
                // Null unless the sample's job sequence is the concrete JobSequence type;
                // PhysicalJobSequenceOid falls back to Guid.Empty in the same case.
                return (DataSource?.LastSampleMeasurement?.JobSequence as JobSequence)?.Sequence;
            }
        }

        public Guid PhysicalJobSequenceOid
        {
            get { return (DataSource?.LastSampleMeasurement?.JobSequence as JobSequence)?.Oid ?? Guid.Empty; }
        }

        public bool Loading
        {
            // True while any holder is inside the semaphore, because its free count is then below
            // its maximum; it has no setter, so callers raise its change notification themselves.
            get { return loadingSemaphoreSlim.CurrentCount < loadingSemaphoreSlim.MaxCount; }
        }

        public IReadOnlyCollection<RecipeCorrectionSuggestion> CorrectionSuggestions
        {
            get { return correctionSuggestions; }
        }

        public Guid? SelectedCorrectionSuggestionOid
        {
            get { return selectedCorrectionSuggestionOid; }
            private set { SetValue(ref selectedCorrectionSuggestionOid, value); }
        }

        public string Warning
        {
            get { return warning; }
            private set { SetValue(ref warning, value); }
        }

        public override void Dispose()
        {
            // Unsubscribes the same two handlers Initialize attached, so a disposed widget stops
            // reloading on data events.
            if (DataSource != null)
            {
                DataSource.RecipePredictionChanged -= DataSourceOnRecipePredictionChanged;
                DataSource.SelectedSequenceChanged -= DataSourceOnSequenceChanged;
            }

            colibriCancellationTokenSource.Dispose();
        }

        public override void Initialize(IWidgetSettingsModel widgetSettings)
        {
            // Subscribes to prediction and sequence changes and starts the first load; both events
            // lead to a full reload through UpdateChartFromDataSource.
            DataSource.RecipePredictionChanged += DataSourceOnRecipePredictionChanged;
            DataSource.SelectedSequenceChanged += DataSourceOnSequenceChanged;
            UpdateChartFromDataSource();
        }

        public void SetEverythingDisabled(bool newEverythingDisabled)
        {
            EverythingDisabled = newEverythingDisabled;
        }

        private void DataSourceOnSequenceChanged(SelectedJobSequenceChangedEventArgs sequenceChangedEventArgs)
        {
            // A new sequence invalidates existing suggestions; passing null clears them without
            // showing a toast, then the widget reloads.
            UpdateCorrectionSuggestions(null, false);
            UpdateChartFromDataSource();
        }

        private void DataSourceOnRecipePredictionChanged(RecipePredictionChangedEventArgs recipePredictionChangedEventArgs)
        {
            UpdateChartFromDataSource();
        }

        public override IWidgetSettingsModel GetSettings()
        {
            return null;
        }

        public override string Title
        {
            get { return LiteralsResx.FORMULATION; }
        }

        private void UpdateChartFromDataSource()
        {
            // Without a sample and a target there is nothing to compare, so the widget is hidden
            // and no load is started.
            if (DataSource.LastSampleMeasurement == null ||
                DataSource.TargetMeasurement == null)
            {
                HideEverything = true;
                logger.Debug("No target or no sequence.");
                return;
            }

            // The load runs on the thread pool with the widget token; cancellation is only logged,
            // other errors are shown to the user.
            Task.Run(async () =>
            {
                try
                {
                    await InitAsyncInternal().ConfigureAwait(false);
                }
                catch (OperationCanceledException e)
                {
                    logger.Debug(e);
                }
                catch (Exception e)
                {
                    ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.ColorQuality, nameof(UpdateChartFromDataSource));
                }
                finally
                {
                    // These two values are computed from DataSource and have no setter, so their
                    // changes are announced after each load attempt, whether or not it succeeded.
                    OnPropertyChanged(nameof(CanPrintPredictedRecipe));
                    OnPropertyChanged(nameof(NumDigitsFormulation));
                }
            }, CancellationToken);
        }

        private async Task<bool> InitAsyncInternal()
        {
            bool waitSuccess = false;
            try
            {
                // Settings that depend only on the colorant set are applied before the semaphore
                // wait, so they update even while another operation holds it.
                if (DataSource?.ColorantSetForLastMeasurementRecipe == null)
                {
                    amountType = AmountType.Formulation;
                    HasPhysicalRecipe = false;
                    CanEditPhysical = false;
                }
                else
                {
                    // The amount type comes from the colorant set; physical editing is allowed
                    // whenever a colorant set exists, even if the sample has no recipe yet.
                    amountType = DataSource.ColorantSetForLastMeasurementRecipe.GetAmountType();
                    HasPhysicalRecipe = DataSource?.LastSampleMeasurement?.MeasurementRecipe != null;
                    CanEditPhysical = true;
                }

                // Waits without timeout; all panels are hidden while the load runs and shown again
                // by SetState below.
                waitSuccess = await loadingSemaphoreSlim.WaitAsync(-1, CancellationToken).ConfigureAwait(false);
                OnPropertyChanged(nameof(Loading));
                ShowReadonlyFormulationViewModel = false;
                ShowEditPhysicalRecipeIngredientsViewModel = false;
                ShowEditPredictionRecipeViewModel = false;
                ShowFormulationViewModel = false;
                // Prediction and correction refuse to run when this is false, so it is recomputed
                // on every load before the null checks below.
                HasIngredientsOpticalData = CheckIngredientsOpticalData(DataSource.ColorantSetForLastMeasurementRecipe,
                    DataSource.LastSampleMeasurement);
                // Returning false here still runs the finally block, which releases the semaphore
                // and refreshes Loading.
                if (DataSource.LastSampleMeasurement == null)
                {
                    logger.Debug("No last sample measurement.");
                    return false;
                }

                if (DataSource.TargetMeasurement == null)
                {
                    logger.Debug("No target measurement.");
                    return false;
                }

                // Warnings are read only when the sample has a non-empty recipe and a prediction
                // with a recipe exists.
                if (DataSource.LastSampleMeasurement?.MeasurementRecipe != null &&
                    DataSource.LastSampleMeasurement.MeasurementRecipe.Ingredients.Count > 0)
                {
                    if (DataSource.LastPredictedMeasurement?.MeasurementRecipe != null)
                    {
                        KeyValuePairs warnings = KeyValuePairs.FromSerialString(DataSource
                            .LastPredictedMeasurement
                            .MeasurementRecipe.SeWarning);
                        StringBuilder wr = new StringBuilder();
                        foreach (ILabelValueData warning in warnings.LabelValue)
                        {
                            // Each warning becomes "Label: 'Value'."; for example label Gamut with
                            // value low yields "Gamut: 'low'." and several warnings are joined
                            // without separators.
                            wr.Append(warning.Label).AppendFormat(": '{0}'.", warning.Value);
                        }

                        Warning += wr.ToString();
                    }
                }

                // The first successful load moves Undefined to Auto; any other state is kept and
                // re-applied so the visibility flags are set again after the panels were hidden
                // above.
                SetState(State == ColorQualityCorrectionState.Undefined
                    ? ColorQualityCorrectionState.Auto
                    : State);

                // While a prediction is being edited, the physical-ingredient editor is
                // reinitialised with target, sample and physical recipe; in every other state the
                // read-only formulation view is refreshed.
                if (State == ColorQualityCorrectionState.EditPrediction)
                {
                    ColorQualityWizardRecipeSettings cqWzSettings =
                        DataSource.Settings.TemplateData.ColorQualityWizardRecipeSettings;

                    await EditPhysicalRecipeIngredientsViewModel.InitializeAsync(
                        DataSource.ColorantSetForLastMeasurementRecipe,
                        DataSource.TargetMeasurement.MeasurementRecipe, DataSource.LastSampleMeasurement?.MeasurementRecipe,
                        DataSource.LastPhysicalJobMeasurementRecipe, cqWzSettings).ConfigureAwait(false);
                }
                else
                {
                    // The read-only view compares the sample recipe with the prediction's recipe
                    // when a prediction exists, otherwise with the sample recipe itself.
                    JobMeasurementRecipe? measurementRecipe = DataSource.LastPredictedMeasurement != null
                        ? DataSource.LastPredictedMeasurement.MeasurementRecipe
                        : DataSource.LastSampleMeasurement?.MeasurementRecipe;

                    if (DataSource.LastSampleMeasurement != null)
                    {
                        await ReadonlyFormulationViewModel.InitializeAsync(amountType,
                            DataSource.LastSampleMeasurement.MeasurementRecipe,
                            DataSource.Settings.TemplateData.ColorQualityWizardRecipeSettings,
                            measurementRecipe).ConfigureAwait(false);
                    }
                }

                // Prices and concentration factors are loaded for the user's tint strength group
                // and kept for CorrectAsync.
                Guid tintStrengthGroupOid =
                    objectFactory.Create<IUserState>().GroupSettings.TintStrengthGroupOid;

                IList<Ingredient_UserGroup_Price> ingredientUserGroupPrices = await ingredientUserGroupPriceRepository
                    .LoadByUserGroupForNavigationAsync(tintStrengthGroupOid, RamphastosCancellationToken)
                    .ConfigureAwait(false);

                ingredientUserGroupPricesAndConcentrationFactors = ingredientUserGroupPrices.ToArray();

                // Suggestions stored on the sample measurement survive reloads; a sample without
                // them yields a fresh empty list.
                correctionSuggestions = DataSource.LastSampleMeasurement?.CorrectionSuggestions ??
                                        new List<RecipeCorrectionSuggestion>();

                // The download panel receives delegates rather than data, so the export recipe,
                // CxF3 file and report are built from the current DataSource at the moment of
                // download.
                RecipeDownloadViewModel.Initialize(() => { return GetExportRecipe(); }, true,
                    CxfFileDownload, DataSource.ColorantSetForLastMeasurementRecipe, new Dictionary<string, DomainCustomProperty>(),
                    CustomDigiswatchDownload, RecipeReportDownloadProvider);
                return true;
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.ColorQuality, nameof(InitAsyncInternal));
                return false;
            }
            finally
            {
                // Releases only a wait that succeeded, then schedules delayed Loading
                // notifications and announces the possibly replaced suggestion list.
                if (waitSuccess)
                {
                    loadingSemaphoreSlim.Release();
                }

                OnPropertyChanged(nameof(Loading));
                TriggerLoadingChanged();
                OnPropertyChanged(nameof(CorrectionSuggestions));
            }
        }

        private ExportRecipe GetExportRecipe()
        {
            // Combines target, sample, prediction, substrate measurement and default condition
            // into the single recipe used for both the export delegate and the CxF3 download.
            return new ExportRecipe(amountType, DataSource.TargetMeasurement,
                DataSource.SampleMeasurement, DataSource.PredictedMeasurement, DataSource.JobSubstrate.Measurement, (IEvaluation)DataSource.DefaultCondition,
                DataSource.SampleMeasurement.JobSequence?.ColorQuality?.BusinessId, (IColorantSetPreview)DataSource.ColorantSetForLastMeasurementRecipe);
        }

        private FileLoadResult CxfFileDownload()
        {
            // Without a prediction there is nothing to export; otherwise one export recipe is
            // written through the CxF3 exporter and named after the prediction.
            if (DataSource.PredictedMeasurement == null)
            {
                return FileLoadResult.None;
            }

            var cxF3 = cxF3Exporter.BatchCorrection(
                colibriStatusPoco.CxF3ExportSettings, new ExportRecipe[] { GetExportRecipe() },
                new List<KeyValuePair<string, string>>());

            MemoryStream memoryStream = new MemoryStream();
            cxF3StreamWriter.WriteToStream(memoryStream, cxF3);

            return new FileLoadResult(DataSource.PredictedMeasurement.Name, memoryStream);
        }

        private FileLoadResult CustomDigiswatchDownload()
        {
            return FileLoadResult.None;
        }

        private void TriggerLoadingChanged()
        {
            // Raises the Loading change again after one second and after six seconds in total, so
            // bindings still see the final value if an earlier notification was missed.
            Task.Run(async () =>
            {
                await SleepService.WaitAsync(TimeSpan.FromSeconds(1), RamphastosCancellationToken).ConfigureAwait(false);
                OnPropertyChanged(nameof(Loading));
                await SleepService.WaitAsync(TimeSpan.FromSeconds(5), RamphastosCancellationToken).ConfigureAwait(false);
                OnPropertyChanged(nameof(Loading));
            }, RamphastosCancellationToken);
        }

        private async Task EditPredictionAsync()
        {
            bool waitSuccess = false;
            try
            {
                waitSuccess = await loadingSemaphoreSlim.WaitAsync(-1, CancellationToken).ConfigureAwait(false);
                OnPropertyChanged(nameof(Loading));

                // Short pause after taking the semaphore so the Loading indicator can show before
                // the editor is prepared.
                await SleepService.WaitAsync(TimeSpan.FromMilliseconds(200), CancellationToken)
                    .ConfigureAwait(false);
                // Creates a separate measurement from the current prediction through the factory,
                // so edits made in the editor do not alter this snapshot.
                PredictionBeforeManualEdit = DataSource.LastPredictedMeasurement == null
                    ? null
                    : jobMeasurementFactory.Create(DataSource.LastPredictedMeasurement, DataSource.DefaultCondition,
                        DataSource.JobConditions, null);

                ColorQualityWizardRecipeSettings cqWzSettings = DataSource.Settings.TemplateData.ColorQualityWizardRecipeSettings;

                await EditPredictionRecipeViewModel.InitializeAsync(DataSource.ColorantSetForLastMeasurementRecipe,
                    DataSource.TargetMeasurement?.MeasurementRecipe, DataSource.LastSampleMeasurement?.MeasurementRecipe,
                    DataSource.LastPredictedMeasurement?.MeasurementRecipe,
                    cqWzSettings).ConfigureAwait(false);

                // Switching state only after the editor is initialised keeps the editor hidden
                // until its data is ready; on failure the state stays unchanged.
                SetState(ColorQualityCorrectionState.EditPrediction);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.ColorQuality, nameof(EditPredictionAsync));
            }
            finally
            {
                if (waitSuccess)
                {
                    loadingSemaphoreSlim.Release();
                }

                OnPropertyChanged(nameof(Loading));
                TriggerLoadingChanged();
            }
        }

        private async Task EditPhysicalAsync()
        {
            bool waitSuccess = false;
            try
            {
                waitSuccess = await loadingSemaphoreSlim.WaitAsync(-1, CancellationToken)
                    .ConfigureAwait(false);
                OnPropertyChanged(nameof(Loading));

                await SleepService.WaitAsync(TimeSpan.FromMilliseconds(200), CancellationToken)
                    .ConfigureAwait(false);

                ColorQuality? sequenceColorQuality = DataSource.LastSampleMeasurement?.JobSequence?.ColorQuality;
                // The wizard recipe settings come from the sample sequence's color quality here,
                // while the other editor calls take them from DataSource.Settings.
                await EditPhysicalRecipeIngredientsViewModel.InitializeAsync(
                    DataSource.ColorantSetForLastMeasurementRecipe,
                    DataSource.TargetMeasurement.MeasurementRecipe,
                    DataSource.LastSampleMeasurement?.MeasurementRecipe,
                    DataSource.LastPhysicalJobMeasurementRecipe,
                    sequenceColorQuality?.Settings.TemplateData.ColorQualityWizardRecipeSettings).ConfigureAwait(false);

                SetState(ColorQualityCorrectionState.EditPhysical);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.ColorQuality, nameof(EditPhysicalAsync));
            }
            finally
            {
                if (waitSuccess)
                {
                    loadingSemaphoreSlim.Release();
                }

                OnPropertyChanged(nameof(Loading));
                TriggerLoadingChanged();
            }
        }

        private void AcceptEditedPhysical()
        {
            try
            {
                // Clears the warning and existing suggestions, because both belonged to the
                // physical recipe that is about to be replaced.
                Warning = "";
                UpdateCorrectionSuggestions(null, false);
                JobMeasurementRecipe editedObject = EditPhysicalRecipeIngredientsViewModel.GetEditedObject();
                ReplaceCurrentPhysicalRecipe(editedObject);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.ColorQuality, nameof(AcceptEditedPhysical));
            }
        }

        private void ReplaceCurrentPhysicalRecipe(JobMeasurementRecipe physicalRecipe, bool fireChangedEvent = true)
        {
            try
            {
                // The old prediction is captured before anything is deleted and then removed from
                // its own sequence, because it was calculated from the physical recipe being
                // replaced.
                JobMeasurement? oldPredictionTransient = DataSource.LastPredictedMeasurement; // protect from delete operations bellow.

                JobSequence? deletePredictionFromJobSequence =
                    oldPredictionTransient?.JobSequence as JobSequence;

                if (oldPredictionTransient != null)
                {
                    deletePredictionFromJobSequence?.Measurements.DeleteItem(oldPredictionTransient);
                }

                JobMeasurement currentPhysicalTransient = DataSource.LastSampleMeasurement;
                AbstractJobSequence currentJobSequence = currentPhysicalTransient.JobSequence;
                /*
                 *  ??!!! This is a special case !!!?? Don't focus your attention just on the physical recipe!
                 *  (physicalRecipe: JobMeasurementRecipe) will be in the result transposed to the ultimate
                 *  physicalSample/newCurrentPhysicalJobMeasurement (JobMeasurement) while the LastSampleMeasurement (Physical) will stay as original!!! 
                 *  We are using the LastSampleMeasurement as the basis since all metadata is attached correctly and we want to avoid messing up the data from the "deleted" original.
                 *  The replacement of the recipe/ingredients in newCurrentPhysicalJobMeasurement has to be done manually.
                */
                JobMeasurement editedPhysicalTransient =
                    jobMeasurementFactory.Create(currentPhysicalTransient, DataSource.DefaultCondition,
                        DataSource.JobConditions, null);

                // The factory copy keeps all metadata of the current physical measurement; its
                // ingredient list is cleared and refilled with fresh ingredient objects from the
                // edited recipe, ordered by Sequence.
                editedPhysicalTransient.MeasurementRecipe.Ingredients
                    .ClearIKnowWhatIAmDoing();
                editedPhysicalTransient.MeasurementRecipe.AddIngredients(
                    jobRecipeIngredientFactory.Create(physicalRecipe.Ingredients).OrderBy((i => i.Sequence))
                        .ToList());

                // Thickness is relative thickness times the colorant set default; for example 1.5
                // with a default of 12 gives 18.
                editedPhysicalTransient.Thickness =
                    physicalRecipe.FormulationParameters.ThicknessDefinitionRelativeThickness *
                    DataSource.ColorantSetForLastMeasurementRecipe.DefaultThickness;
                // Formulation parameters are rebuilt from the edited recipe so all amounts agree
                // with its weight.
                editedPhysicalTransient.MeasurementRecipe.FormulationParameters =
                    CQFormulationParameters.WithAllAmounts(physicalRecipe.FormulationParameters,
                        physicalRecipe.FormulationParameters.Weight);

                // The original physical measurement is deleted only after the copy is complete,
                // then the copy is added under the default condition, so the sequence always ends
                // with one replacement.
                currentJobSequence.Measurements.DeleteItem(currentPhysicalTransient);
                currentJobSequence.AddMeasurement(editedPhysicalTransient, DataSource.DefaultCondition);
                // ATTENTION: This is a very dangerous order, because changing the LastPhysicalMeasurement will trigger a recalculation that oversets the recipe, therefore switch back the state after that.
                SetState(ColorQualityCorrectionState.Auto);
                // TakeOverAsync passes false so it can replace the prediction first and raise the
                // sequence event itself afterwards.
                if (fireChangedEvent)
                {
                    RaiseSequenceChangedEvent();
                }
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.ColorQuality, nameof(ReplaceCurrentPhysicalRecipe));
            }
        }

        private void ReplaceCurrentPrediction(JobMeasurement? prediction)
        {
            try
            {
                // The prediction belonging to the current target is found by the target's Id,
                // which TakeOverPredictionFromIntermediateResult assigns to every predicted
                // measurement it builds.
                JobMeasurement? predictionMeasurement = DataSource.LastSampleMeasurement?.JobSequence?.GetPredictedById(DataSource.TargetMeasurement.Id);
                if (predictionMeasurement != null)
                {
                    DataSource.LastSampleMeasurement.JobSequence.Measurements.DeleteItem(predictionMeasurement);
                }

                // A null prediction only deletes, which is how discarding an edit made without an
                // earlier prediction leaves no prediction behind.
                if (prediction != null)
                {
                    DataSource.LastSampleMeasurement?.JobSequence?.AddMeasurement(prediction, DataSource.DefaultCondition);
                }
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.ColorQuality, nameof(ReplaceCurrentPrediction));
            }
            finally
            {
                // Raised in finally, so listeners reload even when deleting or adding failed.
                RaisePredictionChangedEvent();
            }
        }

        private void DiscardEditedPhysical()
        {
            // Only the state changes; the physical measurement was never modified while editing,
            // so nothing needs to be restored.
            SetState(ColorQualityCorrectionState.Auto);
        }

        private async Task AcceptEditedPredictionAsync()
        {
            try
            {
                // Runs the prediction with the editor's recipe first; the edited recipe is then
                // set on the resulting prediction and the prediction is swapped for a factory copy
                // in its sequence.
                await PredictCommand.Execute().ConfigureAwait(false);
                JobMeasurement? predictionTransient = DataSource.LastPredictedMeasurement;
                if (predictionTransient != null)
                {
                    predictionTransient.SetJobMeasurementRecipe(EditPredictionRecipeViewModel.GetEditedObject());

                    JobMeasurement editedPredictionTransient = jobMeasurementFactory.Create(predictionTransient,
                        DataSource.DefaultCondition,
                        DataSource.JobConditions, null);

                    var sequence = predictionTransient.JobSequence;
                    sequence.Measurements.DeleteItem(predictionTransient);
                    sequence.AddMeasurement(editedPredictionTransient, DataSource.DefaultCondition);
                }

                // Suggestions were computed for the previous prediction, so they are cleared
                // before listeners are told the prediction changed.
                UpdateCorrectionSuggestions(null, false);
                RaisePredictionChangedEvent();

                SetState(ColorQualityCorrectionState.Auto);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.ColorQuality, nameof(AcceptEditedPredictionAsync));
            }
        }

        private void DiscardEditedPrediction()
        {
            try
            {
                SetState(ColorQualityCorrectionState.Auto);
                // State goes back to Auto first, then the snapshot from EditPredictionAsync
                // replaces the edited prediction.
                ReplaceCurrentPrediction(PredictionBeforeManualEdit);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.ColorQuality, nameof(DiscardEditedPrediction));
            }
        }

        private void Scale()
        {
            // Scaling is not supported, so the command only reports a NotSupportedException to the
            // user and the log.
            ShowErrorAndLogDetails(logger, new NotSupportedException(), ColibriModuleEnum.ColorQuality, nameof(Scale));
        }

        private async Task SelectCorrectionSuggestionAsync(Guid oid)
        {
            logger.DebugFormat("Selected '{0}' as recipe correction suggestion.", oid);
            SelectedCorrectionSuggestionOid = oid;
            await CorrectionSuggestionSelectedAsync().ConfigureAwait(false);
        }

        private async Task PredictAsync()
        {
            bool waitSuccess = false;
            try
            {
                // Both guards run before the semaphore wait; they return early without changing
                // state, and finally still refreshes Loading.
                if (!hasIngredientsOpticalData)
                {
                    CreateErrorToastrInternal(LiteralsResx.OPTICAL_DATA_FOR_DEFAULT_INGREDIENTS_MISSING);
                    return;
                }

                if (Loading)
                {
                    CreateInfoToastrInternal(LiteralsResx.TheTaskIsStillRunning);
                    return;
                }

                waitSuccess = await loadingSemaphoreSlim.WaitAsync(-1, CancellationToken)
                    .ConfigureAwait(false);
                OnPropertyChanged(nameof(Loading));

                JobSubstrate jobSubstrateTransient = DataSource.JobSubstrate;

                // An existing prediction is reused; otherwise a new Predicted measurement is built
                // from the last sample so the edited recipe has somewhere to live.
                JobMeasurement? prediction = DataSource.LastPredictedMeasurement;
                if (prediction == null)
                {
                    prediction = jobMeasurementFactory.Create(DataSource.LastSampleMeasurement,
                        DataSource.DefaultCondition,
                        DataSource.JobConditions, MeasurementClassification.Predicted);
                }

                var measurementRecipe = EditPredictionRecipeViewModel.GetEditedObject();

                prediction.SetJobMeasurementRecipe(measurementRecipe);

                // An edited recipe without ingredients cannot be predicted, so the method stops
                // after logging.
                if (prediction.MeasurementRecipe.Ingredients.Count == 0)
                {
                    logger.Debug("Empty recipe");
                    return;
                }

                // Prediction is run with empty price arrays, unlike CorrectAsync which passes the
                // loaded prices.
                var intermediateResults = jobRecipePredictor.Predict(
                    prediction,
                    DataSource.LastSampleMeasurement,
                    DataSource.TargetMeasurement,
                    jobSubstrateTransient,
                    DataSource.ColorantSetForLastMeasurementRecipe,
                    new Ingredient_UserGroup_Price[0],
                    new Ingredient_UserGroup_Price[0], objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.BatchCorrectionAbsolute),
                    objectFactory.Create<IUserState>().GetUserId(), CancellationToken);

                if (intermediateResults.Count == 0)
                {
                    CreateWarningToastrInternal(LiteralsResx.EMPTY);
                    return;
                }

                // Only the first result is used, and only when it contains solid recipes; it
                // becomes a non-virtual suggestion that is taken over at once.
                IntermediateResult intermediateResult = intermediateResults[0];
                if (intermediateResult.Recipe?.PredictedSample?.SolidRecipes?.Count > 0)
                {
                    CreateInfoToastrInternal(LiteralsResx.Success);
                    RecipeCorrectionSuggestion suggestion =
                        TakeOverPredictionFromIntermediateResult(intermediateResult, false);
                    await TakeOverAsync(suggestion).ConfigureAwait(false);
                    RaisePredictionChangedEvent();
                }
            }
            catch (RecipeCalculationErrorException e)
            {
                CreateWarningToastrInternal(e.Message);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.ColorQuality, nameof(PredictAsync));
            }
            finally
            {
                if (waitSuccess)
                {
                    loadingSemaphoreSlim.Release();
                }

                OnPropertyChanged(nameof(Loading));
                TriggerLoadingChanged();
            }
        }

        private async Task ManualCorrectAsync()
        {
            // Calculates like the automatic correction, then reloads the prediction editor with
            // the new prediction so the user can adjust it further.
            await CorrectAsync(State).ConfigureAwait(false);
            ColorQualityWizardRecipeSettings cqWzSettings = DataSource.Settings.TemplateData.ColorQualityWizardRecipeSettings;

            await EditPredictionRecipeViewModel.InitializeAsync(DataSource.ColorantSetForLastMeasurementRecipe,
                DataSource.TargetMeasurement?.MeasurementRecipe, DataSource.LastSampleMeasurement?.MeasurementRecipe,
                DataSource.LastPredictedMeasurement?.MeasurementRecipe,
                cqWzSettings).ConfigureAwait(false);
        }

        private async Task AutoCorrectAsync()
        {
            await CorrectAsync(State).ConfigureAwait(false);
        }

        private async Task CorrectAsync(ColorQualityCorrectionState correctionState)
        {
            bool waitSuccess = false;
            try
            {
                if (!hasIngredientsOpticalData)
                {
                    CreateErrorToastrInternal(LiteralsResx.OPTICAL_DATA_FOR_DEFAULT_INGREDIENTS_MISSING);
                    return;
                }

                if (Loading)
                {
                    CreateInfoToastrInternal(LiteralsResx.TheTaskIsStillRunning);
                    return;
                }

                // The 300 ms pause comes after acquiring the semaphore and before Loading is
                // announced.
                waitSuccess = await loadingSemaphoreSlim.WaitAsync(-1, CancellationToken).ConfigureAwait(false);
                await SleepService.WaitAsync(TimeSpan.FromMilliseconds(300), CancellationToken)
                    .ConfigureAwait(false);
                OnPropertyChanged(nameof(Loading));

                await Task.Run(() =>
                {
                    JobSubstrate jobSubstrateTransient = DataSource.JobSubstrate;

                    JobMeasurement measurementTransient = jobMeasurementFactory.Create(DataSource.LastSampleMeasurement,
                        DataSource.DefaultCondition,
                        DataSource.JobConditions, MeasurementClassification.Predicted);

                    // Starts from an empty combination list; when the sample's combinatorics
                    // parameters name an exclude list, that list is loaded instead and may be null
                    // if nothing matches.
                    IngredientCombiList? ingredientCombiList = new IngredientCombiList();
                    Guid? excludeListOid =
                        DataSource.LastSampleMeasurement?.MeasurementRecipe?.CombinatoricsParameters
                            ?.IngredientCombiListData?.ExcludeListOid;
                    if (excludeListOid.HasValue)
                    {
                        ingredientCombiList =
                            ingredientCombiListRepository.GetByFilter(
                                new IngredientCombiListFilterSet(new[] { excludeListOid.Value }),
                                colibriCancellationTokenSource.Token).FirstOrDefault();
                    }

                    List<IntermediateResult> intermediateResults;
                    // In the prediction-edit state the corrector works from a fresh Predicted copy
                    // of the sample; any other state corrects from the sample alone.
                    if (correctionState == ColorQualityCorrectionState.EditPrediction)
                    {
                        intermediateResults = jobRecipeCorrector.CorrectWithPrediction(
                            measurementTransient,
                            new[] { DataSource.LastSampleMeasurement },
                            DataSource.TargetMeasurement,
                            jobSubstrateTransient,
                            DataSource.ColorantSetForLastMeasurementRecipe,
                            objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.BatchCorrectionAbsolute),
                            DataSource.Settings.TemplateData.GetRecipeCorrectionDeltaAttributeType().DeltaType,
                            ingredientUserGroupPricesAndConcentrationFactors,
                            new Ingredient_UserGroup_Price[0],
                            ingredientCombiList, CancellationToken
                        );
                    }
                    else
                    {
                        // IMPORTANT - null prediction data.
                        measurementTransient.JobMeasurementData = null;
                        // The prediction data is cleared on the transient measurement before
                        // correcting without prediction.
                        intermediateResults = jobRecipeCorrector.CorrectWithoutPrediction(
                            new[] { DataSource.LastSampleMeasurement },
                            DataSource.TargetMeasurement,
                            jobSubstrateTransient,
                            DataSource.ColorantSetForLastMeasurementRecipe,
                            objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.BatchCorrectionAbsolute),
                            DataSource.Settings.TemplateData.GetRecipeCorrectionDeltaAttributeType().DeltaType,
                            ingredientUserGroupPricesAndConcentrationFactors,
                            new Ingredient_UserGroup_Price[0],
                            ingredientCombiList, CancellationToken
                        );
                    }

                    // Results become suggestions with their own success or warning toast; no
                    // results empty the list and show an error.
                    if (intermediateResults.Count > 0)
                    {
                        UpdateCorrectionSuggestions(intermediateResults, false);
                    }
                    else
                    {
                        correctionSuggestions.Clear();
                        OnPropertyChanged(nameof(CorrectionSuggestions));
                        CreateErrorToastrInternal("Could not calculate valid corrections.");
                    }
                }, CancellationToken);
            }
            catch (OperationCanceledException e)
            {
                logger.Debug(e);
            }
            catch (UserFriendlyException e)
            {
                logger.Debug(e);
                CreateWarningToastrInternal(e.Reason);
            }
            catch (RecipeCalculationErrorException e)
            {
                CreateWarningToastrInternal(e.Message);
            }
            catch (Exception e)
            {
                // Failures that arrive after cancellation was requested are only logged, so
                // closing the widget does not show error toasts.
                if (CancellationToken.IsCancellationRequested)
                {
                    logger.Debug("Error during cancelled task.", e);
                    return;
                }

                ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.ColorQuality, nameof(CorrectAsync));
            }
            finally
            {
                if (waitSuccess)
                {
                    loadingSemaphoreSlim.Release();
                }

                OnPropertyChanged(nameof(Loading));
                TriggerLoadingChanged();

                // Runs even after an early return: the first suggestion, or Guid.Empty when the
                // list is empty, is selected and taken over.
                Guid firstOrDefault = CorrectionSuggestions.Select(i => i.Oid).FirstOrDefault();
                await SelectCorrectionSuggestionAsync(firstOrDefault).ConfigureAwait(false);
            }
        }

        private void UpdateCorrectionSuggestions(List<IntermediateResult>? intermediateResults, bool isVirtual)
        {
            // The list is refilled in place; a null input clears it without a toast, which is how
            // sequence changes and accepted edits discard old suggestions.
            correctionSuggestions.Clear();
            correctionSuggestions.AddRange(GetSuggestions(intermediateResults ?? new List<IntermediateResult>(),
                isVirtual));
            OnPropertyChanged(nameof(CorrectionSuggestions));

            if (DataSource.LastSampleMeasurement != null)
            {
                // Storing the list on the sample lets InitAsyncInternal restore the same
                // suggestions after a reload.
                DataSource.LastSampleMeasurement.CorrectionSuggestions = correctionSuggestions;
            }

            if (intermediateResults == null)
            {
                return;
            }

            // With an empty result list, success or failure is reported here; callers that pass
            // null get no toast.
            if (CorrectionSuggestions.Count > 0)
            {
                CreateSuccessToastrInternal(LiteralsResx.Success);
            }
            else
            {
                CreateWarningToastrInternal(LiteralsResx.CORRECTION_NOT_POSSIBLE);
            }
        }

        private RecipeCorrectionSuggestion TakeOverPredictionFromIntermediateResult(
            IntermediateResult im,
            bool isVirtual
        )
        {
            logger.DebugFormat("Taking prediction '{0}' from intermediate result.", im.ColorantsList);

            // Replaces any earlier warning text with the predicted sample's warnings on one line.
            KeyValuePairs warnings = KeyValuePairs.FromSerialString(im.Recipe.PredictedSample.SeWarning);
            Warning = warnings.ToSingleLineString();

            JobMeasurement measurementRecipePhysicalJobMeasurement;
            // A virtual suggestion gets a new physical measurement built from the result's
            // physical sample; a normal one reuses the current sample.
            if (isVirtual)
            {
                measurementRecipePhysicalJobMeasurement = jobMeasurementFactory.CreateFromClassicSample(
                        im.Recipe.PhysicalSample.ToCQSample<CQSample>(), DataSource.DefaultCondition,
                        DataSource.JobType.TypeEnum)
                    .FirstOrDefault();
            }
            else
            {
                measurementRecipePhysicalJobMeasurement = DataSource.LastSampleMeasurement;
            }

            // The predicted sample is converted with a wildcard condition for the default
            // illuminant and observer, so measurements for every filter setting are produced and
            // sorted below.
            List<JobMeasurement> measurementRecipePredictedJobMeasurement = jobMeasurementFactory.CreateFromClassicSample(
                im.Recipe.PredictedSample.ToCQSample<CQSample>(), jobConditionFactory.CreateWildcard(
                    DataSource.DefaultCondition.StdIlluminant,
                    DataSource.DefaultCondition.StdObserver,
                    new List<JobLimit>()
                ),
                DataSource.JobType.TypeEnum);
            List<JobMeasurement> filterDefaultMeasurements = new List<JobMeasurement>();
            List<JobMeasurement> nonFilterDefaultMeasurements = new List<JobMeasurement>();

            foreach (JobMeasurement jobMeasurement in measurementRecipePredictedJobMeasurement)
            {
                if (jobMeasurement.GetDataAs<AbstractJobMeasurementData>().FitsFactsFilter(DataSource.DefaultCondition))
                {
                    filterDefaultMeasurements.Add(jobMeasurement);
                }
                else
                {
                    nonFilterDefaultMeasurements.Add(jobMeasurement);
                }
            }

            // Measurements exist but none fit the default condition's filter, so a
            // FilterMismatchException describes the first mismatching one.
            if (filterDefaultMeasurements.Count == 0 && nonFilterDefaultMeasurements.Count > 0)
            {
                AbstractJobMeasurementData nonMatchJobMeasurementData =
                    nonFilterDefaultMeasurements.First().GetDataAs<AbstractJobMeasurementData>();
                throw new FilterMismatchException(DataSource.DefaultCondition, nonMatchJobMeasurementData);
            }

            JobMeasurement? measurementRecipePredictedJobMeasurementFirstOrDefault = filterDefaultMeasurements.FirstOrDefault();
            // Reached when the predicted sample produced no measurements at all.
            if (measurementRecipePredictedJobMeasurementFirstOrDefault == null)
            {
                throw new InvalidOperationException("measurementRecipePredictedJobMeasurement was null.");
            }

            JobMeasurementRecipe measurementRecipe;
            if (isVirtual)
            {
                if (measurementRecipePhysicalJobMeasurement == null)
                {
                    throw new InvalidOperationException("measurementRecipePhysicalJobMeasurement was null.");
                }

                // For a virtual suggestion the physical recipe is rebuilt from the result and
                // attached to the new physical measurement, and that recipe is then the basis for
                // the predicted recipe.
                JobMeasurementRecipe jobMeasurementRecipe =
                    jobMeasurementRecipeFactory.CreateFromPhysical(im.Recipe.ToCQResult(sumLimitsFactory));
                measurementRecipePhysicalJobMeasurement.SetJobMeasurementRecipe(jobMeasurementRecipe);
                measurementRecipePredictedJobMeasurementFirstOrDefault.Classification = MeasurementClassification.Undefined;
                measurementRecipe = jobMeasurementRecipe;
            }
            else
            {
                measurementRecipe = DataSource.LastSampleMeasurement.MeasurementRecipe;
            }

            measurementRecipePredictedJobMeasurementFirstOrDefault.Name = im.ParallelTemplateName;

            JobMeasurementRecipe currentPredictedJobMeasurementRecipe =
                CreateJobMeasurementRecipeFromIntermediateResult(im, measurementRecipe);
            measurementRecipePredictedJobMeasurementFirstOrDefault.SetJobMeasurementRecipe(
                currentPredictedJobMeasurementRecipe);
            measurementRecipePredictedJobMeasurementFirstOrDefault.Classification = MeasurementClassification.Predicted;
            // Giving the prediction the target's Id is what lets ReplaceCurrentPrediction find and
            // replace it later.
            measurementRecipePredictedJobMeasurementFirstOrDefault.Id = DataSource.TargetMeasurement.Id;

            // The delta type name shown with the suggestion is the first attribute type of the
            // result's delta type, or null when there is none.
            AttributeType deltaType = DeltaAttributeType.FromEnum(im.Recipe.CalculationParameters.GetDeltaType()).GetAttributeTypes()?.First();
            var suggestion = new RecipeCorrectionSuggestion(measurementRecipePhysicalJobMeasurement,
                measurementRecipePredictedJobMeasurementFirstOrDefault,
                im.DeltaEWithOffset, deltaType?.DisplayName, amountType, NumDigitsFormulation, GetBatchCorrectionMode(),
                isVirtual);

            return suggestion;
        }

        private async Task TakeOverAsync(RecipeCorrectionSuggestion suggestion)
        {
            logger.DebugFormat("Taking prediction '{0}' from suggestion.", suggestion.Oid);
            // Copies the prediction's transient warnings into Warning before the measurements are
            // replaced.
            JobMeasurement prediction = suggestion.GetPrediction();
            KeyValuePairs warnings = prediction.MeasurementRecipe.TransientWarnings;
            Warning = warnings.ToSingleLineString();

            // A virtual suggestion first replaces the physical recipe without raising an event,
            // then the prediction, then raises one sequence event for both changes.
            if (suggestion.IsVirtual)
            {
                ReplaceCurrentPhysicalRecipe(suggestion.GetPhysical().MeasurementRecipe, false);
            }

            ReplaceCurrentPrediction(prediction);
            if (suggestion.IsVirtual)
            {
                RaiseSequenceChangedEvent();
            }
            // The read-only view is refreshed with the new sample and prediction recipes; it does
            // not wait for the reload that the raised events start.
            await ReadonlyFormulationViewModel.InitializeAsync(amountType, DataSource.LastSampleMeasurement?.MeasurementRecipe,
                DataSource.Settings.TemplateData.ColorQualityWizardRecipeSettings,
                DataSource.LastPredictedMeasurement?.MeasurementRecipe).ConfigureAwait(false);
        }

        private JobMeasurementRecipe CreateJobMeasurementRecipeFromIntermediateResult(
            IntermediateResult im,
            JobMeasurementRecipe physical
        )
        {
            // The predicted recipe comes from the result; in addition mode the physical recipe and
            // the prediction go to BatchAdditionUpscaling with the current amount type, otherwise
            // the prediction is returned as built.
            JobMeasurementRecipe currentPredictedJobMeasurementRecipe =
                jobMeasurementRecipeFactory.CreateFromPredicted(im.Recipe.ToCQResult(sumLimitsFactory));
            BatchCorrectionModeTypeSafe correctionMode =
                BatchCorrectionModeTypeSafe.FromEnumOrDefault(
                    currentPredictedJobMeasurementRecipe
                        .FormulationParameters
                        .ToFormulationParameters()
                        .GetBatchCorrectionModeOrDefault());
            if (correctionMode.IsAdditionMode)
            {
                jobFormulationService.BatchAdditionUpscaling(physical, currentPredictedJobMeasurementRecipe,
                    amountType);
            }

            return currentPredictedJobMeasurementRecipe;
        }

        private void ShowSettings()
        {
            // Without a physical recipe there are no parameters to show, so the settings panel
            // stays closed.
            JobMeasurementRecipe? jobMeasurementRecipeTransient = DataSource.LastPhysicalJobMeasurementRecipe;
            if (jobMeasurementRecipeTransient == null)
            {
                return;
            }

            // The settings panel replaces the read-only formulation view while it is open.
            FormulationViewModel.SetData(jobMeasurementRecipeTransient.CalculationParameters.ToCalculationParameters(),
                jobMeasurementRecipeTransient.FormulationParameters.ToFormulationParameters(),
                DataSource.ColorantSetForLastMeasurementRecipe.GetSubIndustryOrDefault());

            ShowFormulationViewModel = true;
            ShowReadonlyFormulationViewModel = false;
        }

        private void CloseSettings()
        {
            (CalculationParameters cp, FormulationParameters fp, SubIndustryTypeSafe subIndustry) =
                FormulationViewModel.GetData();

            JobMeasurementRecipe? jobMeasurementRecipeTransient = DataSource.LastPhysicalJobMeasurementRecipe;
            if (jobMeasurementRecipeTransient == null)
            {
                return;
            }

            // Edited parameters are written back to the physical recipe first, so listeners of the
            // prediction event see the new values.
            jobMeasurementRecipeTransient.CalculationParameters = cp.ToCQCalculationParameters();
            jobMeasurementRecipeTransient.FormulationParameters = fp.ToCQFormulationParameters();

            // on setting the default measurement classification to physical, then updating the settings, and setting the classification back it did not equal the predicted recipe parameter state. Can switch between colormatch prediction (measured thickness) and prediction (default thickness).
            RaisePredictionChangedEvent();

            // The prediction then receives the physical recipe's parameters, keeping both recipes
            // on the same calculation and formulation settings.
            JobMeasurementRecipe? predictionMeasurementRecipe = DataSource.LastPredictedMeasurement?.MeasurementRecipe;
            JobMeasurementRecipe? physicalMeasurementRecipe = DataSource.LastPhysicalJobMeasurementRecipe;

            if (predictionMeasurementRecipe != null &&
                physicalMeasurementRecipe != null)
            {
                predictionMeasurementRecipe.CalculationParameters = physicalMeasurementRecipe.CalculationParameters;
                predictionMeasurementRecipe.FormulationParameters = physicalMeasurementRecipe.FormulationParameters;
            }

            ShowFormulationViewModel = false;
            ShowReadonlyFormulationViewModel = true;
        }

        private async Task VirtualRecipeCorrectionAsync()
        {
            bool waitSuccess = false;
            try
            {
                // The permission is checked again here, not only through
                // VirtualRecipeCorrectionEnabled; the thrown exception is reported by the catch
                // below.
                if (!objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.VirtualRecipeCorrectionAllowed))
                {
                    throw new NotEnoughPermissionsException();
                }

                waitSuccess = await loadingSemaphoreSlim.WaitAsync(-1, CancellationToken)
                    .ConfigureAwait(false);
                OnPropertyChanged(nameof(Loading));
                JobSubstrate jobSubstrateTransient = DataSource.JobSubstrate;

                // Virtual correction uses no prices and no combination lists; the results become
                // virtual suggestions, each carrying its own physical recipe.
                List<IntermediateResult> intermediateResults = jobRecipeCorrector.CorrectWithVirtualRecipeCorrection(
                    new[] { DataSource.LastSampleMeasurement },
                    DataSource.TargetMeasurement,
                    jobSubstrateTransient,
                    DataSource.ColorantSetForLastMeasurementRecipe,
                    objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.BatchCorrectionAbsolute),
                    3,
                    DataSource.Settings.TemplateData.GetRecipeCorrectionDeltaAttributeType().DeltaType,
                    new Ingredient_UserGroup_Price[0],
                    new Ingredient_UserGroup_Price[0],
                    new IngredientCombiList[0], CancellationToken);

                logger.DebugFormat("Calculated '{0}' virtual correction predictions.", intermediateResults.Count);

                UpdateCorrectionSuggestions(intermediateResults, true);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.ColorQuality, nameof(VirtualRecipeCorrectionAsync));
            }
            finally
            {
                if (waitSuccess)
                {
                    loadingSemaphoreSlim.Release();
                }

                OnPropertyChanged(nameof(Loading));
                TriggerLoadingChanged();
            }
        }

        /// <summary>
        /// The four toast helpers differ only in message type; each shows the message under the
        /// module name from the white label service.
        /// </summary>
        private void CreateSuccessToastrInternal(string message)
        {
            CreateToastr(
                message,
                whiteLabelService.ModuleName(ColibriModule.ColorQuality),
                ToastrTypeEnum.TaskDone,
                ToastrMessageTypeEnum.ToastSuccess);
        }

        private void CreateWarningToastrInternal(string message)
        {
            CreateToastr(
                message,
                whiteLabelService.ModuleName(ColibriModule.ColorQuality),
                ToastrTypeEnum.TaskDone,
                ToastrMessageTypeEnum.ToastWarning);
        }

        private void CreateInfoToastrInternal(string message)
        {
            CreateToastr(
                message,
                whiteLabelService.ModuleName(ColibriModule.ColorQuality),
                ToastrTypeEnum.TaskDone,
                ToastrMessageTypeEnum.ToastInfo);
        }

        private void CreateErrorToastrInternal(string message)
        {
            CreateToastr(
                message,
                whiteLabelService.ModuleName(ColibriModule.ColorQuality),
                ToastrTypeEnum.TaskDone,
                ToastrMessageTypeEnum.ToastError);
        }

        private async Task CorrectionSuggestionSelectedAsync()
        {
            bool waitSuccess = false;
            try
            {
                // Takes the semaphore, so it cannot overlap a load or a correction; CorrectAsync
                // calls it only after releasing its own wait.
                waitSuccess = await loadingSemaphoreSlim.WaitAsync(-1, CancellationToken).ConfigureAwait(false);
                OnPropertyChanged(nameof(Loading));
                // A null or empty Oid means no suggestion is selected, which happens after a
                // failed parse or a correction without results.
                if (SelectedCorrectionSuggestionOid == null ||
                    SelectedCorrectionSuggestionOid == Guid.Empty)
                {
                    logger.Debug("No correction suggestion selected.");
                    return;
                }

                RecipeCorrectionSuggestion? suggestion =
                    CorrectionSuggestions.FirstOrDefault(i =>
                        i.Oid == SelectedCorrectionSuggestionOid);
                // A selected Oid not present in the current list is reported as an error instead
                // of being ignored.
                if (suggestion == null)
                {
                    throw new InvalidOperationException($"Could not find suggestion " +
                                                        $"'{SelectedCorrectionSuggestionOid}'.");
                }

                await TakeOverAsync(suggestion).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.ColorQuality, nameof(CorrectionSuggestionSelectedAsync));
            }
            finally
            {
                if (waitSuccess)
                {
                    loadingSemaphoreSlim.Release();
                }

                OnPropertyChanged(nameof(Loading));
                TriggerLoadingChanged();
            }
        }

        private List<RecipeCorrectionSuggestion> GetSuggestions(IList<IntermediateResult> intermediateResults,
            bool isVirtual)
        {
            Check.ArgumentNullCheck(intermediateResults, nameof(intermediateResults), nameof(GetSuggestions));
            // Recommended suggestions come first and the rest keep their order; for example A, B
            // (recommended), C becomes B, A, C because false sorts before true.
            return intermediateResults.Select(res => TakeOverPredictionFromIntermediateResult(res, isVirtual))
                .OrderBy(rcs => !rcs.Recommended).ToList();
        }

        private void SetState(ColorQualityCorrectionState newState)
        {
            // Every state change passes through here so the visibility flags always match State.
            State = newState;
            UpdateVisibilityWithState();
        }

        private void UpdateVisibilityWithState()
        {
            // At most one panel is visible: none when Undefined, the read-only view in Auto, and
            // the matching editor in each edit state; the settings panel is switched separately.
            HideEverything = State == ColorQualityCorrectionState.Undefined;
            ShowReadonlyFormulationViewModel = !HideEverything && State == ColorQualityCorrectionState.Auto;
            ShowEditPhysicalRecipeIngredientsViewModel =
                !HideEverything && State == ColorQualityCorrectionState.EditPhysical;
            ShowEditPredictionRecipeViewModel =
                !HideEverything && State == ColorQualityCorrectionState.EditPrediction;
        }

        private bool CheckIngredientsOpticalData(ColorantSet colorantSet, JobMeasurement measurement)
        {
            // A missing colorant set or recipe counts as lacking optical data, which blocks
            // prediction and correction.
            if (colorantSet?.ColorantSetIngredient == null || measurement?.MeasurementRecipe?.Ingredients == null)
            {
                return false;
            }

            // Every ingredient must be the solvent or appear in the colorant set; a recipe without
            // ingredients passes, because All is true for an empty list.
            return measurement.MeasurementRecipe.Ingredients.All(ingredient =>
                ingredient.IngredientOid == INGREDIENT_GUID.SOLVENT_OID ||
                colorantSet.ColorantSetIngredient.FirstOrDefault(
                    csIngredient => csIngredient.IngredientOid == ingredient.IngredientOid) != null);
        }

        private void RaisePredictionChangedEvent()
        {
            // Uses -1 as the target Id when no target exists; the event goes through the color
            // quality, which leads to a reload here as well.
            DataSource?.LastSampleMeasurement?.JobSequence?.ColorQuality?.RaiseRecipePredictionChangedEvent(
                new RecipePredictionChangedEventArgs(DataSource?.TargetMeasurement?.Id ?? -1));
        }

        private void RaiseSequenceChangedEvent()
        {
            // Reports the sequence by PhysicalJobSequenceOid, which is Guid.Empty when the
            // sample's sequence is not a JobSequence.
            DataSource.LastSampleMeasurement?.JobSequence?.ColorQuality?.RaiseSequenceChangedEvent(
                new SelectedJobSequenceChangedEventArgs(PhysicalJobSequenceOid));
        }
    }
}
