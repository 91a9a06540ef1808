/*
 * Backs the strip-chart step of a job definition. It keeps a grid of patch models (rows by
 * columns) in step with the job target's measurements, and lets the user resize the grid, fill
 * patches from CGATS, CxF, the sample database, a computed CIELab spectrum or a live measurement,
 * and group full-tone and halftone patches. The host calls InitializeAsync to hook the child
 * view-model events, then OnEnter, which builds the layout and grid and hands callbacks to the
 * accordion and chart-details view models; those children call back here for each user action. The
 * fields patchModels, numberOfPatchModelRows/Columns, nextId and the selected cell are shared
 * state; every layout change reconciles them with jobTarget.Measurements. OnExitStep writes
 * coordinates, names and full-tone links back into the measurement metadata.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.Interfaces.Services.Job;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Notification;
using Selratia.Domain.SpectroAbstraction.Dto;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.Enum;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.ImportExportTools.Abstractions.Interfaces.Cxf;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.SpectroServer.Abstraction.Dto;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Ui.CieLabDefinition.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Modal.Services;
using Selratia.Ui.MultipleSelection.Models;
using Selratia.Ui.SampleSelection.ViewModels;
using Selratia.Ui.StripChartDefinition.Accordion.ViewModels;
using Selratia.Ui.StripChartDefinition.CgatsImportDefinition.ViewModels;
using Selratia.Ui.StripChartDefinition.ChartDetails.Interfaces;
using Selratia.Ui.StripChartDefinition.ChartDetails.Services;
using Selratia.Ui.StripChartDefinition.ChartDetails.ViewModels;
using Selratia.Ui.StripChartDefinition.LayoutDefinition.Models;
using Selratia.Ui.StripChartDefinition.LayoutDefinition.ViewModels;
using Selratia.Ui.StripChartDefinition.Main.Models;
using Selratia.Ui.StripChartDefinition.Main.Services;
using Selratia.Ui.StripChartDefinition.PatchDefinition;
using Selratia.Ui.StripChartDefinition.PatchDefinition.Interfaces;
using Selratia.Ui.StripChartDefinition.ToneValueSelection.Models;
using Selratia.Ui.StripChartDefinition.ToneValueSelection.ViewModels;
using Newtonsoft.Json;
using ObriLin.Core.Files;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;

namespace Selratia.Ui.StripChartDefinition.Main.ViewModels
{
    /// <summary>
    /// Acts as the target-definition view model for strip charts and owns the grid. The accordion
    /// and chart-details children only show it and report user actions through the delegates passed
    /// in OnEnter.
    /// </summary>
    public class StripChartDefinitionViewModel : ColibriViewModel, ITargetDefinitionViewModel, IDisposable
    {
        private readonly IWhiteLabelService whiteLabelService;
        private readonly IColorQualityUiValidationService colorQualityUiValidationService;
        private readonly ICmykJobMeasurementValidationService cmykJobMeasurementValidationService;
        /// <summary>
        /// Holds the requested chart geometry: row and column counts, patch size and gaps in
        /// millimetres. The constructor creates it once and passes the same instance to the
        /// accordion, so its edits land here. UpdatePatchModelChart compares it with the actual
        /// grid size to decide whether to rebuild.
        /// </summary>
        private readonly LayoutModel layoutModel;
        private readonly IColibriLoggerSingleton logger;
        private readonly IColorCoordinateCalculator colorCoordinateCalculator;
        private readonly IJobTargetUiService jobTargetUiService;
        private readonly ILibraryUiService libraryUiService;
        private readonly IJobConditionsService jobConditionsService;
        private readonly IJobMeasurementFactory jobMeasurementFactory;
        private readonly IJobSequenceMetaDataFactory jobSequenceMetaDataFactory;
        private readonly IJobSequenceMetaDataPrintFactory jobSequenceMetaDataPrintFactory;
        private readonly PatchModelFactory patchModelFactory;
        private readonly IIso12642Importer iso12642Importer;
        private readonly IIso12642DescriptorToJobMeasurementConverter iso12642DescriptorToJobMeasurementConverter;
        private readonly ICxF3StreamReader cxF3StreamReader;
        private readonly ICxf3ToA15Converter cxf3ToA15Converter;
        private readonly CieLabDefinitionViewModel cieLabDefinitionViewModel;
        private readonly ToneValueSelectionDialogViewModel toneValueSelectionDialogViewModel;
        private readonly SampleSelectionViewModel sampleSelectionViewModel;
        private readonly CgatsImportDefinitionViewModel cgatsImportDefinitionViewModel;
        private readonly IDataBrowserBizService dataBrowserBizService;
        /// <summary>
        /// Lists the patches whose IsMemberOfSelectedGroup flag is currently set, so
        /// ClearPatchAssociation can reset exactly those without scanning the grid.
        /// </summary>
        private readonly List<PatchModel> currentPatchGroup = new List<PatchModel>();
        /// <summary>
        /// Supplies the token passed to this class's background tasks and service calls. Dispose
        /// disposes it.
        /// </summary>
        private readonly SelratiaCancellationTokenSource colibriCancellationTokenSource = new SelratiaCancellationTokenSource();
        private CancellationToken CancellationToken => colibriCancellationTokenSource.CancellationTokenSource.Token;

        private JobType jobType;
        private JobLimitTemplate jobLimitTemplate;
        private JobCondition defaultCondition;
        private Func<IReadOnlyCollection<JobCondition>> getConditionsDelegate;
        private bool isTemplate;
        private JobTarget jobTarget;
        /// <summary>
        /// Indexed as [row, column], that is [y, x]. It is null until a grid is built and again
        /// after Reset. Cells are read back through GetPatchModelAtCoordinates, which casts them to
        /// PatchModel.
        /// </summary>
        private IChartItemModel[,] patchModels;
        /// <summary>
        /// Together with numberOfPatchModelRows, this gives the dimensions of the patchModels array
        /// actually in memory. These can differ from layoutModel until UpdatePatchModelChart or
        /// CreateEmptyPatchModelChart copies the layout values over.
        /// </summary>
        private int numberOfPatchModelColumns;
        private int numberOfPatchModelRows;
        private PatchModel selectedItem;
        /// <summary>
        /// This and selectedRowIndex locate SelectedItem in the grid. Reset sets them to -1 and
        /// OnPatchSelection or a CGATS import sets them again. AddMeasurements uses them as the
        /// starting cell for inserted measurements.
        /// </summary>
        private int selectedColumnIndex;
        private int selectedRowIndex;
        /// <summary>
        /// Holds the Id to give the next placeholder job measurement. InitializeNextId sets it to
        /// one above the largest Id on the target, and each new empty patch measurement takes it
        /// and increments it.
        /// </summary>
        private int nextId;
        private bool loading;
        private AccordionViewModel accordionViewModel;
        private ChartDetailsViewModel chartDetailsViewModel;

        /// <summary>
        /// Holds the property-change subscriptions on the currently selected patch only; it is
        /// rebuilt every time SelectedItem is assigned.
        /// </summary>
        private PropertyChangedHandlerManager propertyChangedHandlerManager;
        /// <summary>
        /// Holds the name and an in-memory copy of a CGATS file from the moment it is picked until
        /// ImportCgats or a failed LoadCGats releases them through ResetCgatsRelatedParameters.
        /// </summary>
        private string cgatsFileName;
        private Stream cgatsStream;
        /// <summary>
        /// Remembers the scan-mode flag from the last measurement metadata, so
        /// UpdateMeasurementMetaData can send it back unchanged when only the layout changed.
        /// </summary>
        private bool isScanModeActive;

        /// <summary>
        /// Stores the injected services and child view models and creates the layout model. Event
        /// subscriptions are deliberately left to InitializeAsync, so a constructed instance reacts
        /// to nothing until that runs.
        /// </summary>
        public StripChartDefinitionViewModel(
            AccordionViewModel newAccordionViewModel,
            ChartDetailsViewModel newChartDetailsViewModel,
            CieLabDefinitionViewModel newCieLabDefinitionViewModel,
            ToneValueSelectionDialogViewModel newToneValueSelectionDialogViewModel,
            IWhiteLabelService whiteLabelService,
            IColorQualityUiValidationService colorQualityUiValidationService,
            ICmykJobMeasurementValidationService cmykJobMeasurementValidationService,
            IColibriLoggerSingleton logger,
            IColorCoordinateCalculator colorCoordinateCalculator,
            IJobTargetUiService jobTargetUiService,
            ILibraryUiService libraryUiService,
            IJobConditionsService jobConditionsService,
            IJobSequenceMetaDataFactory jobSequenceMetaDataFactory,
            IJobSequenceMetaDataPrintFactory jobSequenceMetaDataPrintFactory,
            IIso12642Importer iso12642Importer,
            ICxF3StreamReader cxF3StreamReader,
            PatchModelFactory patchModelFactory,
            IIso12642DescriptorToJobMeasurementConverter iso12642DescriptorToJobMeasurementConverter,
            SampleSelectionViewModel sampleSelectionViewModel,
            IJobMeasurementFactory jobMeasurementFactory,
            CgatsImportDefinitionViewModel cgatsImportDefinitionViewModel,
            IDataBrowserBizService dataBrowserBizService,
            ICxf3ToA15Converter cxf3ToA15Converter
        )
        {
            this.whiteLabelService = whiteLabelService;
            this.colorQualityUiValidationService = colorQualityUiValidationService;
            this.cmykJobMeasurementValidationService = cmykJobMeasurementValidationService;
            this.logger = logger;
            this.colorCoordinateCalculator = colorCoordinateCalculator;
            this.sampleSelectionViewModel = sampleSelectionViewModel;
            this.jobConditionsService = jobConditionsService;
            this.jobMeasurementFactory = jobMeasurementFactory;
            this.cgatsImportDefinitionViewModel = cgatsImportDefinitionViewModel;
            this.dataBrowserBizService = dataBrowserBizService;
            this.cxf3ToA15Converter = cxf3ToA15Converter;
            this.jobTargetUiService = jobTargetUiService;
            this.libraryUiService = libraryUiService;
            this.jobSequenceMetaDataFactory = jobSequenceMetaDataFactory;
            this.jobSequenceMetaDataPrintFactory = jobSequenceMetaDataPrintFactory;
            this.iso12642Importer = iso12642Importer;
            this.cxF3StreamReader = cxF3StreamReader;
            this.patchModelFactory = patchModelFactory;
            this.iso12642DescriptorToJobMeasurementConverter = iso12642DescriptorToJobMeasurementConverter;
            layoutModel = new LayoutModel();
            AccordionViewModel = newAccordionViewModel;
            ChartDetailsViewModel = newChartDetailsViewModel;
            cieLabDefinitionViewModel = newCieLabDefinitionViewModel;
            toneValueSelectionDialogViewModel = newToneValueSelectionDialogViewModel;
        }

        /// <summary>
        /// Subscribes to layout changes and patch selection, then awaits the patch model factory's
        /// own initialization. Dispose removes the same two handlers.
        /// </summary>
        public async Task InitializeAsync()
        {
            AccordionViewModel.LayoutDefinitionViewModel.ChangesApplied += OnChartLayoutDefinitionChanges;
            ChartDetailsViewModel.SelectionChanged += OnPatchSelection;
            await patchModelFactory.InitializeAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// The setter re-runs InitializePropertyChangedHandlerManager, so attribute edits on the
        /// previously selected patch stop triggering OnPatchModelAttributeChange. Code that writes
        /// the selectedItem field directly skips that step.
        /// </summary>
        private PatchModel SelectedItem
        {
            get => selectedItem;
            set
            {
                selectedItem = value;
                InitializePropertyChangedHandlerManager();
            }
        }

        /// <summary>
        /// Marks that an import is running. ImportFromDatabaseAsync reads it to refuse a second
        /// concurrent import, and the CGATS paths raise and lower it around their work.
        /// </summary>
        public bool Loading
        {
            get => loading;
            private set => SetValue(ref loading, value);
        }

        public AccordionViewModel AccordionViewModel
        {
            get => accordionViewModel;
            private set => SetValue(ref accordionViewModel, value);
        }

        public ChartDetailsViewModel ChartDetailsViewModel
        {
            get => chartDetailsViewModel;
            private set => SetValue(ref chartDetailsViewModel, value);
        }

        /// <summary>
        /// Applies the patch limit to the product of the two dimensions. For example, 30 columns by
        /// 40 rows (1200 patches) passes, but 30 by 41 (1230) fails and shows an error toast.
        /// </summary>
        private bool IsSizeSupported(int numberOfColumns, int numberOfRows)
        {
            return IsSizeSupported(numberOfColumns * numberOfRows);
        }

        /// <summary>
        /// 1200 is the largest total patch count the chart accepts. Above it, the user sees an
        /// error toast titled with the job name and the caller gets false so it can abort.
        /// </summary>
        private bool IsSizeSupported(int desiredSize)
        {
            if (desiredSize <= 1200)
                return true;
            
            CreateToastr(
                string.Format(LiteralsResx.MaximumNumberOfPatches0Exceeded, 1200),
                whiteLabelService.JobName(),
                ToastrTypeEnum.Error,
                ToastrMessageTypeEnum.Negative
            );
            return false;
        }

        /// <summary>
        /// Runs when the user applies the layout form. It rebuilds with the layout locked and,
        /// unlike the internal rebuilds, shows the success toast.
        /// </summary>
        private void OnChartLayoutDefinitionChanges()
        {
            UpdateLayout(silent: false, lockLayout: true);
        }

        /// <summary>
        /// The order matters. The grid is first resized to match layoutModel so that patchModels
        /// and its counts are current, then the measurement and sequence metadata are pushed from
        /// the same layout. Only after that do the accordion and the chart receive the new array.
        /// Group mode is cancelled before UpdateChart so that no half-built group survives a
        /// resize. silent only suppresses the success toast; lockLayout is passed straight to the
        /// chart.
        /// </summary>
        private void UpdateLayout(bool silent, bool lockLayout)
        {
            UpdatePatchModelChart();
            UpdateMeasurementMetaData();
            AccordionViewModel.UpdateLayoutDefinitionViewModel(layoutModel);
            ChartDetailsViewModel.CancelGroupMode();
            ChartDetailsViewModel.UpdateChart(
                patchModels,
                selectedColumnIndex,
                selectedRowIndex,
                lockLayout);
            if (silent)
                return;

            ChartDefinitionAppliedSuccessfullyToastr();
        }

        /// <summary>
        /// The chart reports a click here. A non-patch item or a missing index clears the
        /// accordion's patch panel and changes nothing else.
        /// </summary>
        private void OnPatchSelection(IChartItemModel chartItemModel, int? columnIndex, int? rowIndex)
        {
            if (!(chartItemModel is PatchModel patchModel))
            {
                logger.Error("charItemModel is not PatchModel");
                AccordionViewModel.UpdatePatchDefinition();
                return;
            }

            if (!rowIndex.HasValue || !columnIndex.HasValue)
            {
                logger.ErrorFormat(" null index:columnIndex ({0}) or rowIndex ({1})", columnIndex, rowIndex);
                AccordionViewModel.UpdatePatchDefinition();
                return;
            }

            // Assigned through the property rather than the field, so the attribute-change
            // subscriptions move to the new patch.
            SelectedItem = patchModel;
            selectedColumnIndex = columnIndex.Value;
            selectedRowIndex = rowIndex.Value;
            // Group highlighting is recomputed before the chart refresh, so the refresh already
            // shows the selected patch's group members.
            UpdateAssociatedPatches();
            chartDetailsViewModel.UpdateItemModels();
            AccordionViewModel.UpdatePatchDefinition(patchModel, selectedColumnIndex, selectedRowIndex);
        }

        /// <summary>
        /// Releases the selected-patch subscriptions and the cancellation source, then detaches the
        /// two handlers attached in InitializeAsync.
        /// </summary>
        public void Dispose()
        {
            DisposePropertyChangedHandlerManager();
            colibriCancellationTokenSource.Dispose();
            AccordionViewModel.LayoutDefinitionViewModel.ChangesApplied -= OnChartLayoutDefinitionChanges;
            ChartDetailsViewModel.SelectionChanged -= OnPatchSelection;
        }

        public void UpdateAttributeSettings(JobAttributeSettings jobAttributeSettings)
        {
            AccordionViewModel.UpdateAttributeSettings(jobAttributeSettings);
        }

        public void UpdateVisibility(JobVisibilitySettings jobVisibilitySettings)
        {
            accordionViewModel.UpdateVisibility(jobVisibilitySettings);
        }

        /// <summary>
        /// Builds a grid the size of layoutModel in which every cell is an empty patch model with
        /// no job measurement. FillChart relies on that, because it treats a null measurement as a
        /// free cell. A layout with zero rows or columns goes through Reset instead, which also
        /// deletes every target measurement.
        /// </summary>
        private void CreateEmptyPatchModelChart()
        {
            numberOfPatchModelRows = layoutModel.NumberOfRows;
            numberOfPatchModelColumns = layoutModel.NumberOfColumns;
            if (1 > numberOfPatchModelRows || 1 > numberOfPatchModelColumns)
            {
                Reset();
                return;
            }

            patchModels = new IChartItemModel[numberOfPatchModelRows, numberOfPatchModelColumns];
            for (var y = 0; y < numberOfPatchModelRows; ++y)
            {
                for (var x = 0; x < numberOfPatchModelColumns; ++x)
                {
                    patchModels[y, x] = patchModelFactory.CreateEmptyPatchModel();
                }
            }
        }

        /// <summary>
        /// Resizes the grid to layoutModel while keeping the patches that still fit. For example,
        /// going from 2 rows by 3 columns to 3 rows by 2 columns keeps cells with y &lt; 2 and x
        /// &lt; 2. Row 2 gets two new patches, each with a fresh empty measurement (Ids from
        /// nextId) registered on the target. Column 2 of the old grid is dropped, and its
        /// measurements are removed from the target because their Ids are missing from the
        /// collected list.
        /// </summary>
        private void UpdatePatchModelChart()
        {
            var numberOfColumns = layoutModel.NumberOfColumns;
            var numberOfRows = layoutModel.NumberOfRows;
            // An empty layout resets everything, including the target's measurements and
            // evaluations.
            if (1 > numberOfRows || 1 > numberOfColumns)
            {
                Reset();
                return;
            }

            // Returns without touching the grid when the size is unchanged, so re-applying the
            // same layout keeps every patch and measurement as it is.
            if (numberOfPatchModelColumns == numberOfColumns && numberOfPatchModelRows == numberOfRows)
                return;

            var currentPatchModels = new IChartItemModel[numberOfRows, numberOfColumns];

            if (patchModels != null)
            {
                var ids = new List<int>();
                for (var y = 0; y < numberOfRows; ++y)
                {
                    for (var x = 0; x < numberOfColumns; ++x)
                    {
                        PatchModel patchModel;
                        if (y < numberOfPatchModelRows && x < numberOfPatchModelColumns)
                            patchModel = GetPatchModelAtCoordinates(x, y);
                        else
                        {
                            // Cells outside the old bounds get a placeholder measurement so that
                            // every cell always carries a job measurement that UpdateJobTargets
                            // and IsValid can read.
                            patchModel = patchModelFactory.CreatePatchModelWithEmptyMeasurement(nextId++, x, y,
                                defaultCondition);
                            jobTarget.AddMeasurement(patchModel.GetJobMeasurement(),
                                jobTarget.ColorQuality.DefaultCondition);
                        }

                        // Collects the Id of every measurement still on the grid, so the cleanup
                        // below can remove target measurements that only lived in cells that were
                        // cut off.
                        ids.Add(patchModel.GetJobMeasurement().Id);
                        currentPatchModels[y, x] = patchModel;
                    }
                }

                DeleteJobTargetMeasurementsIfIdNotInTheList(ids);
            }
            else
            {
                // With no previous grid, every cell is new and gets its own registered placeholder
                // measurement.
                for (var y = 0; y < numberOfRows; ++y)
                {
                    for (var x = 0; x < numberOfColumns; ++x)
                    {
                        var patchModel = patchModelFactory.CreatePatchModelWithEmptyMeasurement(nextId++, x, y,
                            defaultCondition);
                        jobTarget.AddMeasurement(patchModel.GetJobMeasurement(),
                            jobTarget.ColorQuality.DefaultCondition);
                        currentPatchModels[y, x] = patchModel;
                    }
                }
            }

            // The new array and its dimensions are stored together, keeping the invariant that the
            // counts describe patchModels.
            patchModels = currentPatchModels;
            numberOfPatchModelRows = numberOfRows;
            numberOfPatchModelColumns = numberOfColumns;
        }

        /// <summary>
        /// Clears all grid state and selection and restarts Id numbering at 0. It also deletes
        /// every evaluation and target measurement on the color quality, so callers that want
        /// content back must refill the target afterwards. jobTarget must already be set.
        /// </summary>
        private void Reset()
        {
            patchModels = null;
            numberOfPatchModelRows = 0;
            numberOfPatchModelColumns = 0;
            SelectedItem = null;
            selectedColumnIndex = -1;
            selectedRowIndex = -1;
            nextId = 0;
            jobTarget.ColorQuality.DeleteEvaluations();
            jobTarget.ColorQuality.DeleteAllTargetMeasurements();
        }

        /// <summary>
        /// Takes column x and row y and reads the [y, x] cell. It returns null when the cell holds
        /// a chart item that is not a PatchModel.
        /// </summary>
        private PatchModel GetPatchModelAtCoordinates(int x, int y)
        {
            return patchModels[y, x] as PatchModel;
        }

        /// <summary>
        /// Drops the previous subscriptions first, so at most one patch is watched. With no
        /// selection it leaves no manager. Otherwise it watches the seven attributes that affect
        /// the generic name and validity.
        /// </summary>
        private void InitializePropertyChangedHandlerManager()
        {
            DisposePropertyChangedHandlerManager();
            if (SelectedItem == null)
                return;

            propertyChangedHandlerManager = new PropertyChangedHandlerManager();
            propertyChangedHandlerManager.AddPropertyChangedHandler(SelectedItem, nameof(PatchModel.InkColor),
                OnPatchModelAttributeChange);
            propertyChangedHandlerManager.AddPropertyChangedHandler(SelectedItem, nameof(PatchModel.PatchType),
                OnPatchModelAttributeChange);
            propertyChangedHandlerManager.AddPropertyChangedHandler(SelectedItem, nameof(PatchModel.ToneValue),
                OnPatchModelAttributeChange);
            propertyChangedHandlerManager.AddPropertyChangedHandler(SelectedItem, nameof(PatchModel.CyanComposition),
                OnPatchModelAttributeChange);
            propertyChangedHandlerManager.AddPropertyChangedHandler(SelectedItem, nameof(PatchModel.MagentaComposition),
                OnPatchModelAttributeChange);
            propertyChangedHandlerManager.AddPropertyChangedHandler(SelectedItem, nameof(PatchModel.YellowComposition),
                OnPatchModelAttributeChange);
            propertyChangedHandlerManager.AddPropertyChangedHandler(SelectedItem, nameof(PatchModel.BlackComposition),
                OnPatchModelAttributeChange);
        }

        private void DisposePropertyChangedHandlerManager()
        {
            propertyChangedHandlerManager?.Dispose();
            propertyChangedHandlerManager = null;
        }

        /// <summary>
        /// Runs when the selected patch's ink, type, tone value or CMYK composition changes. It
        /// refreshes the derived name and custom-property check. A full revalidation runs only if
        /// some flag is still false; its boolean result is not used here, only its updates to the
        /// flags and views.
        /// </summary>
        private void OnPatchModelAttributeChange()
        {
            UpdateGenericDisplayName(SelectedItem);
            UpdateCustomPropertiesValidation(SelectedItem);
            if (!selectedItem.HasValidInkDefinition ||
                !selectedItem.HasValidMeasurement ||
                !selectedItem.HasValidCustomProperties)
            {
                CanSelectAnotherCharItemModel(selectedItem);
            }
        }

        /// <summary>
        /// The chart is refreshed only when the computed name actually differs, which avoids
        /// redrawing on every attribute change.
        /// </summary>
        private void UpdateGenericDisplayName(PatchModel patchModel)
        {
            var genericDisplayName = PatchService.GetGenericDisplayName(patchModel);
            if (genericDisplayName == patchModel.GenericDisplayName)
                return;

            patchModel.GenericDisplayName = genericDisplayName;
            ChartDetailsViewModel.UpdateItemModels();
        }

        /// <summary>
        /// Re-checks custom properties only while they are flagged invalid, letting an edit clear
        /// an earlier error. A valid flag is not re-evaluated here.
        /// </summary>
        private void UpdateCustomPropertiesValidation(PatchModel patchModel)
        {
            if (patchModel.HasValidCustomProperties)
                return;

            UpdatePatchModelCustomPropertiesValidState(patchModel);
            AccordionViewModel.UpdatePatchValidation();
        }

        /// <summary>
        /// Entry point for the step. The limit template, target and default condition are
        /// null-checked; the conditions delegate is not. Fields must be set before
        /// InitializePatchModel, because layout and grid building read jobTarget and
        /// defaultCondition. Both children then receive the layout, the possibly null grid and the
        /// callbacks they use for every later action.
        /// </summary>
        public void OnEnter(JobLimitTemplate aJobLimitTemplate, JobCondition aDefaultCondition,
            Func<IReadOnlyCollection<JobCondition>> newGetConditionsDelegate,
            JobTarget aJobTarget,
            JobType newJobType, bool newIsTemplate,
            JobAttributeSettings jobAttributeSettings, JobVisibilitySettings jobVisibilitySettings)
        {
            Check.ArgumentNullCheck(aJobLimitTemplate, nameof(aJobLimitTemplate), nameof(OnEnter));
            Check.ArgumentNullCheck(aJobTarget, nameof(aJobTarget), nameof(OnEnter));
            Check.ArgumentNullCheck(aDefaultCondition, nameof(aDefaultCondition), nameof(OnEnter));
            jobLimitTemplate = aJobLimitTemplate;
            defaultCondition = aDefaultCondition;
            getConditionsDelegate = newGetConditionsDelegate;
            jobTarget = aJobTarget;
            jobType = newJobType;
            isTemplate = newIsTemplate;
            InitializePatchModel();
            AccordionViewModel.Initialize(layoutModel, LoadFromCGatsAction, ClearAllPatches, MeasureAction,
                LoadFromCxFAction,
                CieLabDefinitionAction,
                ImportFromDatabaseAsync,
                ClearSelectedPatch,
                jobAttributeSettings,
                jobVisibilitySettings,
                isTemplate,
                HasMeasurements
            );
            // The chart receives the array built by InitializePatchModel. This is null when the
            // target had no measurements, in which case the first import builds the grid.
            ChartDetailsViewModel.Initialize(patchModels, CanSelectAnotherCharItemModel,
                PrepareToEnterGroupEditingMode, CancelGroupEditingMode,
                GroupSelectedPatchModels, SelectedElementIsMemberOfAGroup, UngroupSelectedPatchModels,
                AddColumn, AddRow, RemoveColumn, RemoveRow,
                HasMeasurements);
        }

        /// <summary>
        /// Fetches the measurement metadata synchronously by blocking on a Task.Run wrapper, since
        /// OnEnter is not async. Layout is derived before nextId and Load, because Load sizes the
        /// grid from layoutModel and fills gaps with new Ids above the existing ones.
        /// </summary>
        private void InitializePatchModel()
        {
            var measurementMetaData = Task.Run(GetMeasurementMetaDataAsync).GetAwaiter().GetResult();
            InitializeLayoutModelFromScanModeSettings(measurementMetaData);
            InitializeNextId();
            Load(jobTarget?.Measurements);
        }

        /// <summary>
        /// A target without measurements leaves patchModels untouched, so no grid exists until
        /// something is imported.
        /// </summary>
        private void Load(ICollection<JobMeasurement> measurements)
        {
            if (measurements == null || measurements.Count == 0)
                return;

            CreateEmptyPatchModelChart();
            FillChart(measurements);
        }

        /// <summary>
        /// Places each measurement at its stored XCoord/YCoord or, if that cell is taken, at the
        /// next free cell in row-major order. For example, on a 2x2 grid two measurements both
        /// stored at (0,0) end up at (0,0) and (1,0). Afterwards every cell still empty gets a new
        /// placeholder measurement registered on the target, so the grid has no cells without a
        /// measurement.
        /// </summary>
        private void FillChart(IEnumerable<JobMeasurement> measurements)
        {
            foreach (var jobMeasurement in measurements)
            {
                var jobMeasurementMetaDataCmykPrint = jobMeasurement.GetMetaData<JobMeasurementMetaDataCmykPrint>();

                var patchModel = GetFirstEmptyPatchModel(jobMeasurementMetaDataCmykPrint.XCoord,
                    jobMeasurementMetaDataCmykPrint.YCoord);
                // Completes the measurement's custom properties before it is bound, so later
                // validation sees the full set.
                patchModelFactory.AddMissingCustomProperties(jobMeasurement);
                patchModel.SetJobMeasurement(jobMeasurement);
                UpdateGenericDisplayName(patchModel);
            }

            for (var y = 0; y < numberOfPatchModelRows; ++y)
            {
                for (var x = 0; x < numberOfPatchModelColumns; ++x)
                {
                    var patchModel = GetPatchModelAtCoordinates(x, y);
                    if (patchModel.GetJobMeasurement() != null)
                        continue;

                    
                    patchModel.SetJobMeasurement(patchModelFactory.CreateEmptyJobMeasurement(nextId++, x, y, defaultCondition));
                    jobTarget.AddMeasurement(patchModel.GetJobMeasurement(),
                        jobTarget.ColorQuality.DefaultCondition);
                }
            }
        }

        /// <summary>
        /// Coordinates beyond the grid are logged and reset to 0 separately for x and y. The search
        /// then walks right and wraps to the next row. For example, with 3 columns and (2,0)
        /// occupied, it tries (0,1). If it passes the last row without finding a free cell, it
        /// throws IndexOutOfRangeException, so a target with more measurements than cells aborts
        /// the fill.
        /// </summary>
        private PatchModel GetFirstEmptyPatchModel(int x, int y)
        {
            if (x >= numberOfPatchModelColumns)
            {
                logger.ErrorFormat(" x is outside bounds: {0} - numberOfPatchModelColumns {1}", x,
                    numberOfPatchModelColumns);
                x = 0;
            }

            if (y >= numberOfPatchModelRows)
            {
                logger.ErrorFormat(" y is outside bounds: {0} - numberOfPatchModelRows {1}", y,
                    numberOfPatchModelRows);
                y = 0;
            }

            var tempPatchModel = GetPatchModelAtCoordinates(x, y);
            while (tempPatchModel.GetJobMeasurement() != null)
            {
                x++;
                if (x >= numberOfPatchModelColumns)
                {
                    x = 0;
                    y++;
                }

                if (y >= numberOfPatchModelRows)
                    throw new IndexOutOfRangeException();

                tempPatchModel = GetPatchModelAtCoordinates(x, y);
            }

            return tempPatchModel;
        }

        /// <summary>
        /// Sets the next Id one above the target's largest. For example, Ids 3, 7 and 5 give 8. A
        /// missing target or an empty measurement list starts at 0. The extreme values are only
        /// logged.
        /// </summary>
        private void InitializeNextId()
        {
            if (jobTarget == null || jobTarget.Measurements.Count == 0)
            {
                nextId = 0;
                return;
            }

            var maxIdOfTargetMeasurement = jobTarget.Measurements.Select(m => m.Id).Max();
            if (int.MinValue == maxIdOfTargetMeasurement || maxIdOfTargetMeasurement == int.MaxValue)
                logger.ErrorFormat("wrong maxIdOfTargetMeasurement: {0} ", maxIdOfTargetMeasurement);

            nextId = maxIdOfTargetMeasurement + 1;
        }

        /// <summary>
        /// Called when leaving the step. It stores sequence metadata from the layout, writes the
        /// grid back into the measurements, then removes limits whose targets no longer exist. It
        /// never vetoes leaving.
        /// </summary>
        public bool OnExitStep()
        {
            SetJobSequenceMetaData();
            UpdateJobTargets();
            jobTarget.ColorQuality.DeleteOrphanTargetLimits();
            return true;
        }

        /// <summary>
        /// Walks every cell in row-major order and, for each measurement, names it if unnamed,
        /// stores its x/y position, normalises the full-tone link for its classification, and
        /// clears limits if its patch type changed. It then makes sure the measurement is on the
        /// target. Finally it deletes target measurements not present on the grid. An unknown
        /// classification throws and stops the walk partway through.
        /// </summary>
        private void UpdateJobTargets()
        {
            if (patchModels == null)
                return;

            var idsOfAtLeastOnePatchModel = new List<int>();
            for (var y = 0; y < numberOfPatchModelRows; ++y)
            {
                for (var x = 0; x < numberOfPatchModelColumns; ++x)
                {
                    var patchModel = GetPatchModelAtCoordinates(x, y);
                    var jobMeasurement = patchModel.GetJobMeasurement();
                    idsOfAtLeastOnePatchModel.Add(jobMeasurement.Id);
                    if (string.IsNullOrWhiteSpace(jobMeasurement.GetRealName()))
                    {
                        // if the name is null or empty, it means that the job measurement has been measured or uploaded for the first time
                        // therefore sets its name which consists of an increasing ID
                        jobMeasurement.Name = PatchService.GetSpecificDisplayName(patchModel);
                    }

                    var metaData = jobMeasurement.GetMetaData<JobMeasurementMetaDataCmykPrint>();
                    // Positions are rewritten from the grid, so moves made by AddColumn, AddRow or
                    // the remove operations are persisted here.
                    metaData.XCoord = x;
                    metaData.YCoord = y;
                    switch (metaData.Classification)
                    {
                        case PrintMeasurementClassification.SpotColor:
                            if (metaData.IsFullToneSpotColor())
                            {
                                // -1 marks a measurement that has no full tone of its own.
                                // Full-tone spot colors also get a breakdown level of 100, while
                                // spot halftones keep their FulltoneId link.
                                metaData.FulltoneId = -1;
                                metaData.BreakdownLevel = 100;
                            }

                            break;
                        case PrintMeasurementClassification.Process:
                            if (metaData.IsFullTone())
                            {
                                metaData.FulltoneId = -1;
                            }

                            break;
                        case PrintMeasurementClassification.ColorantOverprint:
                        case PrintMeasurementClassification.ColorantOverprintAdditive:
                        case PrintMeasurementClassification.GammaRamp:
                        case PrintMeasurementClassification.Calibration:
                        case PrintMeasurementClassification.GDI:
                            // These classifications never link to a full tone, so any stale link
                            // is cleared.
                            metaData.FulltoneId = -1;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException(nameof(metaData.Classification),
                                metaData.Classification, "Unknown Classification");
                    }

                    PatchService.CleanupJobMeasurementMetaDataCmykPrint(patchModel);

                    // In case we change the initial measurement type from Halftone -> whatever we have to delete limits associated with it
                    ManageClassificationChanges(jobMeasurement, patchModel.GetInitialPatchTypeOnSetMeasurement(),
                        patchModel.PatchType);

                    // Registers measurements that are on the grid but not yet on the target, using
                    // the color quality's default condition.
                    if (jobTarget.GetById(jobMeasurement.Id) == null)
                    {
                        jobTarget.AddMeasurement(jobMeasurement, jobTarget.ColorQuality.DefaultCondition);
                    }
                }
            }

            DeleteJobTargetMeasurementsIfIdNotInTheList(idsOfAtLeastOnePatchModel);
        }

        /// <summary>
        /// If the patch type differs from the one it had when its measurement was set, every
        /// condition holding limits for that measurement's Oid loses them. One warning toast is
        /// shown per affected condition.
        /// </summary>
        private void ManageClassificationChanges(JobMeasurement existingJobMeasurement,
            PatchType patchTypeOnCreation, PatchType actualPatchType)
        {
            if (actualPatchType == patchTypeOnCreation)
            {
                return;
            }

            foreach (var jobCondition in jobTarget.ColorQuality.Conditions)
            {
                if (jobCondition.GetTargetJobLimits(existingJobMeasurement.Oid).Any())
                {
                    jobCondition.DeleteJobLimitsForTarget(existingJobMeasurement.Oid);
                    string message =
                        string.Format(
                            LiteralsResx
                                .Target0classificationWasChangedSoSpecificLimitsAssociatedToItWereRemoved,
                            existingJobMeasurement.Name);
                    DisplayToastrWarningMessage(message);
                }
            }
        }

        /// <summary>
        /// Materialises the list with ToList before deleting, so the target's collection is not
        /// changed while it is being enumerated. Evaluations are removed before the measurement
        /// itself.
        /// </summary>
        private void DeleteJobTargetMeasurementsIfIdNotInTheList(ICollection<int> ids)
        {
            foreach (var m in jobTarget.Measurements.Where(m => !ids.Contains(m.Id)).ToList())
            {
                m.DeleteEvaluations();
                jobTarget.Measurements.DeleteItem(m);
            }
        }

        /// <summary>
        /// Validation for the whole step. A null color quality is invalid. The service returns
        /// warnings plus a map, keyed by measurement Oid, of invalid elements. Patches found in the
        /// map take their flags from it. Patches missing from the map are marked valid except for
        /// the local ink-definition check, and the first such patch still invalid adds a single
        /// global warning. All warnings are shown as toasts before returning.
        /// </summary>
        public bool IsValid(ColorQuality colorQuality)
        {
            if (colorQuality == null)
                return false;
            
            var isValid = colorQualityUiValidationService.IsStripChartStepValid(
                colorQuality, out List<ColibriWarning> warnings, out Dictionary<Guid, IStripChartInvalidInformation> invalidStripChartElements);

            if (!patchModels.IsNullOrEmpty())
            {
                var displayGlobalError = false;
                foreach (var patchModel in patchModels.OfType<PatchModel>())
                {
                    var jobMeasurement = patchModel.GetJobMeasurement();
                    if (!invalidStripChartElements.TryGetValue(jobMeasurement.Oid,
                            out IStripChartInvalidInformation invalidInformation))
                    {
                        // Patches the service accepted are still run through the local
                        // ink-definition check inside UpdatePatchModelValidStates, and their
                        // group-error flag is cleared.
                        UpdatePatchModelValidStates(true, true, true, false, patchModel);
                        if (!patchModel.IsValid && !displayGlobalError)
                        {
                            displayGlobalError = true;
                            isValid = false;
                            warnings.Add(new ColibriWarning
                            {
                                Name = LiteralsResx.INVALID, Description = LiteralsResx.OneOrMoreInvalidPatches
                            });
                        }

                        continue;
                    }

                    UpdatePatchModelValidStates(
                        !invalidInformation.InkDefinitionInvalid,
                        !invalidInformation.NoMeasurement,
                        !invalidInformation.CustomPropertiesInvalid,
                        invalidInformation.IsMemberOfAnInvalidGroup,
                        patchModel);
                }
                
                // Updates the charts and accordions if there is one invalidated state of a patchModel
                if (invalidStripChartElements.Any() || displayGlobalError)
                {
                    // The views are refreshed only when some patch could have changed state, so a
                    // fully valid chart avoids the redraw.
                    ChartDetailsViewModel.UpdateItemModels();
                    AccordionViewModel.UpdatePatchValidation();
                }
            }

            DisplayToastrWarningMessages(warnings);
            return isValid;
        }

        /// <summary>
        /// Passed to the chart as a guard before the selection moves away from a patch. It
        /// revalidates that patch's measurement and refreshes the accordion if any of the three
        /// flags changed, and the chart if overall validity changed. It returns true only when ink
        /// definition, measurement and custom properties are all valid; group membership does not
        /// block leaving. Anything that is not a PatchModel returns false.
        /// </summary>
        private bool CanSelectAnotherCharItemModel(IChartItemModel chartItemModel)
        {
            if (chartItemModel is PatchModel patchModel)
            {
                var oldValidInkDefinition = patchModel.HasValidInkDefinition;
                var oldValidMeasurement = patchModel.HasValidMeasurement;
                var oldValidCustomProperties = patchModel.HasValidCustomProperties;

                var oldValid = oldValidInkDefinition && oldValidMeasurement && oldValidCustomProperties;
                
                var invalidInformation = colorQualityUiValidationService.ValidateStripChartStepJobMeasurement(
                    patchModel.GetJobMeasurement(), patchModel.IsMemberOfAnInvalidGroup, isTemplate);
                UpdatePatchModelValidStates(
                    !invalidInformation.InkDefinitionInvalid,
                    !invalidInformation.NoMeasurement,
                    !invalidInformation.CustomPropertiesInvalid,
                    invalidInformation.IsMemberOfAnInvalidGroup,
                    patchModel);

                // prevents updating user interface patch definition with a patch model having invalid states
                if (patchModel.HasValidInkDefinition != oldValidInkDefinition ||
                    patchModel.HasValidMeasurement != oldValidMeasurement ||
                    patchModel.HasValidCustomProperties != oldValidCustomProperties)
                {
                    AccordionViewModel.UpdatePatchValidation();
                }

                var valid = patchModel.HasValidInkDefinition && patchModel.HasValidMeasurement && patchModel.HasValidCustomProperties;

                // Updates the accordions if there has been a change within valid states of a patchModel
                if (oldValid != valid)
                {
                    chartDetailsViewModel.UpdateItemModels();
                }
                return valid;
            }

            logger.Error("charItemModel is of type PatchModel");
            return false;
        }

        /// <summary>
        /// Writes the four flags onto the patch. The ink-definition flag is the AND of the caller's
        /// value and PatchValidationService's own check, so a caller cannot mark a bad ink
        /// definition valid.
        /// </summary>
        private static void UpdatePatchModelValidStates(bool hasValidInkDefinition, bool hasValidMeasurement,
            bool hasValidCustomProperties, bool isMemberOfAnInvalidGroup, PatchModel patchModel)
        {
            patchModel.HasValidInkDefinition =
                hasValidInkDefinition && PatchValidationService.IsInkDefinitionValid(patchModel);
            patchModel.HasValidMeasurement = hasValidMeasurement;
            patchModel.HasValidCustomProperties = hasValidCustomProperties;
            patchModel.IsMemberOfAnInvalidGroup = isMemberOfAnInvalidGroup;
        }

        /// <summary>
        /// Templates skip the custom-property check and are always treated as valid. Otherwise the
        /// CMYK validation service decides from the patch's measurement.
        /// </summary>
        private void UpdatePatchModelCustomPropertiesValidState(PatchModel patchModel)
        {
            patchModel.HasValidCustomProperties = isTemplate ||
                                                  cmykJobMeasurementValidationService.AreCustomPropertiesValid(
                                                      patchModel.GetJobMeasurement());
        }

        /// <summary>
        /// Handles a CGATS file from the accordion's file picker. Only the first file is used;
        /// extra files are logged. The stream is copied into a MemoryStream kept in a field, so the
        /// data outlives the picker's stream while the confirmation dialog is open. When a layout
        /// already exists, the user must confirm before LoadCGats runs.
        /// </summary>
        private void LoadFromCGatsAction(IList<FileLoadResult> fileLoadResults)
        {
            if (fileLoadResults == null || fileLoadResults.Count == 0 || fileLoadResults[0].Filestream == null)
            {
                DisplayToastrWarningMessage(LiteralsResx.EMPTY);
                logger.Warn("LoadFromCGatAction no File.");
                return;
            }

            if (fileLoadResults.Count != 1)
            {
                logger.Error("More than one file given. Only take first one.");
            }

            logger.InfoFormat("LoadFromCGatAction {0} stream CanRead {1} stream: {2}",
                fileLoadResults[0].Filename,
                fileLoadResults[0].Filestream.CanRead, fileLoadResults[0].Filestream.Length);

            cgatsFileName = fileLoadResults[0].Filename;
            cgatsStream = new MemoryStream();
            // Rewinding after the copy is needed, because CopyTo leaves the position at the end
            // and the importer would otherwise read nothing.
            fileLoadResults[0].Filestream.CopyTo(cgatsStream);
            cgatsStream.Position = 0;

            if (0 < layoutModel.NumberOfColumns && 0 < layoutModel.NumberOfColumns)
            {
                var yesNoDialogSettings =
                    CustomDialogUiService.YesNo(
                        LiteralsResx.WARNING,
                        LiteralsResx.DoYouReallyWantToLoadAnISO12642CGatsFile,
                        result =>
                        {
                            if (result.MyResponse != YesNoDialogSettings.Yes)
                                return;

                            LoadCGats(cgatsFileName, cgatsStream);
                        },
                        false,
                        ColibriModule.ColorQuality);

                PushCustomModalDialog(yesNoDialogSettings);
            }
            else
            {
                LoadCGats(cgatsFileName, cgatsStream);
            }
        }

        /// <summary>
        /// Parses the file and, when it holds between 1 and 1200 data sets, opens the import
        /// definition dialog so the user can pick condition and dimensions. That dialog continues
        /// in OnCgatsOkImport. On an exception the stored stream is released; on success it stays
        /// in the fields for ImportCgats.
        /// </summary>
        private void LoadCGats(string fileName, Stream stream)
        {
            try
            {
                Loading = true;
                var iso12642Descriptor = iso12642Importer.Import(stream);
                if (iso12642Descriptor.NumberOfDataSet == null || 1 > iso12642Descriptor.NumberOfDataSet)
                {
                    DisplayToastrWarningMessage(LiteralsResx.EMPTY);
                    logger.Warn("ImportCgats no data.");
                    return;
                }

                if (!IsSizeSupported(iso12642Descriptor.NumberOfDataSet.Value))
                {
                    return;
                }

                var illuminantObserver = iso12642DescriptorToJobMeasurementConverter.GetIlluminantObserver(iso12642Descriptor);
                // The illuminant/observer derived from the file is passed so the dialog can offer
                // it alongside the job's conditions.
                cgatsImportDefinitionViewModel.Initialize(defaultCondition, getConditionsDelegate(), illuminantObserver, iso12642Descriptor, OnCgatsOkImport);
                PushHeadlessModalDialog(cgatsImportDefinitionViewModel, ModalDialogSize.FitContent);
            }
            catch (UserFriendlyException ufe)
            {
                DisplayToastrErrorMessage(ufe.Reason);
                ResetCgatsRelatedParameters();
            }
            catch (Exception e)
            {
                logger.ErrorFormat("StripChartDefinitionViewModel ImportCgats {0} {1}", fileName, e.Message);
                DisplayToastrErrorMessage(e.Message, e);
                ResetCgatsRelatedParameters();
            }
            finally
            {
                Loading = false;
            }
        }

        /// <summary>
        /// Re-checks the size with the dimensions chosen in the dialog, then runs the import on a
        /// background task bound to this view model's token.
        /// </summary>
        private void OnCgatsOkImport(Domain.Interfaces.Services.ImportExport.IIso12642Descriptor iso12642Descriptor,
            JobCondition condition,
            int numberOfColumns,
            int numberOfRows)
        {
            if (!IsSizeSupported(numberOfColumns, numberOfRows))
            {
                return;
            }
            _ = Task.Run(() => ImportCgats(iso12642Descriptor, condition, numberOfColumns, numberOfRows), CancellationToken);
        }

        /// <summary>
        /// Replaces the whole chart with the CGATS data. It cancels group editing, deletes all
        /// target measurements through Reset, applies the chosen dimensions, converts the file into
        /// measurements under the chosen condition and adds them to the target. It then stores the
        /// sequence metadata, restarts Ids above the imported maximum, builds and fills the grid,
        /// and selects cell (0,0). If conversion yields nothing, the chart stays cleared. The
        /// finally block always releases the CGATS stream.
        /// </summary>
        private void ImportCgats(Domain.Interfaces.Services.ImportExport.IIso12642Descriptor iso12642Descriptor, JobCondition condition, int numberOfColumns, int numberOfRows)
        {
            try
            {
                Loading = true;
                CancelGroupEditingMode();
                Reset();
                ChartDetailsViewModel.Reset();
                layoutModel.NumberOfColumns = numberOfColumns;
                layoutModel.NumberOfRows = numberOfRows;
                // The converter receives the column count, presumably so it can compute each
                // measurement's position; FillChart then places them from their stored
                // coordinates.
                var jobMeasurements = iso12642DescriptorToJobMeasurementConverter.Convert(iso12642Descriptor, layoutModel.NumberOfColumns, condition);
                if (jobMeasurements == null || jobMeasurements.Count == 0)
                {
                    DisplayToastrErrorMessage(LiteralsResx.NO_DATA);
                    return;
                }

                foreach (var jobMeasurement in jobMeasurements)
                {
                    jobTarget.AddMeasurement(jobMeasurement, condition);
                }

                SetJobSequenceMetaData(numberOfRows, layoutModel.PatchWidthInMm, layoutModel.PatchHeightInMm,
                    layoutModel.ColumnSpaceInMm, layoutModel.RowSpaceInMm);
                // Runs after the imported measurements are on the target, so the placeholders
                // FillChart creates get Ids above the imported ones.
                InitializeNextId();
                CreateEmptyPatchModelChart();
                FillChart(jobMeasurements);
                selectedColumnIndex = 0;
                selectedRowIndex = 0;
                UpdateLayout(silent: true, lockLayout: true);
            }
            catch (UserFriendlyException ufe)
            {
                DisplayToastrErrorMessage(ufe.Reason);
            }
            catch (Exception e)
            {
                logger.ErrorFormat("StripChartDefinitionViewModel OnCgatsOkImport {0} {1}",
                    cgatsFileName, e.Message);
                DisplayToastrErrorMessage(e.Message, e);
            }
            finally
            {
                Loading = false;
                ResetCgatsRelatedParameters();
            }
        }

        /// <summary>
        /// Closes and forgets the in-memory CGATS copy so a later pick starts clean.
        /// </summary>
        private void ResetCgatsRelatedParameters()
        {
            cgatsStream.Close();
            cgatsStream = null;
            cgatsFileName = null;
        }

        /// <summary>
        /// Reads the first CxF file into samples and shows a selection dialog listing them. Chosen
        /// samples continue in OnSampleSelection. Read or conversion errors are logged and shown as
        /// an error toast.
        /// </summary>
        private void LoadFromCxFAction(IList<FileLoadResult> fileLoadResults)
        {
            if (fileLoadResults == null || fileLoadResults.Count == 0)
            {
                DisplayToastrWarningMessage(LiteralsResx.EMPTY);
                logger.Warn("LoadFromCxFAction no File.");
                return;
            }

            if (fileLoadResults.Count != 1)
            {
                logger.Error("More than one file given. Only take first one.");
            }

            var fileLoadResult = fileLoadResults[0];
            logger.InfoFormat("LoadFromCxFAction {0} stream CanRead {1} stream: {2}", 
                fileLoadResult.Filename,
                fileLoadResult.Filestream.CanRead, fileLoadResult.Filestream.Length);

            try
            {
                var cxF = cxF3StreamReader.ReadFromStream(fileLoadResult.Filestream);
                var samples = cxf3ToA15Converter.ReadSamples(cxF);
                var selectionModels = ConvertAbstractSampleToSelectionModel(samples);
                sampleSelectionViewModel.Initialize(
                    LiteralsResx.PleaseSelectTargetsToImport,
                    selectionModels,
                    samples, OnSampleSelection);
                PushHeadlessModalDialog(sampleSelectionViewModel, ModalDialogSize.Small);
            }
            catch (Exception e)
            {
                logger.ErrorFormat("StripChartDefinitionViewModel OnIsoFileLoad {0} {1}",
                    fileLoadResult.Filename, e.Message);
                DisplayToastrErrorMessage(e.Message, e);
            }
        }

        /// <summary>
        /// Builds one unselected dialog entry per sample, keyed by its Oid. The label is the sample
        /// name followed directly by its type's display name in parentheses, for example A(B) for a
        /// sample named A of type B.
        /// </summary>
        private static List<SelectionModel> ConvertAbstractSampleToSelectionModel(
            IList<AbstractSample> abstractSamples)
        {
            var selectionModels = new List<SelectionModel>();
            foreach (var abstractSample in abstractSamples)
            {
                selectionModels.Add(
                    new SelectionModel(abstractSample.Oid, abstractSample.Name + "(" + abstractSample.SampleTypeTypeSafe.DisplayName + ")",
                        abstractSample.ColorPreview, false));
            }

            return selectionModels;
        }

        /// <summary>
        /// Keeps only the samples whose Oids the user ticked and imports them on a background task
        /// as a CxF source, which keeps their names but does not copy print metadata.
        /// </summary>
        private void OnSampleSelection(IList<Guid> selectedElementOids, IList<AbstractSample> abstractSamples)
        {
            List<AbstractSample> selectedSamples = abstractSamples
                .Where(a => selectedElementOids.Contains(a.Oid)).ToList();
            _ = Task.Run(() => OnMultipleElementsSelectedAsync(selectedSamples, optionalFilter: null, MeasurementSource.Cxf), CancellationToken);
        }

        /// <summary>
        /// Opens the CIELab definition dialog with the job's conditions. Its result arrives in
        /// GetSpectrumAction.
        /// </summary>
        private void CieLabDefinitionAction()
        {
            cieLabDefinitionViewModel.Initialize(SpectrumFormat.R3801036, GetSpectrumAction,
                getConditionsDelegate().ToList(), defaultCondition);
            PushHeadlessModalDialog(cieLabDefinitionViewModel, ModalDialogSize.FitContent);
        }

        private void GetSpectrumAction(double[] spectrum, JobCondition selectedCondition)
        {
            var labChSpectrumMeasurement = colorCoordinateCalculator.LabChFromSpectrum(spectrum,
                selectedCondition.StdIlluminant,
                selectedCondition.StdObserver, selectedCondition.BandpassCorrectedState.ConvertToSpectrometer());
            var jobMeasurement = jobMeasurementFactory.CreateArtificialWithSingleMeasurement(labChSpectrumMeasurement,
                SpecularType.Wildcard, Domain.DbEntities.ColorQualityAggregate.Enums.ColorQualitySpectrumFormat.R3801036, selectedCondition);
            AddMeasurements(new List<JobMeasurement> { jobMeasurement }, MeasurementSource.CieLabComputation);
        }

        /// <summary>
        /// Opens the modal sample library after a short pause for the loading animation. The
        /// Loading check refuses a second import while one is running. Picked elements are handled
        /// in OnImportFromDatabaseSelectionAsync.
        /// </summary>
        private async Task ImportFromDatabaseAsync()
        {
            try
            {
                if (Loading)
                {
                    logger.Debug("Loading is already in progress. Please wait.");
                    return;
                }
				
                Loading = true;

                await libraryUiService.ShortSleepForLoadingAnimationAsync(CancellationToken).ConfigureAwait(false);
                await libraryUiService.SelectMultipleSamplesFromModalLibraryAsync(
                    this,
                    (_, e) => OnImportFromDatabaseSelectionAsync(e), false, null, cancellationToken: CancellationToken).ConfigureAwait(false);
            }
            catch (UserFriendlyException ufe)
            {
                DisplayToastrErrorMessage(ufe.Reason);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.ColorQuality,
                    nameof(ImportFromDatabaseAsync));
            }
            finally
            {
                Loading = false;
            }
        }

        /// <summary>
        /// Loads the picked library elements. If any standard has breakdowns, the user first
        /// chooses tone values for the standards; otherwise the elements are imported directly as a
        /// database source.
        /// </summary>
        private async Task OnImportFromDatabaseSelectionAsync(ElementSelectedEventArgs e)
        {
            try
            {
                IReadOnlyCollection<ModelBase> samples =
                    await dataBrowserBizService.LoadElementsAsync(e.Elements, RamphastosCancellationToken);

                if (samples.OfType<Standard>().Any(s => s.Breakdowns.Any()))
                {
                    SelectToneValuesForStandards(samples.IgnoringCast<Standard>());
                }
                else
                {
                    await OnMultipleElementsSelectedAsync(e.Elements, optionalFilter: null, MeasurementSource.Database);
                }
            }
            catch (UserFriendlyException ufe)
            {
                DisplayToastrErrorMessage(ufe.Reason);
            }
            catch (Exception exception)
            {
                ShowErrorAndLogDetails(logger, exception, ColibriModule.ColibriModuleEnum.ColorQuality,
                    nameof(OnImportFromDatabaseSelectionAsync));
            }
        }

        /// <summary>
        /// Builds one tone-value entry for each standard that has breakdowns. The dialog still
        /// receives every loaded element, so the later import covers all of them and the chosen
        /// Oids only filter the generated measurements.
        /// </summary>
        private void SelectToneValuesForStandards(IReadOnlyCollection<IPreviewElement> elements)
        {
            var toneValueSelectionModels = elements.Select(e => e as Standard).Where(s => s.Breakdowns.Any())
                .Select(ConvertStandardToMultipleSelectionModel).ToList();
            toneValueSelectionDialogViewModel.Initialize(
                LiteralsResx.ToneValueSelection,
                toneValueSelectionModels,
                elements.ToList(),
                SelectedToneValuesAction);
            PushHeadlessModalDialog(toneValueSelectionDialogViewModel, ModalDialogSize.Small);
        }

        /// <summary>
        /// The first entry stands for the full tone at 100 percent. The breakdowns follow from
        /// highest to lowest; for example, levels 25, 75 and 50 are listed as 75%, 50%, 25%.
        /// </summary>
        private static ToneValueSelectionModel ConvertStandardToMultipleSelectionModel(Standard standard)
        {
            var models = new List<SelectionModel>
            {
                new SelectionModel(standard.Oid, standard.Name + " (100%)", standard.ColorPreview, false)
            };

            foreach (var breakdown in standard.Breakdowns.OrderByDescending(t => t.BreakdownLevel))
            {
                models.Add(new SelectionModel(breakdown.Oid, breakdown.BreakdownLevel + "%",
                    breakdown.ColorPreview, false));
            }

            return new ToneValueSelectionModel(standard.ColorPreview, models);
        }

        /// <summary>
        /// Imports the elements in the background, keeping only measurements whose original
        /// standard Oid was ticked. A measurement with no color standard is compared using
        /// Guid.Empty.
        /// </summary>
        private void SelectedToneValuesAction(IReadOnlyCollection<Guid> selectedElementOids,
            List<IPreviewElement> previewElements)
        {
            _ = Task.Run(() => OnMultipleElementsSelectedAsync(previewElements,
                optionalFilter: jobMeasurement =>
                    selectedElementOids.Contains(jobMeasurement?.ColorStandard?.OriginalStandardOid ?? Guid.Empty),
                measurementSource: MeasurementSource.Database), CancellationToken);
        }

        /// <summary>
        /// Delegates conversion to the job target UI service. The service fills the dictionary and
        /// calls back AddMeasurements with its values when done. The counter gives temporary Ids
        /// starting at 0 to new measurements. The conditions callback adds any condition the
        /// service creates to the color quality. Exceptions are logged and shown.
        /// </summary>
        private async Task OnMultipleElementsSelectedAsync(IReadOnlyCollection<IPreviewElement> elements, Func<JobMeasurement, bool> optionalFilter, MeasurementSource measurementSource)
        {
            try
            {
                var jobMeasurementDictionary = new Dictionary<int, JobMeasurement>();
                int classicCounter = 0;


                // Provides a unique Id for jobmeasurements which do not already exist in the jobsequence
                int counter = 0;

                await jobTargetUiService.OnMultipleElementsSelectedAsync(
                    this,
                    jobMeasurementDictionary,
                    elements,
                    jobLimitTemplate,
                    defaultCondition,
                    jobType.TypeEnum,
                    () => new IdModel(counter++),
                    null,
                    () => AddMeasurements(jobMeasurementDictionary.Values.ToList(), measurementSource),
                    getConditionsDelegate() ?? new JobCondition[0],
                    optionalFilter,
                    () => classicCounter++,
                    c => jobTarget.ColorQuality.AddNewCondition(c), CancellationToken
                ).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.ColorQuality,
                    nameof(OnMultipleElementsSelectedAsync));
            }
        }

        /// <summary>
        /// Inserts measurements into the selected row, starting at the selected column. Without a
        /// grid, it first builds one row with one column per measurement. It computes how many
        /// columns would overflow the current width, checks the size limit, and asks for
        /// confirmation if any target cell already holds data, or, for a database import, already
        /// has a patch type.
        /// </summary>
        private void AddMeasurements(List<JobMeasurement> measurements, MeasurementSource measurementSource)
        {
            if (measurements == null || measurements.Count == 0)
            {
                logger.Error("measurements list is null or empty");
                return;
            }

            var numberOfMeasurements = measurements.Count;
            var noPatchModels = patchModels == null;
            if (noPatchModels)
            {
                layoutModel.NumberOfRows = 1;
                layoutModel.NumberOfColumns = numberOfMeasurements;
                // Rebuilding the layout here creates the grid the insert writes into.
                UpdateLayout(silent: true, lockLayout: true);
            }

            if (SelectedItem == null)
            {
                logger.Error("selectedItem is null");
                return;
            }

            // This is the number of columns missing at the right edge. For example, 5 columns,
            // selected column 3 and 4 measurements give 3 + 4 - 5 = 2, so the chart would grow to
            // 7. A negative value means everything fits and nothing shrinks.
            var overflow = selectedColumnIndex + numberOfMeasurements - numberOfPatchModelColumns;
            if (!IsSizeSupported(layoutModel.NumberOfColumns + overflow, layoutModel.NumberOfRows))
            {
                DisplayToastrErrorMessage(
                    string.Format(LiteralsResx.MaximumNumberOfPatches0Exceeded, 1200));
                return;
            }

            // Only cells that already exist are inspected; columns that would be added by the
            // overflow are new and cannot be overwritten.
            for (var i = selectedColumnIndex; i < Math.Min(selectedColumnIndex + numberOfMeasurements, numberOfPatchModelColumns); ++i)
            {
                if (!(patchModels[selectedRowIndex, i] is PatchModel patchModel))
                    throw new NullReferenceException("patchModel");

                // checks whether at least one targeted patch model is not empty
                if (!patchModel.GetJobMeasurement().HasEmptyMeasurement() ||
                    patchModel.PatchType != PatchType.Undefined && measurementSource == MeasurementSource.Database)
                {
                    var yesNoDialogSettings = CustomDialogUiService.YesNo(LiteralsResx.WARNING,
                        LiteralsResx.DoYouReallyWantToOverwriteTheChart, result =>
                        {
                            if (result.MyResponse == YesNoDialogSettings.No)
                                return;

                            AddMeasurementsInternal(measurements, measurementSource, numberOfMeasurements, overflow);
                        }, false, ColibriModule.ColorQuality);
                    PushCustomModalDialog(yesNoDialogSettings);
                    return;
                }
            }

            AddMeasurementsInternal(measurements, measurementSource, numberOfMeasurements, overflow);
        }
        
        /// <summary>
        /// Performs the insert. It grows the chart by the overflow unless the job already has
        /// measured sequences, in which case it aborts with a warning. It then copies each
        /// measurement into successive cells of the selected row and links database halftones to
        /// their full-tone patches. The accordion is refreshed only for what changed.
        /// </summary>
        private void AddMeasurementsInternal(IReadOnlyList<JobMeasurement> measurements,
            MeasurementSource measurementSource, int numberOfMeasurements, int overflow)
        {
            // These snapshots of the selected patch let the method skip the accordion validation
            // refresh when the insert did not change its flags.
            bool oldValidMeasurement = SelectedItem.HasValidMeasurement;
            bool oldValidCustomProperties = SelectedItem.HasValidCustomProperties;
            
            if (overflow > 0)
            {
                if (HasMeasurements)
                {
                    DisplayToastrWarningMessage(LiteralsResx.DimensionsCannotBeChangedBecauseJobHasMeasurements);
                    return;
                }

                layoutModel.NumberOfColumns += overflow;
                UpdateLayout(silent: true, lockLayout: true);
            }

            // The full tones are registered before any cell is written, so a halftone that comes
            // before its full tone in the list still finds its descriptor.
            var measurementGroupDescriptorDictionary =
                CreateMeasurementGroupDescriptorDictionary(measurements, measurementSource);
            var hasUpdatedAtLeastOneMeasurementOfAPatch = false;

            for (var i = 0; i < numberOfMeasurements; ++i)
            {
                var patchModel = patchModels[selectedRowIndex, selectedColumnIndex + i] as PatchModel;
                if (patchModel == null)
                {
                    logger.Error("patchModel is null");
                    return;
                }
                // adds half tone patch models if there is a full tone spot color measurements
                PopulateMeasurementGroupDescriptorDictionary(measurementGroupDescriptorDictionary,
                    measurements[i],
                    patchModel);
                hasUpdatedAtLeastOneMeasurementOfAPatch |= UpdatePatchModelMeasurement(patchModel, measurements[i], measurementSource);
            }

            AttachHalfTonesToFullTone(measurementGroupDescriptorDictionary);
            ChartDetailsViewModel.UpdateItemModels();

            if (hasUpdatedAtLeastOneMeasurementOfAPatch)
            {
                accordionViewModel.UpdatePatchTypeAndInkDefinition();
            }

            if (oldValidMeasurement != SelectedItem.HasValidMeasurement || oldValidCustomProperties != SelectedItem.HasValidCustomProperties)
            {
                AccordionViewModel.UpdatePatchValidation();
            }
        }

        /// <summary>
        /// Copies the input's data into the patch's existing job measurement rather than replacing
        /// it, so the cell keeps its own Id and Oid. A database source also copies the name and
        /// CMYK print metadata, drops limits on this measurement and moves the input's limit
        /// associations to it. CxF copies only the name. Every source ends with a revalidation. It
        /// returns true only for database imports, which is when the accordion must reload patch
        /// type and ink.
        /// </summary>
        private bool UpdatePatchModelMeasurement(PatchModel patchModelToUpdate,
            JobMeasurement inputJobMeasurement, MeasurementSource measurementSource)
        {
            bool hasUpdatedMeasurement = false;

            var jobMeasurement = patchModelToUpdate.GetJobMeasurement();
            var targetClone = inputJobMeasurement.GetDataAs<AbstractJobMeasurementData>();
            
            patchModelFactory.UpdateAbstractJobMeasurementData(jobMeasurement, targetClone, defaultCondition);
            jobMeasurement.ModificationDate = inputJobMeasurement.ModificationDate;
            switch (measurementSource)
            {
                case MeasurementSource.Database:
                    patchModelToUpdate.Name = inputJobMeasurement.Name;
                    var metaDataPrintColorClone =
                        inputJobMeasurement.GetMetaData<JobMeasurementMetaDataCmykPrint>();
                    var metaDataPrintColor =
                        jobMeasurement.GetMetaData<JobMeasurementMetaDataCmykPrint>();
                    metaDataPrintColor.Classification = metaDataPrintColorClone.Classification;
                    metaDataPrintColor.Cyan = metaDataPrintColorClone.Cyan;
                    metaDataPrintColor.Magenta = metaDataPrintColorClone.Magenta;
                    metaDataPrintColor.Yellow = metaDataPrintColorClone.Yellow;
                    metaDataPrintColor.Black = metaDataPrintColorClone.Black;
                    metaDataPrintColor.BreakdownLevel = metaDataPrintColorClone.BreakdownLevel;
                    metaDataPrintColor.ManualDensity = metaDataPrintColorClone.ManualDensity;
                    metaDataPrintColor.ManualDensityLambdaMax = metaDataPrintColorClone.ManualDensityLambdaMax;
                    metaDataPrintColor.NominalSctv = metaDataPrintColorClone.NominalSctv;
                    metaDataPrintColor.NominalTvi = metaDataPrintColorClone.NominalTvi;
                    jobConditionsService.DeleteAllJobLimitsForTarget(jobTarget.ColorQuality.Conditions,
                        jobMeasurement.Oid);
                    patchModelToUpdate.UpdateJobMeasurementRelatedElements();
                    UpdateGenericDisplayName(patchModelToUpdate);
                    jobConditionsService.MoveLimitAssociationsToMeasurement(jobTarget.ColorQuality.Conditions,
                        inputJobMeasurement.Oid, jobMeasurement.Oid);
                    hasUpdatedMeasurement = true;
                    goto case MeasurementSource.Measure; // this is not an error, fallthrough is intended!
                case MeasurementSource.Cxf:
                    patchModelToUpdate.Name = inputJobMeasurement.Name;
                    goto case MeasurementSource.Measure; // this is not an error, fallthrough is intended!
                case MeasurementSource.Measure:
                case MeasurementSource.CieLabComputation:
                    var invalidInformation = colorQualityUiValidationService.ValidateStripChartStepJobMeasurement(
                        patchModelToUpdate.GetJobMeasurement(), patchModelToUpdate.IsMemberOfAnInvalidGroup, isTemplate);
                    UpdatePatchModelValidStates(
                        !invalidInformation.InkDefinitionInvalid,
                        !invalidInformation.NoMeasurement,
                        !invalidInformation.CustomPropertiesInvalid,
                        invalidInformation.IsMemberOfAnInvalidGroup,
                        patchModelToUpdate);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(measurementSource), measurementSource, null);
            }

            return hasUpdatedMeasurement;
        }

        /// <summary>
        /// Applies new measurement metadata to the layout only; the grid is not rebuilt until the
        /// next UpdateLayout. Null metadata is reported as not handled.
        /// </summary>
        public override MeasurementReceivedHandler MeasurementMetaDataReceived(MeasurementMetaData measurementMetaData)
        {
            if (measurementMetaData == null)
                return new MeasurementReceivedHandler { MeasurementWasHandled = false, ResponsibleObjectType = GetType() };

            InitializeLayoutModelFromScanModeSettings(measurementMetaData);
            return new MeasurementReceivedHandler { MeasurementWasHandled = true, ResponsibleObjectType = GetType() };
        }

        /// <summary>
        /// Derives the layout. Patch size comes from the saved sequence metadata, then the incoming
        /// metadata, then constants; gaps come from sequence metadata or constants. Rows come from
        /// saved metadata when positive. Columns are derived from the measurement count when there
        /// are measurements; for example, 10 measurements in 3 rows give ceil(10/3) = 4 columns. A
        /// single column with several rows is turned into a single row; for example, 1 column by 4
        /// rows becomes 4 by 1.
        /// </summary>
        private void InitializeLayoutModelFromScanModeSettings(MeasurementMetaData measurementMetaData)
        {
            var jobSequenceMetaDataStripChart = jobTarget.GetMetaDataAs<JobSequenceMetaDataPrint>();
            isScanModeActive = measurementMetaData?.IsScanModeActive ?? false;
            layoutModel.PatchWidthInMm = jobSequenceMetaDataStripChart?.PatchWidth ??
                                         measurementMetaData?.PatchWidth ??
                                         PatchConstants.defaultPatchWidthInMM;
            layoutModel.PatchHeightInMm = jobSequenceMetaDataStripChart?.PatchHeight ??
                                          measurementMetaData?.PatchHeight ??
                                          PatchConstants.defaultPatchHeightInMM;
            layoutModel.ColumnSpaceInMm =
                jobSequenceMetaDataStripChart?.PatchGapX ?? PatchConstants.defaultColumnSpaceInMM;
            layoutModel.RowSpaceInMm =
                jobSequenceMetaDataStripChart?.PatchGapY ?? PatchConstants.defaultRowSpaceInMM;

            // if there is jobSequenceMetaDataStripChart and numberOfRows > 0, default (scan mode) number of columns and rows are overridden
            if (jobSequenceMetaDataStripChart is { NumberOfRows: > 0 })
            {
                layoutModel.NumberOfRows = jobSequenceMetaDataStripChart.NumberOfRows;
            }
            else
            {
                // otherwise applies scan mode settings given by C2V
                layoutModel.NumberOfRows = measurementMetaData?.RowCount ?? PatchConstants.defaultRowCount;
            }

            // The sequence metadata stores no column count, so with existing measurements the
            // width is recomputed from how many there are.
            if (jobTarget is { Measurements.Count: > 0 } && layoutModel.NumberOfRows > 0)
                layoutModel.NumberOfColumns =
                    (int)Math.Ceiling(jobTarget.Measurements.Count / (double)layoutModel.NumberOfRows);
            else
                layoutModel.NumberOfColumns = measurementMetaData?.PatchCount ?? PatchConstants.defaultPatchCount;

            // Switches number of columns and rows if number of columns equal to 1 and number of rows greater than 1
            if (layoutModel.NumberOfColumns == 1 && layoutModel.NumberOfRows > 1)
            {
                (layoutModel.NumberOfColumns, layoutModel.NumberOfRows) =
                    (layoutModel.NumberOfRows, layoutModel.NumberOfColumns);
            }
        }

        /// <summary>
        /// Pushes the current layout to the measurement side on a task that is not awaited, then
        /// stores the same layout as sequence metadata on the target. Errors building the metadata
        /// object are shown as a toast.
        /// </summary>
        private void UpdateMeasurementMetaData()
        {
            MeasurementMetaData measurementMetaData;
            try
            {
                measurementMetaData = new MeasurementMetaData(
                    isScanModeActive,
                    layoutModel.PatchWidthInMm,
                    layoutModel.NumberOfColumns,
                    layoutModel.PatchHeightInMm,
                    layoutModel.NumberOfRows
                );
                _ = Task.Run(() => SetMeasurementMetaDataAsync(measurementMetaData));
                SetJobSequenceMetaData();
            }
            catch (Exception e)
            {
                DisplayToastrErrorMessage(e.Message, e);
            }
        }

        private void SetJobSequenceMetaData()
        {
            SetJobSequenceMetaData(layoutModel.NumberOfRows, layoutModel.PatchWidthInMm, layoutModel.PatchHeightInMm,
                layoutModel.ColumnSpaceInMm, layoutModel.RowSpaceInMm);
        }

        /// <summary>
        /// Builds print sequence metadata with an empty name and undefined substrate and
        /// modulation, carrying only row count, patch size and gaps. It then wraps it and sets it
        /// on the target, replacing what InitializeLayoutModelFromScanModeSettings reads next time.
        /// </summary>
        private void SetJobSequenceMetaData(int numberOfRows, double patchWidthInMm, double patchHeightInMm,
            double columnSpaceInMm, double rowSpaceInMm)
        {
            var metaData = jobSequenceMetaDataPrintFactory.Create(string.Empty, numberOfRows,
                patchWidthInMm, patchHeightInMm,
                columnSpaceInMm, rowSpaceInMm,
                PrintSubstrate.PrintSubstrateEnum.Undefined, PrintingModulation.PrintingModulationEnum.Undefined);
            var jobSequenceMetaData = jobSequenceMetaDataFactory.Create(metaData);
            
            jobTarget.SetJobSequenceMetaData(jobSequenceMetaData);
        }
        
        /// <summary>
        /// True once the color quality has at least one job sequence. Once that is the case, the
        /// chart cannot grow and new standards cannot be measured in; any null along the chain
        /// gives false.
        /// </summary>
        private bool HasMeasurements => jobTarget?.ColorQuality?.JobSequences?.Count > 0;
        
        /// <summary>
        /// Starts a measurement on a background task with the base class's token; the samples
        /// arrive later in MeasurementReceived.
        /// </summary>
        private void MeasureAction()
        {
            _ = Task.Run(() => MeasureAsync(RamphastosCancellationToken));
        }

        /// <summary>
        /// Takes measured samples as new standards unless the job already has sequences. The
        /// conversion runs on a background task, and handled is returned right away, so the try
        /// block covers only the synchronous part. Converted measurements reach AddMeasurements as
        /// a Measure source.
        /// </summary>
        public override MeasurementReceivedHandler MeasurementReceived(
            ImprovedObservableCollection<AbstractSample> sampleList, SpectroPipelineSourceEnum spectroPipelineSourceEnum)
        {
            try
            {
                if (HasMeasurements)
                {
                    DisplayToastrWarningMessage(LiteralsResx.ColorQualityMeasureStandardNotAllowedWithMeasurements);
                    return new MeasurementReceivedHandler { MeasurementWasHandled = false, ResponsibleObjectType = GetType() };
                }

                var counter = 0;
                var jobMeasurementDictionary = new Dictionary<int, JobMeasurement>();
                _ = Task.Run(async () =>
                {
                    await jobTargetUiService.OnMultipleElementsMeasuredAsync(
                        this,
                        jobMeasurementDictionary,
                        sampleList,
                        jobLimitTemplate,
                        defaultCondition,
                        jobType.TypeEnum,
                        () => new IdModel(counter++),
                        null,
                        () => AddMeasurements(
                            jobMeasurementDictionary.Values.ToList(),
                            MeasurementSource.Measure),
                        getConditionsDelegate() ?? new JobCondition[0],
                        CancellationToken
                    );
                }, CancellationToken);
                return new MeasurementReceivedHandler { MeasurementWasHandled = true, ResponsibleObjectType = GetType() };
            }
            catch (UserFriendlyException ufe)
            {
                DisplayToastrErrorMessage(ufe.Reason);
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.ColorQuality,
                    nameof(MeasurementReceived));
            }
            return new MeasurementReceivedHandler { MeasurementWasHandled = false, ResponsibleObjectType = GetType() };
        }
        
        /// <summary>
        /// Recomputes the group highlight from the selected patch. A patch that cannot be grouped
        /// highlights nothing, and an ungrouped one highlights only itself. Otherwise every patch
        /// with the same GroupId is highlighted and collected. It expects selectedItem to be set.
        /// </summary>
        private void UpdateAssociatedPatches()
        {
            ClearPatchAssociation();
            if (!selectedItem.CanBeAGroupMember())
                return;

            var groupId = selectedItem.GroupId;
            if (groupId == null)
            {
                selectedItem.IsMemberOfSelectedGroup = true;
                currentPatchGroup.Add(selectedItem);
                return;
            }

            foreach (var patchModel in patchModels.OfType<PatchModel>())
            {
                if (patchModel.GroupId != groupId)
                {
                    patchModel.IsMemberOfSelectedGroup = false;
                    continue;
                }

                patchModel.IsMemberOfSelectedGroup = true;
                currentPatchGroup.Add(patchModel);
            }
        }

        /// <summary>
        /// Unmarks only the patches recorded as highlighted, then empties the record.
        /// </summary>
        private void ClearPatchAssociation()
        {
            if (!currentPatchGroup.Any())
                return;

            foreach (var patchSample in currentPatchGroup)
            {
                patchSample.IsMemberOfSelectedGroup = false;
            }

            currentPatchGroup.Clear();
        }

        /// <summary>
        /// The highlight counts as a group only with two or more members, because an ungrouped
        /// selection puts just itself in currentPatchGroup.
        /// </summary>
        private bool SelectedElementIsMemberOfAGroup()
        {
            return currentPatchGroup.Count > 1;
        }

        /// <summary>
        /// Checks a proposed group in a fixed order and returns at the first rule that fails, with
        /// one warning describing it. The group must be non-empty, contain only patches that can be
        /// grouped, have exactly one full tone and at least one halftone, and be either all process
        /// colors of a single ink or all spot colors.
        /// </summary>
        private static bool IsAValidGroup(List<PatchModel> patchModelsToGroup,
            out List<ColibriWarning> warnings)
        {
            warnings = new List<ColibriWarning>();
            if (patchModelsToGroup == null || !patchModelsToGroup.Any())
            { 
                warnings.Add(new ColibriWarning
                {
                    Name = LiteralsResx.INVALID, Description = LiteralsResx.InvalidEmptyGroup
                });
                return false;
            }
                
            var numberOfPatchesCannotBeAssociated = patchModelsToGroup.Count(p => !p.CanBeAGroupMember());
            if (numberOfPatchesCannotBeAssociated != 0)
            { 
                warnings.Add(new ColibriWarning
                {
                    Name = LiteralsResx.INVALID, Description = LiteralsResx.ContainInvalidPatchTypes
                });
                return false;
            }

            var numberOfFullTones = patchModelsToGroup.Count(p => p.IsAGroupMaster());
            if (0 >= numberOfFullTones)
            { 
                warnings.Add(new ColibriWarning
                {
                    Name = LiteralsResx.INVALID, Description = LiteralsResx.InvalidNoFullTone
                });
                return false;
            }

            if (1 < numberOfFullTones)
            { 
                warnings.Add(new ColibriWarning
                {
                    Name = LiteralsResx.INVALID, Description = LiteralsResx.InvalidTooMuchFullTone
                });
                return false;
            }

            var numberOfSlaves = patchModelsToGroup.Count(p => p.IsAGroupSlave());

            if (0 >= numberOfSlaves) // numberOfSlaves should be greater to 4, but this breaks unit tests
            { 
                warnings.Add(new ColibriWarning
                {
                    Name = LiteralsResx.INVALID, Description = LiteralsResx.InvalidNumberOfToneValues
                });
                return false;
            }

            if (patchModelsToGroup.All(p => p.PatchType.IsProcessColor()))
            {
                var inkColor = patchModelsToGroup[0].InkColor;
                if (patchModelsToGroup.Any(p => p.InkColor != inkColor))
                {
                    warnings.Add(new ColibriWarning
                    {
                        Name = LiteralsResx.INVALID, Description = LiteralsResx.InvalidMultipleInkColors
                    });
                    return false;
                }
            }
            else if (!patchModelsToGroup.All(p => p.PatchType.IsSpotColor()))
            {
                warnings.Add(new ColibriWarning
                {
                    Name = LiteralsResx.INVALID, Description = LiteralsResx.WrongPatchTypes
                });
                return false;
            }

            return true;
        }

        /// <summary>
        /// Buckets every groupable patch that has a GroupId by that Id; ungrouped patches are
        /// skipped. With no selection it logs and returns no groups.
        /// </summary>
        private Dictionary<int, List<PatchModel>> GetGroups()
        {
            var groups = new Dictionary<int, List<PatchModel>>();
            if (selectedItem == null)
            {
                logger.Error("selectedItem is null");
                return groups;
            }

            foreach (var patchModel in patchModels.OfType<PatchModel>())
            {
                if (!patchModel.CanBeAGroupMember())
                    continue;

                var groupId = patchModel.GroupId;
                if (!groupId.HasValue)
                    continue;

                var id = groupId.Value;
                if (!groups.ContainsKey(id))
                    groups[id] = new List<PatchModel>();

                groups[id].Add(patchModel);
            }

            return groups;
        }

        /// <summary>
        /// Enters group editing. It locks the accordion, marks the selected patch, and sets
        /// CanBeAssociatedToGroup on every patch that may join it: same color family (for process
        /// colors, same ink too) and either already in this group or ungrouped. A non-groupable
        /// selection shows an error and returns false.
        /// </summary>
        private bool PrepareToEnterGroupEditingMode()
        {
            if (selectedItem == null)
            {
                logger.Error("selectedItem is null");
                return false;
            }

            if (!selectedItem.CanBeAGroupMember())
            {
                DisplayToastrErrorMessage(LiteralsResx.OnlyProcessOrSpotColorCanBeGrouped);
                return false;
            }

            accordionViewModel.PatchDefinitionViewModel.DisableChanges();
            var groupId = selectedItem.GroupId;
            selectedItem.IsMemberOfSelectedGroup = true;
            IEnumerable<PatchModel> malformedGroup = null;
            // For an ungrouped halftone, full tones that sit alone in their own group also become
            // eligible, so an orphaned full tone can be paired again. The query is lazy and only
            // runs in the loops below.
            if (!groupId.HasValue && selectedItem.IsAGroupSlave())
                malformedGroup = GetGroups().Where(d => d.Value.Count == 1).SelectMany(k => k.Value)
                    .Where(p => p.IsAGroupMaster());

            if (selectedItem.PatchType.IsSpotColor())
            {
                foreach (var patchModel in patchModels.OfType<PatchModel>())
                {
                    patchModel.CanBeAssociatedToGroup = patchModel.PatchType.IsSpotColor() &&
                                                        (patchModel.GroupId == groupId || !patchModel.GroupId.HasValue);
                }

                // eliminates malformed groups
                if (malformedGroup != null)
                {
                    foreach (var p in malformedGroup)
                    {
                        if (p.PatchType.IsSpotColor())
                            p.CanBeAssociatedToGroup = true;
                    }
                }
            }
            else if (selectedItem.PatchType.IsProcessColor())
            {
                foreach (var patchModel in patchModels.OfType<PatchModel>())
                {
                    // the user can only select process color patch type having the same ink color to create a group
                    patchModel.CanBeAssociatedToGroup = patchModel.PatchType.IsProcessColor() &&
                                                        patchModel.InkColor == selectedItem.InkColor &&
                                                        (patchModel.GroupId == groupId || !patchModel.GroupId.HasValue);
                }

                // eliminates malformed groups
                if (malformedGroup != null)
                {
                    foreach (var p in malformedGroup)
                    {
                        if (p.PatchType.IsProcessColor() &&
                            p.InkColor == selectedItem.InkColor)
                            p.CanBeAssociatedToGroup = true;
                    }
                }
            }
            else // NONE of IsProcessColor or IsSpotColor
            {
                // Selections that are neither process nor spot color make every patch ineligible.
                foreach (var patchModel in patchModels.OfType<PatchModel>())
                {
                    patchModel.CanBeAssociatedToGroup = false;
                }
            }

            chartDetailsViewModel.UpdateItemModels();
            return true;
        }

        /// <summary>
        /// Leaves group editing without saving. Highlights are restored from currentPatchGroup,
        /// discarding ticks made while editing, and accordion changes are unlocked.
        /// </summary>
        private void CancelGroupEditingMode()
        {
            if (patchModels != null)
            {
                foreach (var patchModel in patchModels.OfType<PatchModel>())
                {
                    patchModel.IsMemberOfSelectedGroup = currentPatchGroup.Contains(patchModel);
                }
            }

            chartDetailsViewModel.UpdateItemModels();
            accordionViewModel.PatchDefinitionViewModel.EnableChanges();
        }

        /// <summary>
        /// Commits group editing. Every highlighted patch must be eligible, otherwise it throws. If
        /// the set passes IsAValidGroup, all members take the full tone's existing GroupId, which
        /// must be non-null. Previous members left out are ungrouped, and the highlight is then
        /// rebuilt.
        /// </summary>
        private bool GroupSelectedPatchModels()
        {
            var patchModelsToGroup = new List<PatchModel>();
            foreach (var patchModel in patchModels.OfType<PatchModel>())
            {
                if (!patchModel.IsMemberOfSelectedGroup)
                    continue;

                if (!patchModel.CanBeAssociatedToGroup)
                    throw new Exception("invalid patch model to group");

                patchModelsToGroup.Add(patchModel);
            }

            if (!IsAValidGroup(patchModelsToGroup, out List<ColibriWarning> warnings))
            {
                DisplayToastrWarningMessages(warnings);
                return false;
            }

            var groupId = patchModelsToGroup.First(p => p.IsAGroupMaster()).GroupId;
            if (groupId == null)
            {
                throw new NullReferenceException("groupId is null");
            }

            foreach (var patchModel in currentPatchGroup
                .Except(patchModelsToGroup))
            {
                patchModel.GroupId = null;
            }

            // assigns a group id to all patchmodels
            foreach (var patchModel in patchModelsToGroup)
            {
                patchModel.GroupId = groupId;
                patchModel.IsMemberOfAnInvalidGroup = false;
            }

            UpdateAssociatedPatches();
            chartDetailsViewModel.UpdateItemModels();
            accordionViewModel.PatchDefinitionViewModel.EnableChanges();
            return true;
        }

        /// <summary>
        /// Only acts on a real group (two or more highlighted). It ungroups all its patches and
        /// clears the highlight.
        /// </summary>
        private bool UngroupSelectedPatchModels()
        {
            if (!SelectedElementIsMemberOfAGroup())
                return false;

            foreach (var patchModel in currentPatchGroup)
            {
                patchModel.GroupId = null;
            }

            ClearPatchAssociation();
            chartDetailsViewModel.UpdateItemModels();
            return true;
        }

        /// <summary>
        /// Grows the layout by one column. UpdatePatchModelChart appends the new column, with new
        /// registered measurements, on the right. Each row then asks ItemModelsShifter to move the
        /// item from the last column to index + 1. For example, with 4 columns and index 1, the
        /// column appended at 4 is placed at 2. The rebuild afterwards leaves the layout unlocked.
        /// </summary>
        private void AddColumn(int index)
        {
            var newColumnCount = layoutModel.NumberOfColumns + 1;
            if (!IsSizeSupported(newColumnCount, layoutModel.NumberOfRows))
                return;

            layoutModel.NumberOfColumns = newColumnCount;
            UpdatePatchModelChart();

            for (var y = 0; y < layoutModel.NumberOfRows; ++y)
            {
                ItemModelsShifter.ShiftItemModelsHorizontally(patchModels, y, layoutModel.NumberOfColumns - 1,
                    index + 1);
            }

            UpdateLayout(silent: true, lockLayout: false);
        }

        /// <summary>
        /// Same as AddColumn but for rows: the appended last row is moved per column to index + 1.
        /// </summary>
        private void AddRow(int index)
        {
            var newRowCount = layoutModel.NumberOfRows + 1;
            if (!IsSizeSupported(layoutModel.NumberOfColumns, newRowCount))
                return;

            layoutModel.NumberOfRows = newRowCount;
            UpdatePatchModelChart();

            for (var x = 0; x < layoutModel.NumberOfColumns; ++x)
            {
                ItemModelsShifter.ShiftItemModelsVertically(patchModels, x, layoutModel.NumberOfRows - 1, index + 1);
            }

            UpdateLayout(silent: true, lockLayout: false);
        }

        /// <summary>
        /// After the user confirms, each row's item at index is shifted to the last column.
        /// Shrinking the layout then makes UpdatePatchModelChart drop that column and delete its
        /// measurements from the target. Removing the only column also sets rows to 0, so the
        /// rebuild resets the whole chart.
        /// </summary>
        private void RemoveColumn(int index)
        {
            if (0 >= layoutModel.NumberOfColumns || 0 >= layoutModel.NumberOfRows)
                return;

            var yesNoDialogSettings = CustomDialogUiService.YesNo(LiteralsResx.WARNING,
                LiteralsResx.DoYouReallyWantToModifyTheCurrentChart, result =>
                {
                    if (result.MyResponse != YesNoDialogSettings.Yes)
                        return;

                    var newColumnCount = layoutModel.NumberOfColumns - 1;
                    if (newColumnCount < 0)
                        newColumnCount = 0;

                    if (newColumnCount == 0)
                        layoutModel.NumberOfRows = 0;

                    var numberOfMeasurements = newColumnCount * layoutModel.NumberOfRows;

                    if (0 < numberOfMeasurements)
                    {
                        for (var y = 0; y < layoutModel.NumberOfRows; ++y)
                        {
                            ItemModelsShifter.ShiftItemModelsHorizontally(patchModels, y, index,
                                layoutModel.NumberOfColumns - 1);
                        }
                    }

                    layoutModel.NumberOfColumns = newColumnCount;
                    UpdateLayout(silent: true, lockLayout: false);
                }, false, ColibriModule.ColorQuality);

            PushCustomModalDialog(yesNoDialogSettings);
        }

        /// <summary>
        /// Mirror of RemoveColumn for rows. The chosen row is moved to the bottom and then cut off;
        /// removing the last row also zeroes the columns.
        /// </summary>
        private void RemoveRow(int index)
        {
            if (0 >= layoutModel.NumberOfColumns || 0 >= layoutModel.NumberOfRows)
                return;

            var yesNoDialogSettings = CustomDialogUiService.YesNo(LiteralsResx.WARNING,
                LiteralsResx.DoYouReallyWantToModifyTheCurrentChart, result =>
                {
                    if (result.MyResponse == YesNoDialogSettings.No)
                        return;

                    var newRowCount = layoutModel.NumberOfRows - 1;
                    if (newRowCount < 0)
                        newRowCount = 0;

                    if (newRowCount == 0)
                        layoutModel.NumberOfColumns = 0;

                    var numberOfMeasurements = layoutModel.NumberOfColumns * newRowCount;

                    if (0 < numberOfMeasurements)
                    {
                        for (var x = 0; x < layoutModel.NumberOfColumns; ++x)
                        {
                            ItemModelsShifter.ShiftItemModelsVertically(patchModels, x, index,
                                layoutModel.NumberOfRows - 1);
                        }
                    }

                    layoutModel.NumberOfRows = newRowCount;
                    UpdateLayout(silent: true, lockLayout: false);
                }, false, ColibriModule.ColorQuality);

            PushCustomModalDialog(yesNoDialogSettings);
        }

        /// <summary>
        /// After confirmation, empties the chart but keeps its size. Reset deletes all target
        /// measurements, Ids restart at 0, and the grid is rebuilt with only placeholder
        /// measurements, because FillChart gets an empty list and only fills gaps.
        /// </summary>
        private void ClearAllPatches()
        {
            if (1 > numberOfPatchModelRows || 1 > numberOfPatchModelColumns)
            {
                logger.Error("stripChar is empty");
                return;
            }

            var yesNoDialogSettings = CustomDialogUiService.YesNo(LiteralsResx.WARNING,
                LiteralsResx.DoYouReallyWantToClearAllPatches, result =>
                {
                    if (result.MyResponse == YesNoDialogSettings.No)
                        return;

                    CancelGroupEditingMode();
                    Reset();
                    ChartDetailsViewModel.Reset();
                    InitializeNextId();
                    CreateEmptyPatchModelChart();
                    FillChart(new List<JobMeasurement>());
                    UpdateLayout(silent: true, lockLayout: true);
                }, false, ColibriModule.ColorQuality);

            PushCustomModalDialog(yesNoDialogSettings);
        }

        private void ClearSelectedPatch()
        {
            ClearPatch(selectedItem);
        }

        /// <summary>
        /// Clears one patch after confirmation. If the factory reports nothing was cleared, no view
        /// is refreshed; otherwise name, group highlight, chart and accordion are updated for the
        /// same cell.
        /// </summary>
        private void ClearPatch(PatchModel patchModel)
        {
            if (patchModel == null)
            {
                logger.Error("patchModel is null");
                return;
            }

            var yesNoDialogSettings = CustomDialogUiService.YesNo(LiteralsResx.WARNING,
                LiteralsResx.DoYouReallyWantToClearPatch, result =>
                {
                    if (result.MyResponse == YesNoDialogSettings.No)
                        return;

                    if (!patchModelFactory.ClearPatch(patchModel, defaultCondition))
                        return;

                    UpdateGenericDisplayName(patchModel);
                    UpdateAssociatedPatches();
                    chartDetailsViewModel.UpdateItemModels();
                    AccordionViewModel.UpdatePatchDefinition(patchModel, selectedColumnIndex, selectedRowIndex);
                }, false, ColibriModule.ColorQuality);

            PushCustomModalDialog(yesNoDialogSettings);
        }

        /// <summary>
        /// Links one full tone from an insert batch to the patches that received its halftones.
        /// FullTonePatchId is the Id of the measurement on the full tone's target patch, not of the
        /// input measurement.
        /// </summary>
        private class MeasurementGroupDescriptor
        {
            public int FullTonePatchId;
            public readonly List<PatchModel> Halftones;

            public MeasurementGroupDescriptor()
            {
                Halftones = new List<PatchModel>();
            }

            /// <summary>
            /// Points each halftone's print metadata at the full tone's patch measurement.
            /// </summary>
            public void AttachHalfTonesToFullTone()
            {
                foreach (var patchModel in Halftones)
                {
                    patchModel.GetJobMeasurementMetaDataCmykPrint().FulltoneId = FullTonePatchId;
                }
            }
        }

        //this method initialises the measurementGroupDescriptorDictionary with all FullTone(!) measurements from the input list
        private static Dictionary<int, MeasurementGroupDescriptor> CreateMeasurementGroupDescriptorDictionary
        (IReadOnlyList<JobMeasurement> measurements, MeasurementSource measurementSource)
        {
            // Grouping is only rebuilt for database imports of more than one measurement;
            // otherwise the empty dictionary makes the later steps do nothing. Keys are the input
            // measurements' Ids.
            var measurementGroupDescriptorDictionary = new Dictionary<int, MeasurementGroupDescriptor>();
            if (MeasurementSource.Database != measurementSource || 1 >= measurements.Count)
                return measurementGroupDescriptorDictionary;

            foreach (var jobMeasurement in measurements)
            {
                var jobMeasurementMetaData = jobMeasurement.GetMetaData<JobMeasurementMetaDataCmykPrint>();
                //only store full tone measurements
                if (jobMeasurementMetaData == null || !jobMeasurementMetaData.IsFullTone()) continue;
                var descriptorId = jobMeasurement.Id;
                measurementGroupDescriptorDictionary[descriptorId] = new MeasurementGroupDescriptor();
            }

            return measurementGroupDescriptorDictionary;
        }

        //this method adds the given measurement online to the measurementGroupDescriptorDictionary object
        private static void PopulateMeasurementGroupDescriptorDictionary(
            Dictionary<int, MeasurementGroupDescriptor> measurementGroupDescriptor, JobMeasurement measurement,
            PatchModel patchModel)
        {
            var jobMeasurementMetaData = measurement.GetMetaData<JobMeasurementMetaDataCmykPrint>();
            if (jobMeasurementMetaData == null)
                return;

            // if measurement is a full tone measurement and there is no associated MeasurementGroupDescriptor yet
            // the measurement will be handled during the next call
            // otherwise the full tone patch model id is stored within the MeasurementGroupDescriptor object
            if (measurementGroupDescriptor.TryGetValue(measurement.Id, out var fulltoneDescriptor))
            {
                // Worked example: inputs with Id 0 (full tone) and Id 1 (halftone, FulltoneId 0)
                // land on patches whose measurements have Ids 12 and 13. Descriptor 0 then gets
                // FullTonePatchId 12 and the halftone list [patch 13], and
                // AttachHalfTonesToFullTone sets patch 13's FulltoneId to 12.
                fulltoneDescriptor.FullTonePatchId = patchModel.GetJobMeasurement().Id;
            }
            // if the measurement is a half tone measurement, it will be added to the associated MeasurementGroupDescriptor
            else if (measurementGroupDescriptor.TryGetValue(jobMeasurementMetaData.FulltoneId,
                         out var halftoneDescriptor))
            {
                halftoneDescriptor.Halftones.Add(patchModel);
            }
        }

        /// <summary>
        /// Applies every descriptor's links, then recomputes the highlight, since the selected
        /// patch may now belong to a group. An empty dictionary changes nothing.
        /// </summary>
        private void AttachHalfTonesToFullTone(
            Dictionary<int, MeasurementGroupDescriptor> measurementGroupDescriptor)
        {
            if (!measurementGroupDescriptor.Any())
                return;

            foreach (var kvp in measurementGroupDescriptor)
            {
                kvp.Value.AttachHalfTonesToFullTone();
            }

            UpdateAssociatedPatches();
        }

        /// <summary>
        /// Shown after the user applies the layout form, titled with the module name.
        /// </summary>
        private void ChartDefinitionAppliedSuccessfullyToastr()
        {
            CreateToastr(
                LiteralsResx.ChartDefinitionAppliedSuccessfully,
                whiteLabelService.ModuleName(ColibriModule.ColorQuality),
                ToastrTypeEnum.Error,
                ToastrMessageTypeEnum.Positive
            );
        }

        /// <summary>
        /// Shows one toast per warning, using only its description.
        /// </summary>
        private void DisplayToastrWarningMessages(List<ColibriWarning> warnings)
        {
            foreach (var statement in warnings)
            {
                DisplayToastrWarningMessage(statement.Description);
            }
        }

        private void DisplayToastrWarningMessage(string message)
        {
            DisplayToastrMessage(message, ToastrMessageTypeEnum.ToastWarning);
        }

        private void DisplayToastrErrorMessage(string message, Exception exception = null)
        {
            DisplayToastrMessage(message, ToastrMessageTypeEnum.Negative, exception);
        }

        /// <summary>
        /// Every toast here carries the job name as its title and the Error toastr type; only the
        /// message type and the optional exception differ.
        /// </summary>
        private void DisplayToastrMessage(string message, ToastrMessageTypeEnum messageType,
            Exception exception = null)
        {
            CreateToastr(message, whiteLabelService.JobName(), ToastrTypeEnum.Error, messageType, exception);
        }
    }
}
