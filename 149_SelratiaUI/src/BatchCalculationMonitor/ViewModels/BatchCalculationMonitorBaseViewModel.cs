/*
 * Root view model of the monitor. It builds the task detail, task list and queue status view
 * models and holds the shared state they read: the selected tab, the auto-update flag and the
 * selected task type, local or remote. It forwards initialization and disposal to these children.
 * Choosing a task type checks the remote calculation permission and then refreshes the task list
 * on a background task, and the queue status view model reads the same selection on each update to
 * pick local or remote services. Tab and auto-update toggles arrive as commands, whose errors are
 * logged and shown through ErrorMessage.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.TaskType;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Permissions;
using System;
using System.Threading.Tasks;
using ObriLin.Core;
using ObriLin.Core.Commands;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.BatchCalculationMonitor.ViewModels;

public class BatchCalculationMonitorBaseViewModel : RamphastosViewModel, IDisposable
{
    #region Fields
    
    private readonly IColibriLogger log;
    private readonly IObjectFactory objectFactory;
    
    private bool taskOverviewSelected;
    private bool queueStatusSelected;
    private bool autoUpdateEnabled;
    private bool isLoading;
    private string errorMessage;
    
    private TaskTypeEnum selectedTaskTypeEnum;
    private TaskListViewModel taskListViewModel;
    private TaskDetailViewModel taskDetailViewModel;
    private QueueStatusViewModel queueStatusViewModel;
    
    private RamphastosParameterCommand<string> toggleTabCommand;
    private RamphastosParameterCommand<string> toggleAutoUpdateCommand;

    #endregion

    public BatchCalculationMonitorBaseViewModel(
        IColibriLoggerSingleton log, 
        IToNewProductTemplateController toNewProductTemplateController,
        IRemoteRecipeCalculationTaskLoadSaveService remoteRecipeCalculationTaskLoadSaveService, 
        ILocalRecipeCalculationTaskLoadSaveService localRecipeCalculationTaskLoadSaveService, 
        IRecipeCalcCompletedService recipeCalcCompletedService,
        IRemoteQueueStatusService remoteQueueStatusService,
        ILocalQueueStatusService localQueueStatusService,
        IRemoteServerStatusService remoteServerStatusService,
        ILocalServerStatusService localServerStatusService, 
        IRecipeCalcCompletedRepository recipeCalcCompletedRepository,
        IProductTemplateBizService productTemplateBizService, 
        IColibriClipboardService selratiaClipboardService, 
        IObjectFactory objectFactory)
    {
        this.log = log;
        this.objectFactory = objectFactory;
        // The detail view model is created first because the task list view model takes it as an
        // argument; every child receives this instance as its parent.
        var taskDetailViewModel = new TaskDetailViewModel(this, recipeCalcCompletedRepository, localRecipeCalculationTaskLoadSaveService, log, toNewProductTemplateController, recipeCalcCompletedService, productTemplateBizService, selratiaClipboardService);
        TaskDetailViewModel = taskDetailViewModel;
        TaskListViewModel = new TaskListViewModel(this, taskDetailViewModel, log, remoteRecipeCalculationTaskLoadSaveService, localRecipeCalculationTaskLoadSaveService);
        QueueStatusViewModel = new QueueStatusViewModel(this, log, remoteQueueStatusService, localQueueStatusService, remoteServerStatusService, localServerStatusService);
        
        // These assignments must follow the creation of the children. Setting AutoUpdateEnabled
        // writes through to the task list view model, and setting SelectedTaskTypeEnum queues a
        // task list refresh, so both would hit a null child if moved above.
        TaskOverviewSelected = true;
        QueueStatusSelected = false;
        AutoUpdateEnabled = true;
        IsLoading = false;
        // Local needs no permission, so this first selection always passes the remote check in the
        // setter.
        SelectedTaskTypeEnum = TaskType.Local.Enum;
    }

    public string TaskOverviewTabName => "TaskOverview";
    public string QueueStatusTabName => "QueueStatus";
    
    #region Properties
    
    public bool TaskOverviewSelected
    {
        get => taskOverviewSelected;
        set => SetValue(ref taskOverviewSelected, value);
    }

    public bool QueueStatusSelected
    {
        get => queueStatusSelected;
        set => SetValue(ref queueStatusSelected, value);
    }
    
    public bool AutoUpdateEnabled
    {
        get => autoUpdateEnabled;
        set
        {
            SetValue(ref autoUpdateEnabled, value);
            // Mirrors the flag onto the task list view model, so every change made through this
            // property, including ToggleAutoUpdateCommand, reaches the task list.
            taskListViewModel.AutoUpdateEnabled = value;
        }
    }
    
    public bool IsLoading
    {
        get => isLoading;
        set => SetValue(ref isLoading, value);
    }

    public string ErrorMessage
    {
        get => errorMessage;
        set => SetValue(ref errorMessage, value);
    }

    public bool IsRemoteCalculationAllowed
    {
        // Evaluated on every read: a fresh IUserState is created, and its principal is checked for
        // the remote calculation permission.
        get => objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ProductTemplateRemoteCalculationAllowed);
    }
    
    public TaskTypeEnum SelectedTaskTypeEnum
    {
        get => selectedTaskTypeEnum;
        set
        {
            // A remote selection without the permission is logged and dropped: the stored value
            // stays as it was, no change notification is raised and no refresh starts.
            if (value == TaskTypeEnum.Remote && !IsRemoteCalculationAllowed)
            {
                log.Error("RemoteCalculation not allowed!");
                return;
            }

            SetValue(ref selectedTaskTypeEnum, value);
            // The refresh runs on the thread pool and is not awaited, so the setter returns at
            // once.
            _ = Task.Run(() => TaskListViewModel.RefreshCommand.Execute());
        }
    }

    public TaskType[] AllTaskTypes => new[] { TaskType.Local, TaskType.Remote };
    
    public TaskListViewModel TaskListViewModel
    {
        get => taskListViewModel;
        set => SetValue(ref taskListViewModel, value);
    }

    public TaskDetailViewModel TaskDetailViewModel
    {
        get => taskDetailViewModel;
        set => SetValue(ref taskDetailViewModel, value);
    }

    public QueueStatusViewModel QueueStatusViewModel
    {
        get => queueStatusViewModel;
        set => SetValue(ref queueStatusViewModel, value);
    }
    
    #endregion

    #region Commands
    
    /// <summary>
    /// Built through CreateCommand on first access while the field is null; the argument is the tab
    /// name sent by the view.
    /// </summary>
    public RamphastosParameterCommand<string> ToggleTabCommand =>
        toggleTabCommand ?? CreateCommand(ref toggleTabCommand, x =>
        {
            try
            {
                ToggleTab(x);
            }
            catch (Exception e)
            {
                log.Error(e.Message, e);
                ErrorMessage = LiteralsResx.ERROR;
            }
        });
    
    public RamphastosParameterCommand<string> ToggleAutoUpdateCommand =>
        toggleAutoUpdateCommand ?? CreateCommand(ref toggleAutoUpdateCommand, _ =>
        {
            try
            {
                ToggleAutoUpdate();
            }
            catch (Exception e)
            {
                log.Error(e.Message, e);
                ErrorMessage = LiteralsResx.ERROR;
            }
        });
    
    #endregion

    /// <summary>
    /// Must be called after construction, which the window model's Init does. It initializes the
    /// task list and starts the queue status timers.
    /// </summary>
    public void Initialize()
    {
        TaskListViewModel.Initialize();
        QueueStatusViewModel.Initialize();
    }
    
    /// <summary>
    /// Keeps the two tab flags mutually exclusive; a name that matches neither tab leaves both
    /// unchanged.
    /// </summary>
    private void ToggleTab(string tabName)
    {
        if (tabName == TaskOverviewTabName)
        {
            TaskOverviewSelected = true;
            QueueStatusSelected = false;
            return;
        }

        if (tabName == QueueStatusTabName)
        {
            TaskOverviewSelected = false;
            QueueStatusSelected = true;
        }
    }

    private void ToggleAutoUpdate()
    {
        AutoUpdateEnabled = !AutoUpdateEnabled;
    }

    /// <summary>
    /// The null-conditional calls keep disposal from failing if a child was never assigned.
    /// </summary>
    public void Dispose()
    {
        taskListViewModel?.Dispose();
        taskDetailViewModel?.Dispose();
        queueStatusViewModel?.Dispose();
    }
}
