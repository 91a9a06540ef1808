/*
 * Starts a calculation node. StartUp resolves the request and answer queue names from
 * configuration, fetches both queue clients in parallel with a short retry, then launches worker
 * tasks that each run IQueueWorker.ProcessingAsync over the same two clients. The clients live in
 * fields that GetQueues writes and StartNodeTasks reads, so GetQueues must finish before any
 * worker starts. Every worker is tagged with this instance's machine name, sequential node id and
 * creation time. If retrieval is cancelled, StartUp returns one short delay task instead of
 * workers; any other retrieval failure is thrown.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.SequentialGuids;
using Selratia.Framework.Time;

namespace Selratia.Services.Legacy.CalcNode
{
    public class CalculationNode : ICalculationNode
    {
        /// <summary>
        /// Each queue name gets at most this many lookups. With the 10-second interval below, a
        /// queue that never resolves takes about 20 seconds, because the wait also follows the last
        /// failed attempt.
        /// </summary>
        private const int MaxNumQueueRetrievalAttempts = 2;

        private readonly IColibriLoggerSingleton log;
        private readonly IQueueHelper queueHelper;
        private readonly Domain.Interfaces.Services.ICalcNodeSettingsProvider calcNodeSettingsProvider;
        private readonly Domain.Interfaces.Services.IQueueWorker queueWorker;
        /// <summary>
        /// Both clients are assigned inside GetQueues' parallel tasks and stay null when a lookup
        /// is cancelled. StartUp checks them before starting any workers.
        /// </summary>
        private IQueueClient answerClient;
        private IQueueClient requestClient;

        // some parameters to identify node in message
        private readonly string machineName = Environment.MachineName;
        /// <summary>
        /// These values are fixed for the node's lifetime and passed to every worker, so all of
        /// this node's tasks report the same id and creation time.
        /// </summary>
        private readonly Guid nodeId = SequentialGuidCreator.NewGuid();
        private readonly DateTime nodeCreationDate = DateTime.UtcNow;

        private readonly TimeSpan queueClientCreationRetryInterval = TimeSpan.FromSeconds(10);

        public CalculationNode(IColibriLoggerSingleton logger,
                               IQueueHelper queueHelper,
                               Domain.Interfaces.Services.ICalcNodeSettingsProvider calcNodeSettingsProvider,
                               IVersionHelper versionHelper,
                               Domain.Interfaces.Services.IQueueWorker queueWorker)
        {
            log = logger;
            this.queueHelper = queueHelper;
            this.calcNodeSettingsProvider = calcNodeSettingsProvider;
            this.queueWorker = queueWorker;

            log.InfoFormat("Creating CalculationNode with version '{0}'.", versionHelper.SemVer);
        }

        public IList<Task> StartUp(CancellationToken cancellationToken)
        {
            log.Info("Starting up Calculation Node.");
            log.Debug("Possible locations of .config files: ");
            // Logs the config file paths for the machine, roaming-user and roaming-plus-local
            // levels.
            log.Debug(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath);
            log.Debug(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoaming).FilePath);  //Define exe config file in which user settings are saved 
            log.Debug(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath);  //Define exe config file in which user settings are saved 

            // Retrieve clients for answer queue and request queue
            GetQueues(cancellationToken);

            // Retrieve tasks to start
            if (answerClient != null && requestClient != null)
            {
                // The worker count comes from the injected settings provider at this moment, e.g.
                // 1 with ColibriCalcNodeSettingsProvider.
                return StartNodeTasks(calcNodeSettingsProvider.NumProcessingTasks, cancellationToken);
            }

            // Reached only after GetQueues caught a cancellation, because a null client without
            // cancellation makes GetQueues throw instead.
            log.Error("responseReceiverClient or requestReceiverClient are null. Stop.");

            // Returns one placeholder task that lasts five seconds, or ends as cancelled, so the
            // list is never empty.
            return new List<Task>
            {
                Task.Run(async () =>
                {
                    await Task.Delay(5000, cancellationToken).ConfigureAwait(false);
                }, cancellationToken)
            };
        }

        /// <summary>
        /// Both lookups run concurrently, so missing queues cost about 20 seconds in total rather
        /// than 40. An OperationCanceledException from WaitAll is logged and swallowed, which can
        /// leave the fields null. A lookup that ends with null without cancellation raises an
        /// Exception naming its queue, and that exception propagates out of StartUp.
        /// </summary>
        private void GetQueues(CancellationToken cancellationToken)
        {
            // Get names
            var requestQueueName = GetRequestQueueName();
            var answerQueueName = GetAnswerQueueName();

            // Try to retrieve them in parallel
            var tasks = new List<Task>
            {
                Task.Run(async () =>
                {
                    var client = await TryGetClientAsync(requestQueueName, cancellationToken).ConfigureAwait(false);
                    return requestClient = client;
                }, cancellationToken),
                Task.Run(async () =>
                {
                    var client = await TryGetClientAsync(answerQueueName, cancellationToken).ConfigureAwait(false);
                    return answerClient = client;
                }, cancellationToken),
            };

            // Get clients
            try
            {
                Task.WaitAll(tasks.ToArray(), cancellationToken);
                if (requestClient == null)
                {
                    throw new Exception("Could not retrieve request client for queue '" + requestQueueName + "' in calculation node.");
                }
                if (answerClient == null)
                {
                    throw new Exception("Could not retrieve answer client for queue '" + answerQueueName + "' in calculation node.");
                }

                log.InfoFormat("Successfully retrieved request client '{0}' and answer client '{1}' in calculation node.", requestQueueName, answerQueueName);
            }
            catch (OperationCanceledException)
            {
                log.Debug("Queue Client retrieval has been cancelled.");
            }
            
        }

        /// <summary>
        /// Returns null without logging when cancellation is seen before an attempt. Returns null
        /// with an error log once every attempt has failed.
        /// </summary>
        private async Task<IQueueClient> TryGetClientAsync(string queueName, CancellationToken cancellationToken)
        {
            for (var i = 0; i < MaxNumQueueRetrievalAttempts; i++)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return null;
                }

                if (queueHelper.TryGetQueueClientFromName(out var queueClient, queueName))
                {
                    return queueClient;
                }

                await SleepService.WaitAsync(queueClientCreationRetryInterval, cancellationToken).ConfigureAwait(false);
            }

            log.ErrorFormat("We could not get a QueueClient named '{0}'.", queueName);

            return null;
        }

        private IList<Task> StartNodeTasks(int processingTasksCount, CancellationToken cancellationToken)
        {
            var tasksList = new List<Task>();

            // A count of zero or less starts no workers, so outside test mode the returned list is
            // empty.
            for (var i = 0; i < processingTasksCount; i++)
            {
                    // All workers share the two queue clients and the node identity. The token
                    // goes to ProcessingAsync but not to Task.Run.
                    tasksList.Add(Task.Run(() => queueWorker.ProcessingAsync(requestClient, answerClient, machineName, nodeId, nodeCreationDate, cancellationToken)));
            }

            // The test-mode flag is re-read from configuration on every call.
            if (!IsInAutoStartTestMode)
            {
                return tasksList;
            }

            log.Info("We are in AutoStartTestMode, restart should take place in about 60 seconds. IMPORTANT: Only use for debugging purposes!");

            // In test mode an extra task joins the list and completes after 60 seconds, or ends as
            // cancelled.
            tasksList.Add(Task.Run(async () =>
            {
                await Task.Delay(60000, cancellationToken).ConfigureAwait(false);
            }, cancellationToken));

            return tasksList;
        }

        private static string GetRequestQueueName()
        {
            string requestQueueName = GetRequestQueueNameFromConfigFile();

            if (!string.IsNullOrWhiteSpace(requestQueueName))
            {
                return requestQueueName;
            }

            // A missing, empty or whitespace-only RecipeRequestQueueName falls back to this fixed
            // name. The answer queue name follows the same rule.
            return "default_request_queue_name";
        }

        private static string GetAnswerQueueName()
        {
            string answerQueueName = GetAnswerQueueNameFromConfigFile();

            if (!string.IsNullOrWhiteSpace(answerQueueName)) return answerQueueName;

            return "default_answer_queue_name";
        }

        private static string GetRequestQueueNameFromConfigFile()
        {
            return GetValueFromConfigFile("RecipeRequestQueueName");
        }

        private static string GetAnswerQueueNameFromConfigFile()
        {
            return GetValueFromConfigFile("RecipeAnswerQueueName");
        }
        
        private static bool IsInAutoStartTestMode
        {
            get
            {
                string result = GetValueFromConfigFile("AutoStartTestMode");

                // Matches 'true' in any letter case, so 'True' and 'TRUE' enable test mode. '
                // true' with a leading space, or a missing setting, does not.
                return ((result != null) && result.ToLower().Equals("true"));
            }
        }

        private static string GetValueFromConfigFile(string key)
        {
            // A new IConfigurationManager is obtained from the service locator on every lookup.
            var configurationManager = ObjectFactory.Create<IConfigurationManager>();

            return configurationManager.GetSetting(key);
        }
    }
}
