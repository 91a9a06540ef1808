/*
 * Manages Azure Service Bus queues for the rest of the program. It makes sure a queue exists,
 * builds queue clients for a queue or for its dead-letter subqueue, and builds the nine-entry
 * property set that labels a calculation message. Every operation reads the connection string from
 * the IApplication object resolved through the object factory at call time, so each call works
 * with a newly built administration client or ServiceBusClient. The Try methods catch all
 * exceptions, log them and return false with a null out value instead of throwing. Queue creation
 * is serialized through one static lock shared by all instances in the process.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Azure.Messaging.ServiceBus.Administration;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Synchronization;

namespace Selratia.Services.Legacy.ServiceBus
{
    public class ServiceBusQueueHelper : IQueueHelper
    {
        /// <summary>
        /// Static, so it serializes queue creation across all instances of this class in the
        /// process, not just within one object.
        /// </summary>
        private static readonly LockObject QueueCreationLock = new LockObject();

        private readonly IColibriLoggerSingleton log;

        private readonly IObjectFactory objectFactory;

        public const string DeadLetterIdentificationPath = "/$deadletterqueue";

        /// <summary>
        /// Holds the client built by the last read of NamespaceManager; every read overwrites it.
        /// </summary>
        private ServiceBusAdministrationClient? namespaceManager;

        /// <summary>
        /// Each read builds a new administration client from the connection string of the
        /// IApplication resolved at that moment.
        /// </summary>
        private ServiceBusAdministrationClient NamespaceManager
        {
            get
            {
                namespaceManager = new ServiceBusAdministrationClient(objectFactory.Create<IApplication>().ServiceBusConnectionString);
                if (namespaceManager == null) { throw new ApplicationException("namespaceManager could not be created");
                }

                return namespaceManager;
            }
        }

        public ServiceBusQueueHelper(IColibriLoggerSingleton log, IObjectFactory objectFactory)
        {
            this.log = log;
            this.objectFactory = objectFactory;
            this.log.Info("ServiceBusQueueHelper created.");
        }

        /// <summary>
        /// Returns true when the queue already exists or has been created. An exception from either
        /// call, wrapped in an AggregateException by .Result, is logged and yields false.
        /// </summary>
        public bool TryCreateQueueFromNameIfNotExist(string queueName)
        {
            try
            {
                // Task.Run with .Result blocks the caller on the async administration call while
                // running it on the thread pool rather than on the caller's synchronization
                // context.
                bool exists = Task.Run(() => NamespaceManager.QueueExistsAsync(queueName))
                    .Result;
                if (exists)
                {
                    return true;
                }

                lock (QueueCreationLock)
                {
                    var newQueue = Task.Run(() => NamespaceManager.CreateQueueAsync(queueName))
                        .Result;
                    // Value unwraps the Response to the created queue's properties, which are only
                    // logged.
                    LogQueueDescription(newQueue.Value);
                }
                return true;
            }
            catch (Exception ex)
            {
                this.log.Error($"Error creating queue '{queueName}'", ex);
            }

            return false;
        }

        private void LogQueueDescription(QueueProperties queue)
        {
            // Returns before reading any queue property when debug logging is off, so the long run
            // of debug lines costs nothing in normal runs.
            if (!log.IsDebugEnabled)
            {
                return;
            }

            this.log.DebugFormat("Queue: {0}", queue.Name);
            // Writes two lines per authorization rule; a queue with no rules writes none here.
            foreach (var authorizationRule in queue.AuthorizationRules)
            {
                this.log.DebugFormat("{0}.Authorization: for each authorizationRule.CreatedTime {1}", queue.Name, authorizationRule.CreatedTime);
                this.log.DebugFormat("{0}.Authorization: for each authorizationRule.ClaimType {1}", queue.Name, authorizationRule.ClaimType);
            }
            this.log.DebugFormat("{0}.AutoDeleteOnIdle: {1}", queue.Name, queue.AutoDeleteOnIdle);
            this.log.DebugFormat("{0}.AvailabilityStatus: {1}", queue.Name, queue.Status);
            this.log.DebugFormat("{0}.DefaultMessageTimeToLive: {1}", queue.Name, queue.DefaultMessageTimeToLive);
            this.log.DebugFormat("{0}.DuplicateDetectionHistoryTimeWindow: {1}", queue.Name, queue.DuplicateDetectionHistoryTimeWindow);
            this.log.DebugFormat("{0}.EnableBatchedOperations: {1}", queue.Name, queue.EnableBatchedOperations);
            this.log.DebugFormat("{0}.DeadLetteringOnMessageExpiration: {1}", queue.Name, queue.DeadLetteringOnMessageExpiration);
            this.log.DebugFormat("{0}.ForwardTo: {1}", queue.Name, queue.ForwardTo);
            this.log.DebugFormat("{0}.LockDuration: {1}", queue.Name, queue.LockDuration);
            this.log.DebugFormat("{0}.MaxDeliveryCount: {1}", queue.Name, queue.MaxDeliveryCount);
            this.log.DebugFormat("{0}.MaxSizeInMegabytes: {1}", queue.Name, queue.MaxSizeInMegabytes);
            this.log.DebugFormat("{0}.Name: {1}", queue.Name, queue.Name);
            this.log.DebugFormat("{0}.RequiresDuplicateDetection: {1}", queue.Name, queue.RequiresDuplicateDetection);
            this.log.DebugFormat("{0}.RequiresSession: {1}", queue.Name, queue.RequiresSession);
            this.log.DebugFormat("{0}.Status: {1}", queue.Name, queue.Status);
            this.log.DebugFormat("{0}.UserMetadata: {1}", queue.Name, queue.UserMetadata);
        }

        /// <summary>
        /// Wraps a new ServiceBusClient in a ServiceBusQueueClient for the given queue name. A
        /// failure while building, such as an invalid connection string, is logged and yields false
        /// with a null client.
        /// </summary>
        public bool TryGetQueueClientFromName(out IQueueClient? queueClient, string queueName)
        {
            try
            {
                var mc = new Azure.Messaging.ServiceBus.ServiceBusClient(this.objectFactory.Create<IApplication>().ServiceBusConnectionString);
                queueClient = CreateServiceBusQueueClient(mc, queueName);
                return true;
            }
            catch (Exception ex)
            {
                this.log.Error($"Error creating queue client '{queueName}'", ex);
            }

            queueClient = null;
            return false;
        }

        /// <summary>
        /// Throws when the client's path already carries the dead-letter suffix, which keeps the
        /// suffix from being appended twice.
        /// </summary>
        internal static void CheckIfAlreadyDeadLetter(IQueueClient queueClient)
        {
            if (IsDeadLetterQueue(queueClient))
            {
                throw new Exception("The given QueueClient is already a deadletter queue!");
            }
        }

        /// <summary>
        /// Creates no queue. It builds a client for the dead-letter subqueue of the given client's
        /// path, so the path "orders" gives "orders/$deadletterqueue". Passing a client whose path
        /// is already a dead-letter path makes CheckIfAlreadyDeadLetter throw; that exception is
        /// logged, and the method returns false with a null client.
        /// </summary>
        public bool TryCreateDeadLetterQueue(out IQueueClient? deadLetterQueueClient,
            IQueueClient queueClient)
        {
            try
            {
                CheckIfAlreadyDeadLetter(queueClient);

                var deadLetterPath = FormatDeadLetterPath(queueClient.Path);
                var mc = new Azure.Messaging.ServiceBus.ServiceBusClient(this.objectFactory.Create<IApplication>().ServiceBusConnectionString);
                deadLetterQueueClient = CreateServiceBusQueueClient(mc, deadLetterPath);
                return true;
            }
            catch (Exception ex)
            {
                this.log.Error(
                    $"Error creating dead letter queue client for path '{queueClient.Path}'. Error: {ex}.");
            }

            deadLetterQueueClient = null;
            return false;
        }

        internal static bool IsDeadLetterQueue(IQueueClient queueClient)
        {
            return IsDeadLetterPath(queueClient.Path);
        }

        private static bool IsDeadLetterPath(string path)
        {
            // Contains rather than EndsWith, so the suffix anywhere in the path marks it as
            // dead-letter.
            return path.Contains(DeadLetterIdentificationPath);
        }

        private static string FormatDeadLetterPath(string path)
        {
            return path + DeadLetterIdentificationPath;
        }

        /// <summary>
        /// The parameter named queueClient is the ServiceBusClient connection; the returned wrapper
        /// pairs it with the path and the logger.
        /// </summary>
        private IQueueClient CreateServiceBusQueueClient(Azure.Messaging.ServiceBus.ServiceBusClient queueClient,
            string path)
        {
            return new ServiceBusQueueClient(queueClient, path, this.log);
        }

        public long GetNumMessages(IQueueClient queueClient)
        {
            return (long)-1;
        }

        public long GetNumActiveNumMessages(IQueueClient queueClient)
        {
            return (long)-1;
        }

        public long GetNumDeadLetterMessageCount(IQueueClient queueClient)
        {
            return (long)-1;
        }

        public long GetNumScheduledMessageCount(IQueueClient queueClient)
        {
            return -1;
        }

        public DateTime GetLastUpdatedDateTime(IQueueClient queueClient)
        {
            return DateTime.MinValue;
        }

        public long GetSizeInBytes(IQueueClient queueClient)
        {
            return -1;
        }

        /// <summary>
        /// Explicit interface member that forwards to the static version. Code holding only an
        /// IQueueHelper and code calling the class directly therefore get the same property set.
        /// </summary>
        IDictionary<string, object> IQueueHelper.CreateProperties(string name,
            string id, string issuer, string machineName, string currentManagedThreadId, Guid colibriTaskOid,
            Guid nodeId, Guid nodeTaskId, DateTime nodeCreationDate)
        {
            return CreateProperties(name, id, issuer, machineName, currentManagedThreadId, colibriTaskOid, nodeId, nodeTaskId, nodeCreationDate);
        }

        /// <summary>
        /// The nine keys match the ApplicationProperties set by
        /// ServiceBusQueueService.CreateNewBrokeredMessage. BatchCalculationColibriTaskOidProperty
        /// is also the key ServiceBusQueueOfficer uses to pick out one task's messages, so renaming
        /// any key breaks those readers. Guid and DateTime values are stored as boxed objects, not
        /// strings.
        /// </summary>
        public static IDictionary<string, object> CreateProperties(string name,
            string id, string issuer, string machineName, string currentManagedThreadId, Guid colibriTaskOid,
            Guid nodeId, Guid nodeTaskId, DateTime nodeCreationDate)
        {
            // Capacity 9 matches the number of entries, so the dictionary does not grow while it
            // is filled.
            var output = new Dictionary<string, object>(9)
            {
                ["BatchCalculationName"] = name,
                ["BatchCalculationId"] = id,
                ["BatchCalculationColibriTaskOidProperty"] = colibriTaskOid,
                ["Issuer"] = issuer,
                ["NodeMachineName"] = machineName,
                ["NodeThreadId"] = currentManagedThreadId,
                ["BatchCalculationNodeId"] = nodeId,
                ["BatchCalculationNodeTaskId"] = nodeTaskId,
                ["BatchCalculationNodeCreationDate"] = nodeCreationDate
            };

            return output;
        }
    }
}
