/*
 * Drives the batch calculation monitor's task list by loading recipe calculation tasks from the
 * local or remote load/save service, chosen by the selected task type. Deleted tasks are dropped,
 * the rest sorted newest first and refilled into colibriTasks, and the grid is told its options
 * changed. Grid selection changes go off the UI thread to TaskDetailViewModel. Refreshes come from
 * RefreshCommand, from the cancel and delete commands after a status change, and from a timer.
 * Initialize starts the 30-second timer and a first refresh one second later; Dispose stops the
 * timer and cancels pending work.
 */
using System.Collections.ObjectModel;
using System.Timers;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColibriTasks;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Synchronization;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using Selratia.Ui.BatchCalculationMonitor.Grid;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.Grid.ViewModels;
using ObriLin.Core;
using ObriLin.Core.Commands;
using Timer = System.Timers.Timer;
namespace Selratia.Ui.BatchCalculationMonitor.ViewModels;

public class TaskListViewModel : RamphastosViewModel, IDisposable
{
    private readonly IColibriLogger log;

    private readonly IRemoteRecipeCalculationTaskLoadSaveService remoteRecipeCalculationTaskLoadSaveService;
    private readonly ILocalRecipeCalculationTaskLoadSaveService localRecipeCalculationTaskLoadSaveService;
    private readonly BatchCalculationMonitorBaseViewModel batchCalculationMonitorBaseViewModel;

    /// <summary>
    /// Task list behind the grid. In the refresh and selection paths it is read and rewritten under
    /// colibriTasksListLockObject, because those paths run on timer, thread-pool and command
    /// threads.
    /// </summary>
    private readonly ImprovedObservableCollection<RecipeCalculationTask> colibriTasks = new ImprovedObservableCollection<RecipeCalculationTask>();

    /// <summary>
    /// Serves both as the timer period and as the minimum age the last refresh must reach before an
    /// automatic refresh runs.
    /// </summary>
    private readonly TimeSpan updateInterval = TimeSpan.FromSeconds(30);

    private Timer? updateTimer;
    /// <summary>
    /// UTC time of the last completed refresh. It starts at DateTime.MinValue, so the first timer
    /// tick passes the age check in AutoUpdateTaskInformationAsync.
    /// </summary>
    private DateTime lastRefresh;

    /// <summary>
    /// Each new refresh or selection update cancels and disposes the previous source, so an older
    /// load still in flight sees a cancelled token.
    /// </summary>
    private CancellationTokenSource lastRefreshTokenSource = new CancellationTokenSource();
    private CancellationTokenSource lastUpdateSelectedTaskTokenSource = new CancellationTokenSource();

    private GenericGridViewModel<BatchCalculationMonitorData> taskListGridViewModel;
    private readonly TaskDetailViewModel detailsViewModel;

    private readonly LockObject taskGridLockObject = new LockObject();
    private readonly LockObject colibriTasksListLockObject = new LockObject();
    private RamphastosVoidCommand? refreshCommand;
    private RamphastosParameterCommand<string>? taskCancelRequestCommand;
    private RamphastosParameterCommand<string>? taskDeleteCommand;
    private int numColibriTasks;
    private bool autoUpdateEnabled;

    public TaskListViewModel(
        BatchCalculationMonitorBaseViewModel batchCalculationMonitorBaseViewModel,
        TaskDetailViewModel detailsViewModel,
        IColibriLogger log,
        IRemoteRecipeCalculationTaskLoadSaveService remoteRecipeCalculationTaskLoadSaveService,
        ILocalRecipeCalculationTaskLoadSaveService localRecipeCalculationTaskLoadSaveService)
    {
        this.log = log;
        this.localRecipeCalculationTaskLoadSaveService = localRecipeCalculationTaskLoadSaveService;
        this.detailsViewModel = detailsViewModel;
        this.remoteRecipeCalculationTaskLoadSaveService = remoteRecipeCalculationTaskLoadSaveService;
        this.batchCalculationMonitorBaseViewModel = batchCalculationMonitorBaseViewModel;
        // Auto update is on from the start, but the timer itself only starts in Initialize.
        this.AutoUpdateEnabled = true;

        lock (taskGridLockObject)
        {
            this.TaskListGridViewModel = new GenericGridViewModel<BatchCalculationMonitorData>(GetGridOptions());
        }

        // Subscribed here and removed again in Dispose.
        this.TaskListGridViewModel.SelectionChanged += UpdateSelectedTask;

        // preselect the first task, if there is one
        if (this.colibriTasks.Count > 0)
        {
            this.TaskListGridViewModel.AllSelectedElementOids = new ImprovedObservableCollection<Guid>();
            this.TaskListGridViewModel.AllSelectedElementOids.Add(this.colibriTasks.First().Oid);
        }
    }

    public GenericGridViewModel<BatchCalculationMonitorData> TaskListGridViewModel
    {
        get => taskListGridViewModel;
        set => this.SetValue(ref taskListGridViewModel, value);
    }

    /// <summary>
    /// Created on first access and cached in refreshCommand. A cancelled refresh is only logged at
    /// debug level; any other failure is logged and appends the localized error text to the base
    /// view model's ErrorMessage.
    /// </summary>
    public RamphastosVoidCommand RefreshCommand =>
        refreshCommand ?? CreateCommand(ref refreshCommand, async () =>
        {
            try
            {
                await this.UpdateTaskInformationAsync().ConfigureAwait(true);
            }
            catch(OperationCanceledException exception)
            {
                log.Debug(exception);
            }
            catch(Exception exception)
            {
                this.log.Error($"Error in {nameof(RefreshCommand)}: " + exception);
                this.batchCalculationMonitorBaseViewModel.ErrorMessage += LiteralsResx.ERROR;
            }
        });

    /// <summary>
    /// Same error handling as RefreshCommand. The parameter is the task's Oid as a string, and a
    /// string that Guid.Parse rejects ends up in the general catch.
    /// </summary>
    public RamphastosParameterCommand<string> TaskCancelRequestCommand =>
        taskCancelRequestCommand ?? CreateCommand<string>(ref taskCancelRequestCommand, async taskOidAsString =>
        {
            try
            {
                await this.RequestTaskCancellationAsync(taskOidAsString).ConfigureAwait(true);
            }
            catch(OperationCanceledException exception)
            {
                log.Debug(exception);
            }
            catch(Exception exception)
            {
                this.log.Error($"Error in {nameof(TaskCancelRequestCommand)}: " + exception);
                this.batchCalculationMonitorBaseViewModel.ErrorMessage += LiteralsResx.ERROR;
            }
        });

    /// <summary>
    /// Marks the task deleted rather than removing it; the following refresh hides it because
    /// LoadTasksForNavigationAsync skips Deleted tasks.
    /// </summary>
    public RamphastosParameterCommand<string> TaskDeleteCommand =>
        taskDeleteCommand ?? CreateCommand<string>(ref taskDeleteCommand, async taskOidAsString =>
        {
            try
            {
                await this.DeleteTaskAsync(taskOidAsString).ConfigureAwait(true);
            }
            catch(OperationCanceledException exception)
            {
                log.Debug(exception);
            }
            catch(Exception exception)
            {
                this.log.Error($"Error in {nameof(TaskDeleteCommand)}: " + exception);
                this.batchCalculationMonitorBaseViewModel.ErrorMessage += LiteralsResx.ERROR;
            }
        });

    public int NumColibriTasks
    {
        get => numColibriTasks;
        set => this.SetValue(ref numColibriTasks, value);
    }


    public bool AutoUpdateEnabled
    {
        get => autoUpdateEnabled;
        set => this.SetValue(ref autoUpdateEnabled, value);
    }

    

    /// <summary>
    /// Calling again replaces the timer instead of adding a second one, but it also schedules
    /// another initial refresh.
    /// </summary>
    public void Initialize()
    {
        this.InitializeUpdateTimer();
        this.TriggerInitialUpdate();
    }

    private BatchCalculationMonitorGridOptions GetGridOptions()
    {
        // Single-row selection only, with row header selection turned off.
        return new BatchCalculationMonitorGridOptions(
            this.GetColumnDefinitions(),
            this.colibriTasks)
        {
            enableRowSelection = true,
            noUnselect = true,
            multiSelect = false,
            enableRowHeaderSelection = false,
            flatEntityAccess = false
        };
    }
    private void CancelAndDisposeLastRefreshTokenSource()
    {
        try
        {
            // Cancels only when cancellation is not already requested, then disposes. Any
            // exception is logged rather than rethrown, so callers such as Dispose keep going.
            if(lastRefreshTokenSource?.IsCancellationRequested == false)
            {
                this.lastRefreshTokenSource?.Cancel();
            }
            this.lastRefreshTokenSource?.Dispose();
        }
        catch(Exception exception)
        {
            this.log.Error(exception);
        }
    }

    private void CancelAndDisposeLastUpdateSelectedTaskTokenSource()
    {
        try
        {
            if(lastUpdateSelectedTaskTokenSource?.IsCancellationRequested == false)
            {
                this.lastUpdateSelectedTaskTokenSource?.Cancel();
            }
            this.lastUpdateSelectedTaskTokenSource?.Dispose();
        }
        catch(Exception exception)
        {
            this.log.Error(exception);
        }
    }

    private async Task UpdateTaskInformationAsync()
    {
        // Cancels the previous manual or initial refresh before starting this one. For example,
        // pressing Refresh twice quickly passes a cancelled token to the first load.
        this.CancelAndDisposeLastRefreshTokenSource();
        lastRefreshTokenSource = new CancellationTokenSource();
        await this.UpdateTaskInformationAsync(this.lastRefreshTokenSource.Token).ConfigureAwait(false);
    }

    private async Task UpdateTaskInformationAsync(CancellationToken cancellationToken)
    {
        this.log.Debug("Update recipe calculation task information.");

        // The load runs outside the lock; only the clear and refill hold it, so readers taking the
        // same lock never see a half-filled list.
        var tasksShown = await this.LoadTasksForNavigationAsync(cancellationToken).ConfigureAwait(false);

        lock(colibriTasksListLockObject)
        {
            this.colibriTasks.Clear();
            this.colibriTasks.AddRange(tasksShown);

            // Raised while still holding the lock, after the list is complete.
            this.TaskListGridViewModel.TriggerOptionsChanged();
        }

        if (this.TaskListGridViewModel != null)
        {
            // With no selection yet, the newest task gets selected: the first selected Oid is
            // overwritten if the selection collection has entries, otherwise a new collection is
            // created with it. With an empty task list nothing is selected.
            if (this.TaskListGridViewModel.FirstSelectedElementOid == Guid.Empty)
            {
                lock(colibriTasksListLockObject)
                {
                    var firstElement = this.colibriTasks.FirstOrDefault();
                    if (firstElement != null && this.TaskListGridViewModel.AllSelectedElementOids != null && this.TaskListGridViewModel.AllSelectedElementOids.Count > 0)
                    {
                        this.TaskListGridViewModel.AllSelectedElementOids[0] = firstElement.Oid;
                    } else 
                    if (firstElement != null)
                    {
                        this.TaskListGridViewModel.AllSelectedElementOids = new ImprovedObservableCollection<Guid>() {firstElement.Oid};
                    }
                }
            }
            else
            {
                lock(colibriTasksListLockObject)
                {
                    // The task count and the details refresh happen only on this branch, that is,
                    // when a selection already exists.
                    this.NumColibriTasks = this.colibriTasks.Count;
                }
                await this.detailsViewModel.RefreshSelectedAsync().ConfigureAwait(false);
            }
        }

        // Stamped after both branches. A refresh that throws never reaches this line and leaves
        // the previous time in place.
        this.lastRefresh = DateTime.UtcNow;
    }

    /// <summary>
    /// Stops the timer first so no new tick starts a refresh, detaches from grid selection, then
    /// cancels any pending refresh and selection update.
    /// </summary>
    public void Dispose()
    {
        this.DisposeTimer();
        this.TaskListGridViewModel.SelectionChanged -= UpdateSelectedTask;
        this.CancelAndDisposeLastRefreshTokenSource();
        this.CancelAndDisposeLastUpdateSelectedTaskTokenSource();
    }

    private void UpdateSelectedTask(object sender, SelectionChangedEventArgs args)
    {
        // Runs on the thread pool so the selection event returns at once. Unlike the commands, a
        // failure here replaces ErrorMessage instead of appending to it.
        var task = Task.Run(async () =>
        {
            try
            {
                await this.UpdateSelectedTaskAsync().ConfigureAwait(false);
            }
            catch(OperationCanceledException exception)
            {
                log.Debug(exception);
            }
            catch(Exception exception)
            {
                this.log.Error("Error during update: " + exception);
                this.batchCalculationMonitorBaseViewModel.ErrorMessage = LiteralsResx.ERROR;
            }
        });
    }

    private async Task UpdateSelectedTaskAsync()
    {
        // Because the previous source is cancelled, quick successive selections leave only the
        // last one's details load uncancelled.
        this.CancelAndDisposeLastUpdateSelectedTaskTokenSource();
        lastUpdateSelectedTaskTokenSource = new CancellationTokenSource();
        await this.UpdateSelectedTaskAsync(this.lastUpdateSelectedTaskTokenSource.Token).ConfigureAwait(false);
    }

    private async Task UpdateSelectedTaskAsync(CancellationToken cancellationToken)
    {
        await this.detailsViewModel.SetSelectedTaskAsync(this.GetSelectedTaskOid(), cancellationToken).ConfigureAwait(false);
    }

    private Guid GetSelectedTaskOid()
    {
        RecipeCalculationTask? detailedTask;
        lock(colibriTasksListLockObject)
        {
            // Looks up the grid's selected Oid in the current list. An Oid no longer loaded, or no
            // selection at all, yields Guid.Empty, which is then what SetSelectedTaskAsync
            // receives.
            detailedTask = this.colibriTasks.FirstOrDefault(t => t.Oid == this.TaskListGridViewModel.FirstSelectedElementOid);
        }
        return detailedTask?.Oid ?? Guid.Empty;
    }
    private void InitializeUpdateTimer()
    {
        if (updateTimer != null)
        {
            DisposeTimer();
        }
        // System.Timers.Timer raises Elapsed on a thread-pool thread and, with AutoReset left at
        // its default of true, repeats every 30 000 ms.
        this.updateTimer = new Timer();
        this.updateTimer.Interval = this.updateInterval.TotalMilliseconds;
        this.updateTimer.Elapsed += this.AutoUpdateEvent;
        this.updateTimer.Start();
    }

    private void AutoUpdateEvent(object sender, ElapsedEventArgs args)
    {
        // Fire and forget: the callback does not wait for the refresh, so a slow load can still be
        // running when the next tick arrives.
        lastRefreshTokenSource = new CancellationTokenSource();
        var task = Task.Run(() => AutoUpdateTaskInformationAsync(this.lastRefreshTokenSource.Token));
    }

    private void TriggerInitialUpdate()
    {
        var task = Task.Run(async () =>
        {
            // Waits one second before the first load; the wait is tied to the view model's
            // RamphastosCancellationToken.
            await SleepService.WaitAsync(TimeSpan.FromSeconds(1), this.RamphastosCancellationToken).ConfigureAwait(false);
            await this.UpdateTaskInformationAsync().ConfigureAwait(false);
        });
    }
    private async Task AutoUpdateTaskInformationAsync(CancellationToken ct)
    {
        try
        {
            // Skips the tick when auto update is off or the last refresh is younger than the
            // interval. For example, a manual refresh 10 s before a tick gives 10 s < 30 s, so the
            // tick does nothing.
            if (!this.AutoUpdateEnabled)
            {
                return;
            }

            if (DateTime.UtcNow - this.lastRefresh < this.updateInterval)
            {
                return;
            }
            await this.UpdateTaskInformationAsync(ct).ConfigureAwait(false);
            // Overwrites the time just stamped inside the refresh with DateTime.MinValue, so the
            // age check passes on the next tick unless a manual refresh has run since.
            this.lastRefresh = DateTime.MinValue;
        }
        catch (Exception exception)
        {
            this.log.Error(exception);
        }
    }

    private async Task<List<RecipeCalculationTask>> LoadTasksForNavigationAsync(CancellationToken cancellationToken)
    {
        List<RecipeCalculationTask> tasksShown = new List<RecipeCalculationTask>();
        // Chooses the service by task type; for any value other than Local or Remote the returned
        // list is empty. Both branches put the latest start time first and leave out tasks with
        // status Deleted.
        if (this.batchCalculationMonitorBaseViewModel.SelectedTaskTypeEnum == TaskType.TaskTypeEnum.Local)
        {
            var tasks = await this.localRecipeCalculationTaskLoadSaveService.LoadAllTasksForNavigationAsync(cancellationToken).ConfigureAwait(false);
            foreach (var colibriTask in tasks.OrderByDescending(t => t.TimeStarted))
            {
                if (colibriTask.Status != ColibriTaskStatusEnum.Deleted)
                {
                    tasksShown.Add(colibriTask);
                }
            }
        }
        else if (this.batchCalculationMonitorBaseViewModel.SelectedTaskTypeEnum == TaskType.TaskTypeEnum.Remote)
        {
            var tasks = await this.remoteRecipeCalculationTaskLoadSaveService.LoadAllTasksForNavigationAsync(cancellationToken).ConfigureAwait(false);
            foreach (var colibriTask in tasks.OrderByDescending(t => t.TimeStarted))
            {
                if (colibriTask.Status != ColibriTaskStatusEnum.Deleted)
                {
                    tasksShown.Add(colibriTask);
                }
            }
        }
        return tasksShown;
    }

    private async Task RequestTaskCancellationAsync(string taskOidAsString)
    {
        // Guid.Parse throws FormatException on a malformed string, which the command's general
        // catch turns into the error message.
        var taskOid = Guid.Parse(taskOidAsString);
        this.log.DebugFormat("Request cancellation for task ({0}).", taskOid);
        // Only the stored status changes here; the list shows it after the refresh that follows.
        await this.localRecipeCalculationTaskLoadSaveService.SetTaskStatusCancellationRequestedAsync(taskOid, this.RamphastosCancellationToken).ConfigureAwait(false);
        await UpdateTaskInformationAsync().ConfigureAwait(false);
    }

    private async Task DeleteTaskAsync(string taskOidAsString)
    {
        var taskOid = Guid.Parse(taskOidAsString);
        this.log.DebugFormat("Deleting task ({0}).", taskOid);
        await this.localRecipeCalculationTaskLoadSaveService.SetTaskStatusDeletedAsync(taskOid, this.RamphastosCancellationToken).ConfigureAwait(false);
        await UpdateTaskInformationAsync().ConfigureAwait(false);
    }
    private void DisposeTimer()
    {
        if(this.updateTimer == null)
        {
            return;
        }

        // Unsubscribes before stopping, so ticks from this point on no longer call
        // AutoUpdateEvent.
        this.updateTimer.Elapsed -= this.AutoUpdateEvent;
        this.updateTimer.Stop();
        this.updateTimer.Dispose();
    }

    private ObservableCollection<ColumnDefiniton> GetColumnDefinitions()
    {
        // Each column name comes from nameof on BatchCalculationMonitorData, so renaming a
        // property there keeps the column bound. The last column has no matching property and
        // renders through the cancelDeleteTask HTML cell template in a narrow column with sorting
        // and the column menu turned off.
        return new ObservableCollection<ColumnDefiniton>{
            new() {
                name = nameof(BatchCalculationMonitorData.StatusName),
                displayName = LiteralsResx.Status,
            },
            new() {
                name = nameof(BatchCalculationMonitorData.TaskName),
                displayName = LiteralsResx.NAME,
            },
            new() {
                name = nameof(BatchCalculationMonitorData.ColibriUser),
                displayName = LiteralsResx.USER,
            },
            new() {
                name = nameof(BatchCalculationMonitorData.LocalTimeStarted),
                displayName = LiteralsResx.Started,
                DataType = UiGridDataType.Date,
            },
            new() {
                name = nameof(BatchCalculationMonitorData.LocalTimeFinished),
                displayName = LiteralsResx.Finished,
                DataType = UiGridDataType.Date,
            },
            new() {
                name = nameof(BatchCalculationMonitorData.CalculationTimeEstimate),
                displayName = LiteralsResx.TimeEstimate,
            },
            new() {
                name = "CancelDeleteTask",
                displayName = "",
                enableSorting = false,
                enableColumnMenu = false,
                cellTemplate = $"ramphastos/File/Colibri.Ui/Colibri.Ui/BatchCalculationMonitor/templates/cancelDeleteTask.html",
                maxWidth = 50,
            },
        };
    }
}
