/*
 * Shows the details of one selected batch recipe calculation task: counts of its completed events
 * by status, a header text built from the task status, and two grids listing its failed and
 * no-recipe-found events. Selecting a grid row copies that event's info into the Details
 * properties. A refresh stores nothing itself; it reads selectedTaskOid, loads counts, the task
 * and two capped event lists, and refills the two collections that feed the grids. Each
 * parameterless refresh cancels the one before it through lastRefreshTokenSource. The commands
 * also build a new product template from the task's events or copy the event list to the clipboard
 * as text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.DbEntities.ColibriTasks;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Localization;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.Grid.ViewModels;
using ObriLin.Core;
using ObriLin.Core.Commands;

namespace Selratia.Ui.BatchCalculationMonitor.ViewModels {
    /// <summary>
    /// View model for the detail panel; it must be disposed to drop the grid selection handlers and
    /// cancel any pending refresh.
    /// </summary>
    public class TaskDetailViewModel : RamphastosViewModel, IDisposable {
        #region Constructor
        /// <summary>
        /// Grids are built before their SelectionChanged handlers are attached, and the choice list
        /// is filled before one of its entries is picked as the default page size.
        /// </summary>
        public TaskDetailViewModel(
            BatchCalculationMonitorBaseViewModel batchCalculationMonitorBaseViewModel,
            IRecipeCalcCompletedRepository recipeCalcCompletedRepository,
            ILocalRecipeCalculationTaskLoadSaveService localRecipeCalculationTaskLoadSaveService,
            IColibriLoggerSingleton log,
            IToNewProductTemplateController toNewProductTemplateController,
            IRecipeCalcCompletedService recipeCalcCompletedService,
            IProductTemplateBizService productTemplateBizService,
            IColibriClipboardService colibriClipboardService)
        {
            this.recipeCalcCompletedRepository = recipeCalcCompletedRepository;
            this.localRecipeCalculationTaskLoadSaveService = localRecipeCalculationTaskLoadSaveService;
            this.log = log;
            this.toNewProductTemplateController = toNewProductTemplateController;
            this.recipeCalcCompletedService = recipeCalcCompletedService;
            this.productTemplateBizService = productTemplateBizService;
            this.colibriClipboardService = colibriClipboardService;
            this.batchCalculationMonitorBaseViewModel = batchCalculationMonitorBaseViewModel;

            // Field initializers have already created taskEventsError and taskEventsNoRecipeFound,
            // so each grid is given a live collection that later refreshes clear and refill.
            FailedTaskEventsGridViewModel = GetFailedTaskEventsGridViewModel();
            NoRecipeFoundTaskEventsGridViewModel = GetNoRecipeFoundTaskEventsGridViewModel();

            FailedTaskEventsGridViewModel.SelectionChanged += ShowCompletedDetailsFailed;
            NoRecipeFoundTaskEventsGridViewModel.SelectionChanged += ShowCompletedDetailsNoRecipeFound;

            InitializeNumCalcCompletedEventsToBeShownSelection();
            // Index 2 of {20, 50, 100, 200, 500} gives a default of 100 events per grid; this
            // needs InitializeNumCalcCompletedEventsToBeShownSelection to run first or the index
            // is out of range.
            NumCalcCompletedEventsToBeShown = NumCalcCompletedEventsToBeShownSelection[2];

            // Puts counts, flags and texts into a blank state before any task has been selected.
            ResetValues();
        }
        #endregion Constructor

        #region Properties
        public GenericGridViewModel<RecipeCalcCompleted> FailedTaskEventsGridViewModel {
            get => failedTaskEventsGridViewModel;
            set => SetValue(ref failedTaskEventsGridViewModel, value);
        }
        public GenericGridViewModel<RecipeCalcCompleted> NoRecipeFoundTaskEventsGridViewModel {
            get => noRecipeFoundTaskEventsGridViewModel;
            set => SetValue(ref noRecipeFoundTaskEventsGridViewModel, value);
        }
        /// <summary>
        /// Created once and cached; an exception from the refresh is logged and only a generic
        /// error text is shown on the base view model.
        /// </summary>
        public RamphastosVoidCommand RefreshSelectedCommand => refreshSelectedCommand ??= CreateCommand(ref refreshSelectedCommand,
            async () => {
                try {
                    await RefreshSelectedAsync().ConfigureAwait(false);
                } catch (Exception ex) {
                    log.Error("Error in RefreshSelectedCommand", ex);
                    batchCalculationMonitorBaseViewModel.ErrorMessage = LiteralsResx.ERROR;
                }
            });
        /// <summary>
        /// Continues on the captured context after the await, unlike the refresh command.
        /// </summary>
        public RamphastosVoidCommand UseAsStandardListCommand => useAsStandardListCommand ??= CreateCommand(ref useAsStandardListCommand,
            async () => {
                try {
                    await UseAsStandardListAsync().ConfigureAwait(true);
                } catch (Exception ex) {
                    log.Error("Error in UseAsStandardListCommand", ex);
                    batchCalculationMonitorBaseViewModel.ErrorMessage = LiteralsResx.ERROR;
                }
            });
        public RamphastosVoidCommand CopyStandardListToClipboardCommand => copyStandardListToClipboardCommand ??=
            CreateCommand(ref copyStandardListToClipboardCommand, async () => {
                try {
                    await CopyStandardListToClipboardAsync().ConfigureAwait(true);
                } catch (Exception ex) {
                    log.Error("Error in CopyStandardListToClipboardCommand", ex);
                    batchCalculationMonitorBaseViewModel.ErrorMessage = LiteralsResx.ERROR;
                }
            });
        public bool ShowError {
            get => showError;
            set => SetValue(ref showError, value);
        }
        /// <summary>
        /// Mirrors the loading flag onto the base view model so the whole monitor shows the same
        /// busy state.
        /// </summary>
        public bool IsLoading {
            get => isLoading;
            set {
                SetValue(ref isLoading, value);
                batchCalculationMonitorBaseViewModel.IsLoading = value;
            }
        }
        public string PanelHeader {
            get => panelHeader;
            set => SetValue(ref panelHeader, value);
        }
        public string ErrorMessage {
            get => errorMessage;
            set => SetValue(ref errorMessage, value);
        }
        public int NumNoRecipeFound {
            get => numNoRecipeFound;
            set => SetValue(ref numNoRecipeFound, value);
        }
        public int NumError {
            get => numError;
            set => SetValue(ref numError, value);
        }
        public int NumOk {
            get => numOk;
            set => SetValue(ref numOk, value);
        }
        /// <summary>
        /// Nullable because a task without a result record has no expected event count.
        /// </summary>
        public int? NumExpected {
            get => numExpected;
            set => SetValue(ref numExpected, value);
        }
        public string TaskLog {
            get => taskLog;
            set => SetValue(ref taskLog, value);
        }
        public string DestinationPath {
            get => destinationPath;
            set => SetValue(ref destinationPath, value);
        }
        public bool ShowErrorDetails {
            get => showErrorDetails;
            set => SetValue(ref showErrorDetails, value);
        }
        public bool ShowNoRecipeFoundDetails {
            get => showNoRecipeFoundDetails;
            set => SetValue(ref showNoRecipeFoundDetails, value);
        }
        public List<RecipeCalcDetailInfo> DetailInfos {
            get => detailInfos;
            set => SetValue(ref detailInfos, value);
        }
        public string DetailsFilterOutReason {
            get => detailsFilterOutReason;
            set => SetValue(ref detailsFilterOutReason, value);
        }
        public int DetailsNumDeltaELimitExceeded {
            get => detailsNumDeltaELimitExceeded;
            set => SetValue(ref detailsNumDeltaELimitExceeded, value);
        }
        public int DetailsNumContrastLimitExceeded {
            get => detailsNumContrastLimitExceeded;
            set => SetValue(ref detailsNumContrastLimitExceeded, value);
        }
        public int DetailsNumMi1LimitExceeded {
            get => detailsNumMi1LimitExceeded;
            set => SetValue(ref detailsNumMi1LimitExceeded, value);
        }
        public int DetailsNumMi2LimitExceeded {
            get => detailsNumMi2LimitExceeded;
            set => SetValue(ref detailsNumMi2LimitExceeded, value);
        }
        public int DetailNumPigmentLoadLimitExceeded {
            get => detailNumPigmentLoadLimitExceeded;
            set => SetValue(ref detailNumPigmentLoadLimitExceeded, value);
        }
        public int DetailsNumPigmentLoadFixExceeded {
            get => detailsNumPigmentLoadFixExceeded;
            set => SetValue(ref detailsNumPigmentLoadFixExceeded, value);
        }
        public string DetailsErrorMessage {
            get => detailsErrorMessage;
            set => SetValue(ref detailsErrorMessage, value);
        }
        public string DetailsScientificEngineError {
            get => detailsScientificEngineError;
            set => SetValue(ref detailsScientificEngineError, value);
        }
        public bool UseAsStandardListEnabled {
            get => useAsStandardListEnabled;
            set => SetValue(ref useAsStandardListEnabled, value);
        }
        /// <summary>
        /// Filled once by InitializeNumCalcCompletedEventsToBeShownSelection; the getter returns
        /// the same list instance every time.
        /// </summary>
        public List<int> NumCalcCompletedEventsToBeShownSelection => numCalcCompletedEventsToBeShownSelection;
        public int NumCalcCompletedEventsToBeShown {
            get => numCalcCompletedEventsToBeShown;
            set => SetValue(ref numCalcCompletedEventsToBeShown, value);
        }

        #endregion Properties

        #region Methods
        /// <summary>
        /// Uses the caller's token and leaves lastRefreshTokenSource alone, so this refresh is not
        /// cancelled by a later parameterless refresh.
        /// </summary>
        internal async Task SetSelectedTaskAsync(Guid selectedOid, CancellationToken cancellationToken) {
            selectedTaskOid = selectedOid;
            await RefreshSelectedAsync(cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Cancels only a source that is not already cancelled, then disposes it; any exception is
        /// logged instead of being rethrown, so callers can always go on to create a new source.
        /// </summary>
        private void CancelAndDisposeCancellationTokenSource() {
            try {
                if (lastRefreshTokenSource?.IsCancellationRequested == false) {
                    lastRefreshTokenSource?.Cancel();
                }

                lastRefreshTokenSource?.Dispose();
            } catch (Exception e) {
                log.Error(e);
            }
        }
        /// <summary>
        /// Each call cancels the previous in-flight refresh before starting a new one; the older
        /// refresh then stops at its next cancellation check or inside a repository call that
        /// honours the token.
        /// </summary>
        internal async Task RefreshSelectedAsync() {
            CancelAndDisposeCancellationTokenSource();
            lastRefreshTokenSource = new CancellationTokenSource();
            var cancellationToken = lastRefreshTokenSource.Token;
            await RefreshSelectedAsync(cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// Steps run in a fixed order: reset, three status counts, load the task, build the header,
        /// check cancellation, copy task fields, load the two event lists, refill the grid
        /// collections, check cancellation again, then append limit messages and status text.
        /// </summary>
        private async Task RefreshSelectedAsync(CancellationToken cancellationToken) {
            IsLoading = true;

            ResetValues();

            // Three separate count queries, one per status; these totals are not capped, unlike
            // the grid lists loaded later.
            NumOk = await recipeCalcCompletedRepository.CountEventsByStatusAsync(
                selectedTaskOid,
                RecipeCalcStatus.Ok,
                cancellationToken).ConfigureAwait(false);
            NumNoRecipeFound = await recipeCalcCompletedRepository.CountEventsByStatusAsync(
                selectedTaskOid,
                RecipeCalcStatus.NoRecipeFound,
                cancellationToken).ConfigureAwait(false);
            NumError = await recipeCalcCompletedRepository.CountEventsByStatusAsync(
                selectedTaskOid,
                RecipeCalcStatus.Error,
                cancellationToken).ConfigureAwait(false);

            RecipeCalculationTask task = await localRecipeCalculationTaskLoadSaveService.LoadAsync(
                selectedTaskOid,
                true,
                cancellationToken).ConfigureAwait(false);

            // A missing task clears the counts just loaded and turns loading off, so the panel
            // shows nothing rather than counts for an unknown task.
            if (task == null) {
                log.Debug("No task selected.");
                ResetValues();
                IsLoading = false;

                return;
            }

            // Only these statuses set a starting header; for Running and Finished the header stays
            // empty here and text is appended further down.
            if (task.ColibriTaskStatus == ColibriTaskStatus.Created) {
                PanelHeader = string.Format(LiteralsResx.CalculationTask0HasBeenCreated, task.Name);
            } else if (task.ColibriTaskStatus == ColibriTaskStatus.Starting) {
                PanelHeader = string.Format(LiteralsResx.CalculationTask0IsStarting, task.Name);
            } else if (task.ColibriTaskStatus == ColibriTaskStatus.CancellationRequested) {
                PanelHeader = string.Format(LiteralsResx.CalculationTask0HasBeenRequestedToBeCancelled, task.Name);
            } else if (task.ColibriTaskStatus == ColibriTaskStatus.Cancelling) {
                PanelHeader = string.Format(LiteralsResx.CalculationTask0IsBeingCancelled, task.Name);
            } else if (task.ColibriTaskStatus == ColibriTaskStatus.Cancelled) {
                PanelHeader = string.Format(LiteralsResx.CalculationTask0HasBeenCancelled, task.Name);
            } else if (task.ColibriTaskStatus == ColibriTaskStatus.Error) {
                PanelHeader = string.Format(LiteralsResx.CalculationTask0HasStatusError, task.Name);
                ShowError = true;
            }

            // Checked before any task data is written, so a superseded refresh does not overwrite
            // the panel with stale path, log or template state.
            if (cancellationToken.IsCancellationRequested) {
                RefreshCancelled();

                return;
            }

            SetNumExpected(task);
            SetPath(task.ProductTemplate);
            SetTaskLog(task);
            SetShowUseAsStandardList(task.ProductTemplate);

            // NumCalcCompletedEventsToBeShown is passed to the repository, and the messages below
            // treat it as the most rows a grid shows.
            IList<RecipeCalcCompleted> tempTaskEventsNoRecipeFound =
                await recipeCalcCompletedRepository.LoadAllRecipeCalcCompletedForNavigationAsync(
                    task.Oid,
                    RecipeCalcStatus.NoRecipeFound,
                    NumCalcCompletedEventsToBeShown,
                    cancellationToken).ConfigureAwait(false);
            IList<RecipeCalcCompleted> tempTaskEventsError =
                await recipeCalcCompletedRepository.LoadAllRecipeCalcCompletedForNavigationAsync(
                    task.Oid,
                    RecipeCalcStatus.Error,
                    NumCalcCompletedEventsToBeShown,
                    cancellationToken).ConfigureAwait(false);

            // Both lists are loaded into temporaries first, so the grids keep their previous rows
            // until both loads have finished; the collections are then cleared and refilled.
            taskEventsNoRecipeFound.Clear();
            taskEventsNoRecipeFound.AddRange(tempTaskEventsNoRecipeFound);
            taskEventsError.Clear();
            taskEventsError.AddRange(tempTaskEventsError);

            // The collections have already been refilled at this point, so a cancelled refresh
            // still leaves the new rows in the grids while the texts are reset.
            if (cancellationToken.IsCancellationRequested) {
                RefreshCancelled();

                return;
            }

            // The total count is compared with the page size; with 100 per grid, 100 or more
            // errors add the note and 99 do not. ErrorMessage was reset to empty, so the two notes
            // simply concatenate.
            if (NumError >= NumCalcCompletedEventsToBeShown) {
                ErrorMessage += string.Format(
                    LiteralsResx.OnlyTheFirst0FailedRecipesAreDisplayedInTheGrid,
                    NumCalcCompletedEventsToBeShown);
            }

            if (NumNoRecipeFound >= NumCalcCompletedEventsToBeShown) {
                ErrorMessage += string.Format(
                    LiteralsResx.OnlyTheFirst0StandardsWhereNoRecipeWasFoundAreDisplayedInTheGrid,
                    NumCalcCompletedEventsToBeShown);
            }

            // The rows actually loaded, not the totals, decide which suffixes are added. Each
            // suffix ends with a space so several can follow the status header in turn.
            if (taskEventsError.Count > 0) {
                if (task.Status == ColibriTaskStatusEnum.Finished) {
                    PanelHeader += LiteralsResx.SomeCalculationsWentWrong + " ";
                } else if (task.Status == ColibriTaskStatusEnum.Running) {
                    PanelHeader += LiteralsResx.TheTaskIsStillRunningSomeCalculationsWentWrong + " ";
                }

                ShowErrorDetails = true;
                ShowError = true;
            }

            if (taskEventsNoRecipeFound.Count > 0) {
                if (task.ColibriTaskStatus == ColibriTaskStatus.Finished) {
                    PanelHeader += LiteralsResx.ForSomeCalculationsWeCouldNotFindARecipe + " ";
                } else if (task.ColibriTaskStatus == ColibriTaskStatus.Running) {
                    PanelHeader += LiteralsResx.TheTaskIsStillRunningForSomeCalculationsWeCouldNotFindARecipe + " ";
                }

                ShowNoRecipeFoundDetails = true;
                ShowError = true;
            }

            // Reached only when neither grid has a row, which yields a success or still-running
            // text.
            if (taskEventsError.Count == 0 && taskEventsNoRecipeFound.Count == 0) {
                if (task.ColibriTaskStatus == ColibriTaskStatus.Finished) {
                    PanelHeader += LiteralsResx.AllCalculationsSucceeded + " ";
                } else if (task.ColibriTaskStatus == ColibriTaskStatus.Running) {
                    PanelHeader += LiteralsResx.TheTaskIsStillRunning + " ";
                }
            }

            IsLoading = false;
        }
        /// <summary>
        /// Blanks the panel and shows a cancelled header; loading is turned off here because the
        /// normal end of the refresh is skipped.
        /// </summary>
        private void RefreshCancelled() {
            log.Debug("Refresh cancelled.");
            ResetValues();
            PanelHeader = LiteralsResx.RefreshCancelled;
            IsLoading = false;
        }
        /// <summary>
        /// The grid's data is taskEventsError, which every refresh clears and refills in place.
        /// </summary>
        private GenericGridViewModel<RecipeCalcCompleted> GetFailedTaskEventsGridViewModel() {
            GridOptions<RecipeCalcCompleted> gridOptionsFailed = new(GetColumnDefinitionsForRecipeCalcCompleted(), taskEventsError);
            SetGridOptions(gridOptionsFailed);

            return new GenericGridViewModel<RecipeCalcCompleted>(gridOptionsFailed);
        }
        private GenericGridViewModel<RecipeCalcCompleted> GetNoRecipeFoundTaskEventsGridViewModel() {
            GridOptions<RecipeCalcCompleted> gridOptionsNoRecipeFound = new(
                GetColumnDefinitionsForRecipeCalcCompleted(),
                taskEventsNoRecipeFound);
            SetGridOptions(gridOptionsNoRecipeFound);

            return new GenericGridViewModel<RecipeCalcCompleted>(gridOptionsNoRecipeFound);
        }

        /// <summary>
        /// Unsubscribes both grid handlers and cancels any pending refresh; the disposed token
        /// source is left in the field.
        /// </summary>
        public void Dispose() {
            FailedTaskEventsGridViewModel.SelectionChanged -= ShowCompletedDetailsFailed;
            NoRecipeFoundTaskEventsGridViewModel.SelectionChanged -= ShowCompletedDetailsNoRecipeFound;
            CancelAndDisposeCancellationTokenSource();
        }

        /// <summary>
        /// Shared by both grids despite the parameter name: single-row selection with no way to
        /// unselect, no row header selection column, and no extra rows rendered.
        /// </summary>
        private static void SetGridOptions(GridOptions<RecipeCalcCompleted> gridOptionsFailed) {
            gridOptionsFailed.enableGridMenu = true;
            gridOptionsFailed.enableRowSelection = true;
            gridOptionsFailed.noUnselect = true;
            gridOptionsFailed.multiSelect = false;
            gridOptionsFailed.enableRowHeaderSelection = false;
            gridOptionsFailed.flatEntityAccess = false;
            gridOptionsFailed.excessRows = 0;
        }
        private void SetNumExpected(RecipeCalculationTask task) {
            NumExpected = task.RecipeCalculationTaskResult?.ExpectedNumEvents ?? null;
        }
        private void SetPath(ProductTemplate productTemplate) {
            // Falls back to an empty string when the task has no template or template data.
            DestinationPath = productTemplate?.ProductTemplateData?.DestinationFolderPath ?? "";
        }
        private void SetTaskLog(RecipeCalculationTask task) {
            TaskLog = task.TaskLog;
        }
        private void SetShowUseAsStandardList(ProductTemplate productTemplate) {
            // With no scan type the method returns early, leaving UseAsStandardListEnabled as it
            // was, since ResetValues does not touch it.
            if (productTemplate?.ProductTemplateData?.BatchRecipeScanType is null) {
                return;
            }

            // Enabled only for the Standards scan type; any other type disables it.
            UseAsStandardListEnabled =
                productTemplate.ProductTemplateData.BatchRecipeScanType == BatchRecipeScanType.Standards;
        }
        /// <summary>
        /// Looks up the selected row by Oid in the error collection; with no match the event is
        /// null and ShowTaskDetails clears the detail fields.
        /// </summary>
        private void ShowCompletedDetailsFailed(object sender, SelectionChangedEventArgs args) {
            Guid selected = FailedTaskEventsGridViewModel.FirstSelectedElementOid;
            selectedRecipeCalcCompleted = taskEventsError.FirstOrDefault(i => i.Oid == selected);
            ShowTaskDetails();

            showErrorDetails = true;
        }
        private void ShowCompletedDetailsNoRecipeFound(object sender, SelectionChangedEventArgs args) {
            Guid selected = NoRecipeFoundTaskEventsGridViewModel.FirstSelectedElementOid;
            selectedRecipeCalcCompleted = taskEventsNoRecipeFound.FirstOrDefault(i => i.Oid == selected);
            ShowTaskDetails();

            // Goes through the property, so the change is raised to the view.
            ShowNoRecipeFoundDetails = true;
        }
        /// <summary>
        /// Copies every detail value from the event's EventInfo, or resets texts to null and
        /// counters to zero when no event is selected, so stale details are never shown for a
        /// missing selection.
        /// </summary>
        private void ShowTaskDetails() {
            if (selectedRecipeCalcCompleted != null) {
                DetailInfos = selectedRecipeCalcCompleted.EventInfo.DetailInfos;
                DetailsFilterOutReason = selectedRecipeCalcCompleted.EventInfo.FilterOutReason;
                DetailsErrorMessage = selectedRecipeCalcCompleted.EventInfo.ErrorMessage;
                DetailsScientificEngineError = selectedRecipeCalcCompleted.EventInfo.ScientificEngineError;
                DetailsNumDeltaELimitExceeded = selectedRecipeCalcCompleted.EventInfo.NumDeltaELimitExceeded;
                DetailsNumContrastLimitExceeded = selectedRecipeCalcCompleted.EventInfo.NumContrastLimitExceeded;
                DetailsNumMi1LimitExceeded = selectedRecipeCalcCompleted.EventInfo.NumMi1LimitExceeded;
                DetailsNumMi2LimitExceeded = selectedRecipeCalcCompleted.EventInfo.NumMi2LimitExceeded;
                DetailNumPigmentLoadLimitExceeded =
                    selectedRecipeCalcCompleted.EventInfo.NumPigmentLoadLimitExceeded;
                DetailsNumPigmentLoadFixExceeded =
                    selectedRecipeCalcCompleted.EventInfo.NumPigmentLoadFixExceeded;
            } else {
                log.Debug("selectedRecipeCalcCompleted was null.");
                DetailInfos = null;
                DetailsFilterOutReason = null;
                DetailsErrorMessage = null;
                DetailsScientificEngineError = null;
                DetailsNumDeltaELimitExceeded = 0;
                DetailsNumContrastLimitExceeded = 0;
                DetailsNumMi1LimitExceeded = 0;
                DetailsNumMi2LimitExceeded = 0;
                DetailNumPigmentLoadLimitExceeded = 0;
                DetailsNumPigmentLoadFixExceeded = 0;
            }
        }
        /// <summary>
        /// Builds a new column set on each call, so the two grids never share column objects. By
        /// default only the colour preview, status, standard and L, a, b columns are visible.
        /// </summary>
        private static ObservableCollection<ColumnDefiniton> GetColumnDefinitionsForRecipeCalcCompleted() {
            return new ObservableCollection<ColumnDefiniton> {
                new ColumnDefiniton
                {
                    // Narrow fixed-width swatch column drawn by an HTML cell template, with
                    // sorting, menu and resizing turned off.
                    name = "EventInfo.ColorPreview", displayName = " ", cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/colorCell.html", maxWidth = 31,
                    enableSorting = false, enableColumnMenu = false, enableColumnResizing = false
                },
                new ColumnDefiniton { name = "RecipeCalcStatus.DisplayString", displayName = LiteralsResx.Status },
                new ColumnDefiniton { name = "EventInfo.RecipeName", displayName = LiteralsResx.RECIPE, visible = false },
                new ColumnDefiniton { name = "EventInfo.StandardName", displayName = CustomizedLiterals.Standard },
                new ColumnDefiniton { name = "EventInfo.ParallelTemplateName", displayName = LiteralsResx.Template, visible = false },
                new ColumnDefiniton { name = "EventInfo.SequentialGroupName", displayName = LiteralsResx.GROUP, visible = false },
                new ColumnDefiniton { name = "EventInfo.DeltaE", displayName = LiteralsResx.DeltaDescription_dE, visible = false },
                new ColumnDefiniton { name = "EventInfo.Cost", displayName = LiteralsResx.COST, visible = false },
                new ColumnDefiniton { name = "EventInfo.L", displayName = LiteralsResx.CoordDescription_L, DataType = UiGridDataType.Number, cellFilter = "number" },
                new ColumnDefiniton { name = "EventInfo.A", displayName = LiteralsResx.CoordDescription_a, DataType = UiGridDataType.Number, cellFilter = "number" },
                new ColumnDefiniton { name = "EventInfo.B", displayName = LiteralsResx.CoordDescription_b, DataType = UiGridDataType.Number, cellFilter = "number" },
                new ColumnDefiniton { name = "EventInfo.C", displayName = LiteralsResx.CoordDescription_C, visible = false, DataType = UiGridDataType.Number, cellFilter = "number" },
                new ColumnDefiniton { name = "EventInfo.H", displayName = LiteralsResx.CoordDescription_h, visible = false, DataType = UiGridDataType.Number, cellFilter = "number" },
                new ColumnDefiniton
                    { name = "LocalCreationTime", displayName = LiteralsResx.Created, visible = false,
                        DataType = UiGridDataType.Date,
                        sort = new SortOptions { SortDirection = SortOptions.Direction.Descending } }
            };
        }
        /// <summary>
        /// Clears counts, flags and texts, but not the detail counters, the grid collections,
        /// DestinationPath, TaskLog or UseAsStandardListEnabled; a refresh sets the last three
        /// again after a task loads.
        /// </summary>
        private void ResetValues() {
            NumOk = 0;
            NumNoRecipeFound = 0;
            NumError = 0;
            NumExpected = null;
            ShowErrorDetails = false;
            ShowNoRecipeFoundDetails = false;
            ShowError = false;
            ErrorMessage = "";
            PanelHeader = "";
            DetailInfos = null;
            DetailsErrorMessage = "";
            DetailsFilterOutReason = "";
            DetailsScientificEngineError = "";
        }
        /// <summary>
        /// Loads the task again and then every completed event of the task through the overload
        /// without status or limit, and passes both to the product template service. Navigation to
        /// the new template happens only when all steps succeed.
        /// </summary>
        private async Task UseAsStandardListAsync() {
            log.Debug("Called UseAsStandardListAsync");
            try {
                RecipeCalculationTask calculationTaskFromSelectedTask =
                    await localRecipeCalculationTaskLoadSaveService.LoadAsync(
                        selectedTaskOid,
                        true,
                        RamphastosCancellationToken).ConfigureAwait(true);
                // A null task here throws when its ProductTemplate is read, and the catch below
                // logs it.
                ProductTemplate productTemplateFromSelectedTask = calculationTaskFromSelectedTask.ProductTemplate;

                IEnumerable<RecipeCalcCompleted> recipeCalcCompleted =
                    await recipeCalcCompletedRepository.LoadAllRecipeCalcCompletedForNavigationAsync(
                        selectedTaskOid,
                        RamphastosCancellationToken).ConfigureAwait(true);
                ProductTemplate newProductTemplateFromFailedEvents =
                    await productTemplateBizService.CreateFromFailedEventsAsync(
                        productTemplateFromSelectedTask,
                        recipeCalcCompleted,
                        RamphastosCancellationToken).ConfigureAwait(true);

                toNewProductTemplateController.ToNewProductTemplate(newProductTemplateFromFailedEvents);
            } catch (Exception e) {
                log.Error("Error while executing UseAsStandardListAsync. ", e);
            }
        }
        /// <summary>
        /// Loads all events of the selected task, uncapped, and builds the clipboard text from
        /// them; exceptions reach the command's handler, which shows the generic error.
        /// </summary>
        private async Task CopyStandardListToClipboardAsync() {
            IEnumerable<RecipeCalcCompleted> recipeCalcCompleted = await recipeCalcCompletedRepository
                .LoadAllRecipeCalcCompletedForNavigationAsync(selectedTaskOid, RamphastosCancellationToken)
                .ConfigureAwait(false);

            Tuple<string, System.IO.MemoryStream> tuple =
                recipeCalcCompletedService.GetStringForClipboard(recipeCalcCompleted);

            // Only the string from the returned pair is written to the clipboard; the MemoryStream
            // is not used.
            colibriClipboardService.WriteToClipboard(tuple.Item1);
        }
        /// <summary>
        /// Offers page sizes 20 to 500; the constructor picks the third entry as the default.
        /// </summary>
        private void InitializeNumCalcCompletedEventsToBeShownSelection() {
            NumCalcCompletedEventsToBeShownSelection.AddRange(new[] { 20, 50, 100, 200, 500 });
        }
        #endregion Methods

        #region Fields
        private readonly IColibriLoggerSingleton log;
        private readonly IRecipeCalcCompletedRepository recipeCalcCompletedRepository;
        private readonly IRecipeCalcCompletedService recipeCalcCompletedService;
        private readonly ILocalRecipeCalculationTaskLoadSaveService localRecipeCalculationTaskLoadSaveService;
        private readonly IToNewProductTemplateController toNewProductTemplateController;
        private readonly IProductTemplateBizService productTemplateBizService;
        private readonly IColibriClipboardService colibriClipboardService;
        private readonly BatchCalculationMonitorBaseViewModel batchCalculationMonitorBaseViewModel;
        /// <summary>
        /// Shared with the grids: the failed grid shows taskEventsError and the no-recipe grid
        /// shows taskEventsNoRecipeFound. Selection handlers search these same collections.
        /// </summary>
        private readonly ImprovedObservableCollection<RecipeCalcCompleted> taskEventsError = new();
        private readonly ImprovedObservableCollection<RecipeCalcCompleted> taskEventsNoRecipeFound = new();

        /// <summary>
        /// Written by SetSelectedTaskAsync and read by every refresh and both list commands, so the
        /// commands always act on the last task selected.
        /// </summary>
        private Guid selectedTaskOid;
        /// <summary>
        /// Set by the grid selection handlers and read by ShowTaskDetails.
        /// </summary>
        private RecipeCalcCompleted selectedRecipeCalcCompleted;
        private GenericGridViewModel<RecipeCalcCompleted> failedTaskEventsGridViewModel;
        private GenericGridViewModel<RecipeCalcCompleted> noRecipeFoundTaskEventsGridViewModel;
        private RamphastosVoidCommand refreshSelectedCommand;
        private RamphastosVoidCommand useAsStandardListCommand;
        private RamphastosVoidCommand copyStandardListToClipboardCommand;
        private bool showError;
        private bool isLoading;
        private string panelHeader;
        private string errorMessage;
        private int numNoRecipeFound;
        private int numError;
        private int numOk;
        private int? numExpected;
        private string taskLog;
        private string destinationPath;
        private bool showErrorDetails;
        private bool showNoRecipeFoundDetails;
        private List<RecipeCalcDetailInfo> detailInfos;
        private string detailsFilterOutReason;
        private int detailsNumDeltaELimitExceeded;
        private int detailsNumContrastLimitExceeded;
        private int detailsNumMi1LimitExceeded;
        private int detailsNumMi2LimitExceeded;
        private int detailNumPigmentLoadLimitExceeded;
        private int detailsNumPigmentLoadFixExceeded;
        private string detailsErrorMessage;
        private string detailsScientificEngineError;
        private bool useAsStandardListEnabled;
        private int numCalcCompletedEventsToBeShown;
        /// <summary>
        /// Starts with a real source so the first cancel-and-dispose call has something to act on.
        /// </summary>
        private CancellationTokenSource lastRefreshTokenSource = new();
        private readonly List<int> numCalcCompletedEventsToBeShownSelection = new();
        #endregion Fields
    }
}
