/*
 * Runs the calculation server's startup in order. It makes sure the request and answer queues
 * exist, obtains a queue client for each, and starts node task surveillance. It then gives the
 * server user a folder access group if it has none and returns the long-running tasks that do the
 * work. Each step blocks with Task.WaitAll before the next one begins. Both queue clients are kept
 * in fields and shared by the executor, the dead letter cleaners, the queue watchers, the savers
 * and the per-task deletion callback, so they must be set before StartServerTasks or
 * DeleteBrokeredMessagesOfTask runs.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.RepositoryExtensions.Settings;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.SequentialGuids;
using Selratia.Framework.Time;

namespace Selratia.Services.Legacy.CalcServer;

public class CalculationServer : ICalculationServer
{
    private readonly IColibriLoggerSingleton log;
    private readonly IMessageSaver messageSaver;
    private readonly IQueueHelper queueHelper;
    private readonly IDeadLetterCleaner deadLetterCleaner;
    private readonly IQueueOfficer queueOfficer;
    private readonly IQueueStatusService queueStatusService;
    private readonly IServerStatusService serverStatusService;
    private readonly INodeTaskSurveillance nodeTaskSurveillance;
    private readonly IConfigurationManager configurationManager;
    private readonly ISettingsRepository settingsRepository;
    private readonly IRecipeCalculationTaskDeleter recipeCalculationTaskDeleter;
    private readonly IRecipeCalculationTaskExecutor recipeCalculationTaskExecutor;
    private readonly IRecipeCalculationTaskFinisher recipeCalculationTaskFinisher;
    private readonly IRecipeCalculationTaskCanceller recipeCalculationTaskCanceller;
    private readonly ICalcServerSettingsProvider calcServerSettingsProvider;
    private readonly IObjectFactory objectFactory;
    private IQueueClient requestClient;
    private IQueueClient answerClient;
    /// <summary>
    /// Each queue creation or client lookup is tried at most twice. With the retry intervals below,
    /// that means two 15 second waits (about 30 seconds) for a queue and two 10 second waits (about
    /// 20 seconds) for a client before giving up.
    /// </summary>
    private const int MaxNumQueueRetrievalAttempts = 2;
    private const int MaxNumQueueCreationAttempts = 2;
    protected readonly Guid ServerId = SequentialGuidCreator.NewGuid();
    protected readonly DateTime ServerCreationDate = DateTime.UtcNow;
    private readonly TimeSpan queueCreationRetryInterval = TimeSpan.FromSeconds(15);
    private readonly TimeSpan queueClientCreationRetryInterval = TimeSpan.FromSeconds(10);

    public CalculationServer(IColibriLoggerSingleton log, IMessageSaver messageSaver, IQueueHelper queueHelper,
                             IRecipeCalculationTaskExecutor recipeCalculationTaskExecutor, IRecipeCalculationTaskFinisher recipeCalculationTaskFinisher,
                             IDeadLetterCleaner deadLetterCleaner, IRecipeCalculationTaskCanceller recipeCalculationTaskCanceller,
                             IRecipeCalculationTaskDeleter recipeCalculationTaskDeleter, IQueueOfficer queueOfficer, IQueueStatusService queueStatusService,
                             INodeTaskSurveillance nodeTaskSurveillance, IServerStatusService serverStatusService, IVersionHelper versionHelper,
                             ISettingsRepository settingsRepository, IConfigurationManager configurationManager,
                             ICalcServerSettingsProvider calcServerSettingsProvider, IObjectFactory objectFactory)
    {
        this.log = log;
        this.queueHelper = queueHelper;
        this.messageSaver = messageSaver;
        this.recipeCalculationTaskExecutor = recipeCalculationTaskExecutor;
        this.recipeCalculationTaskFinisher = recipeCalculationTaskFinisher;
        this.deadLetterCleaner = deadLetterCleaner;
        this.recipeCalculationTaskCanceller = recipeCalculationTaskCanceller;
        this.recipeCalculationTaskDeleter = recipeCalculationTaskDeleter;
        this.queueOfficer = queueOfficer;
        this.queueStatusService = queueStatusService;
        this.nodeTaskSurveillance = nodeTaskSurveillance;
        this.serverStatusService = serverStatusService;
        this.settingsRepository = settingsRepository;
        this.configurationManager = configurationManager;
        this.calcServerSettingsProvider = calcServerSettingsProvider;
        this.objectFactory = objectFactory;
        IsRunning = false;
        log.InfoFormat("Creating CalculationServer with version '{0}'. ", versionHelper.SemVer);
    }

    public bool IsRunning { get; }

    public Task[] StartUp(CancellationToken cancellationToken)
    {
        log.Info("Starting up Calculation Server...");

        log.Debug("Possible locations of .config files: ");
        // These lines only log the executable's config file paths at three user levels, through
        // the static System.Configuration class. Queue names and test mode are read through the
        // injected configurationManager instead.
        log.Debug(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath);
        log.Debug(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoaming).FilePath);
        log.Debug(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath);

        // Queue creation has to come before fetching the clients. Both queues are handled in
        // parallel, and this call blocks until both attempts end.
        TryCreateQueues(cancellationToken);

        // If either client is missing, no server task is started and the caller receives only the
        // single delay task from ForceRestart.
        if(!TryGetQueues(cancellationToken))
        {
            log.Error("sendClient or receiveClient are null. Stop.");
            return ForceRestart(cancellationToken);
        }

        log.Info("All queues and queue clients are available and ready.");

        // Surveillance is started with int.MaxValue as its first argument before any server task
        // is created.
        nodeTaskSurveillance.StartUp(int.MaxValue, cancellationToken);

        // Blocks until the folder access group check finishes. Its boolean result is discarded, so
        // a failed save does not stop startup.
        Task.WaitAll(Task.Run(async () =>
        {
            return await SetDefaultGroupForCalcServerIfNotSetYetAsync(cancellationToken).ConfigureAwait(false);
        }, cancellationToken));

        return StartServerTasks(cancellationToken);
    }

    /// <summary>
    /// Returns one task that waits five seconds through SleepService, in place of the server tasks.
    /// </summary>
    private static Task[] ForceRestart(CancellationToken cancellationToken)
    {
        return new Task[] {Task.Run(async () =>
                                    {
                                        await SleepService.WaitAsync(TimeSpan.FromSeconds(5), cancellationToken).ConfigureAwait(false);
                                    }, cancellationToken)};
    }

    private void TryCreateQueues(CancellationToken cancellationToken)
    {
        var requestQueueName = GetRequestQueueName();
        var answerQueueName = GetAnswerQueueName();

        var ret = false;

        Task.WaitAll(Task.Run(async () =>
                              {
                                  return ret = await TryCreateQueueAsync(requestQueueName, cancellationToken).ConfigureAwait(false);
                              }, cancellationToken), Task.Run(async () =>
                                                              {
                                                                  return ret &= await TryCreateQueueAsync(answerQueueName, cancellationToken).ConfigureAwait(false);
                                                              }, cancellationToken));
    }

    /// <summary>
    /// Fetches both clients in parallel and stores them in requestClient and answerClient. Returns
    /// true only when both lookups produced a client.
    /// </summary>
    private bool TryGetQueues(CancellationToken cancellationToken)
    {
        Task.WaitAll(Task.Run(async () =>
                              {
                                  var client = await GetQueueClientAsync(GetRequestQueueName(), cancellationToken).ConfigureAwait(false);
                                  return requestClient = client;
                              }, cancellationToken), Task.Run(async () =>
                                                              {
                                                                  var client = await GetQueueClientAsync(GetAnswerQueueName(), cancellationToken).ConfigureAwait(false);
                                                                  return answerClient = client;
                                                              }, cancellationToken));

        return requestClient != null && answerClient != null;
    }

    private async Task<bool> TryCreateQueueAsync(string queueName, CancellationToken cancellationToken)
    {
        for(var i = 0; i < MaxNumQueueCreationAttempts; i++)
        {
            // Cancellation counts as success so the loop ends at once without another wait.
            // Because || short-circuits, the queue helper is not called in that case.
            if(cancellationToken.IsCancellationRequested || queueHelper.TryCreateQueueFromNameIfNotExist(queueName))
            {
                return true;
            }

            await SleepService.WaitAsync(queueCreationRetryInterval, cancellationToken).ConfigureAwait(false);
        }

        log.ErrorFormat("We could not create a QueueClient named '{0}'.", queueName);
        return false;
    }

    private async Task<IQueueClient> GetQueueClientAsync(string queueName, CancellationToken cancellationToken)
    {
        IQueueClient client = null;

        for(var i = 0; i < MaxNumQueueRetrievalAttempts; i++)
        {
            // When cancellation is requested, || short-circuits, so TryGetQueueClientFromName is
            // skipped and client stays null. A cancelled startup therefore makes TryGetQueues
            // return false.
            if(cancellationToken.IsCancellationRequested || queueHelper.TryGetQueueClientFromName(out client, queueName))
            {
                return client;
            }

            await SleepService.WaitAsync(queueClientCreationRetryInterval, cancellationToken).ConfigureAwait(false);
        }

        log.ErrorFormat("We could not get a QueueClient named '{0}'.", queueName);
        return null;
    }

    private Task[] StartServerTasks(CancellationToken cancellationToken)
    {
        // Nine long-running loops start here. The request client feeds the executor, one dead
        // letter cleaner and the request queue watcher. The answer client feeds the other cleaner
        // and the answer watcher. The canceller gets DeleteBrokeredMessagesOfTask as its callback.
        IList<Task> tasks = new List<Task>
            {
                recipeCalculationTaskExecutor.ReadTasksFromDbAsync(requestClient, cancellationToken), recipeCalculationTaskFinisher.LookForFinishedTasksAsync(cancellationToken),
                recipeCalculationTaskCanceller.LookForCancelledTasksAsync(cancellationToken, DeleteBrokeredMessagesOfTask), recipeCalculationTaskDeleter.LookForDeletedTasksAsync(cancellationToken),
                deadLetterCleaner.CleanUpAsync(requestClient, cancellationToken), deadLetterCleaner.CleanUpAsync(answerClient, cancellationToken),
                queueStatusService.WatchRequestQueueStatusAsync(requestClient, cancellationToken), queueStatusService.WatchAnswerQueueStatusAsync(answerClient, cancellationToken),
                serverStatusService.WatchServerStatusAsync(cancellationToken),
            };
        // One saver task is added per NumSavingTasks, each reading from the answer client. With
        // NumSavingTasks = 1 the array holds ten tasks, or eleven in auto start test mode.
        for(var c = 0; c<calcServerSettingsProvider.NumSavingTasks; c++)
        {
            tasks.Add(Task.Run(() =>
            {
                return messageSaver.SaveMessagesToDbAsync(answerClient, cancellationToken);
            }));
        }

        if(!IsInAutoStartTestMode)
        {
            return tasks.ToArray();
        }

        log.Warn("We are in AutoStartTestMode, restart should take place in about 60 seconds. This is only for testing!!!");
        // The extra task sleeps 60 seconds and then completes, giving the caller a task that ends
        // after about a minute.
        tasks.Add(Task.Factory.StartNew(() => Thread.Sleep(60000), cancellationToken));

        return tasks.ToArray();
    }

    /// <summary>
    /// Callback given to the cancelled task watcher. It starts two tasks, one per queue, that
    /// delete the given task's messages using a 30 minute lifetime argument. It returns without
    /// waiting for either task.
    /// </summary>
    private void DeleteBrokeredMessagesOfTask(Guid taskOid, CancellationToken cancellationToken)
    {
        log.DebugFormat("Starting two new Tasks to delete BrokeredMessages of task '{0}'.", taskOid);

        var lifeTime = TimeSpan.FromMinutes(30);
        Task.Run(async () =>
        {
            await queueOfficer.DeleteMessagesOfTaskAsync(requestClient, taskOid, lifeTime, cancellationToken).ConfigureAwait(false);
        }, cancellationToken);

        Task.Run(async () =>
        {
            await queueOfficer.DeleteMessagesOfTaskAsync(answerClient, taskOid, lifeTime, cancellationToken).ConfigureAwait(false);
        }, cancellationToken);
    }

    private string GetRequestQueueName()
    {
        var requestQueueName = GetRequestQueueNameFromConfigFile();

        // A null, empty or whitespace setting falls back to a fixed default name, so the request
        // queue always gets a non-blank name; GetAnswerQueueName does the same.
        return !string.IsNullOrWhiteSpace(requestQueueName) ? requestQueueName : "default_request_queue_name";
    }

    private string GetAnswerQueueName()
    {
        var answerQueueName = GetAnswerQueueNameFromConfigFile();

        return !string.IsNullOrWhiteSpace(answerQueueName) ? answerQueueName : "default_answer_queue_name";
    }

    private string GetRequestQueueNameFromConfigFile()
    {
        return configurationManager.GetSetting("RecipeRequestQueueName");
    }

    private string GetAnswerQueueNameFromConfigFile()
    {
        return configurationManager.GetSetting("RecipeAnswerQueueName");
    }

    private bool IsInAutoStartTestMode
    {
        get
        {
            // Only a value equal to "true" ignoring case turns test mode on: "TRUE" works, while
            // null, "false" or " true" with spaces leave it off.
            var inTestMode = configurationManager.GetSetting("AutoStartTestMode");

            return inTestMode != null && inTestMode.ToLower().Equals("true");
        }
    }

    private async Task<bool> SetDefaultGroupForCalcServerIfNotSetYetAsync(CancellationToken cancellationToken = default)
    {
        // Loads the group settings of the user this process runs as; userId below is used only in
        // log messages.
        var settings = await settingsRepository.LoadGroupSettingsForCurrentUserAsync(cancellationToken).ConfigureAwait(false);
        var userId = objectFactory.Create<IUserState>().GetUserId();

        // A non-empty group is left as it is; only Guid.Empty is replaced with the built-in
        // default group.
        if(settings.FolderAccessGroupOid != Guid.Empty)
        {
            log.DebugFormat("The folder access group for the calculation server user '{0}' is already set to ({1}) and therefore we don't change it.", userId, settings.FolderAccessGroupOid);
            return true;
        }

        settings.FolderAccessGroupOid = USER_GROUP.Default;
        log.InfoFormat("We set the folder access group for the calculation server user '{0}' to built-in 'Default' group ({1}).", userId, settings.FolderAccessGroupOid);

        // The method's result is the save result. A failed save is logged as a warning and
        // returned as false.
        var success = await settingsRepository.SaveGroupSettingsForCurrentUserAsync(settings, cancellationToken).ConfigureAwait(false);

        if(!success)
        {
            log.Warn("We could not set the folder access group for the calculation server!");
        }

        return success;
    }
}
