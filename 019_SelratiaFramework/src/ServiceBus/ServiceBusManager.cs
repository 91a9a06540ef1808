/*
 * Wraps an Azure Service Bus client and administration client built from the "ServiceBus"
 * configuration section. Initialise must succeed before members that use the clients or the
 * config. Under a lock, it reads and checks the connection string and tenant id and creates both
 * clients once. It returns false instead of throwing when configuration is missing or invalid.
 * Topic names are looked up by configured keys. Topics and subscriptions go through the admin
 * client, while processors and per-send senders come from the shared messaging client.
 * DisposeAsync releases the messaging client.
 */
using Azure.Messaging.ServiceBus;
using Azure.Messaging.ServiceBus.Administration;
using Selratia.Framework.Notification;
using Selratia.Framework.ServiceBus.Interfaces;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System.Configuration;

namespace Selratia.Framework.ServiceBus
{
    public class ServiceBusManager : IServiceBusManager, IAsyncDisposable
    {
        private ServiceBusClient serviceBusClient;
        private ServiceBusAdministrationClient serviceBusAdminClient;
        /// <summary>
        /// Set only by Configure, and GetTopicName reads it directly, so a successful Initialise
        /// must come first.
        /// </summary>
        private ServiceBusConfig serviceBusConfig;


        private string tenantId;
        private string sbConnectionString;

        private readonly ILogger logger;
        private readonly IConfiguration configuration;

        private bool disposed = false;

        private static readonly string contentType = "application/json";
        private static readonly string serviceBusSection = "ServiceBus";

        /// <summary>
        /// Read outside the lock in Initialise as a fast path, then checked again inside it.
        /// </summary>
        private bool Initialised { get; set; }

        public ServiceBusClient BusClient
        {
            get
            {
                return serviceBusClient;
            }
        }

        public ServiceBusAdministrationClient AdminClient
        {
            get
            {
                return serviceBusAdminClient;
            }
        }

        public string TenantId
        {
            get
            {
                return tenantId;
            }
        }

        public string ContentType
        {
            get
            {
                return contentType;
            }
        }

        /// <summary>
        /// A new options object is built on each read. In exponential mode, waits start near 10
        /// seconds and are capped at 30, and at most 3 retries follow the first attempt.
        /// </summary>
        protected ServiceBusClientOptions ClientOptions
        {
            get
            {
                return new ServiceBusClientOptions()
                {
                    RetryOptions = new ServiceBusRetryOptions()
                    {
                        Delay = TimeSpan.FromSeconds(10),
                        MaxDelay = TimeSpan.FromSeconds(30),
                        Mode = ServiceBusRetryMode.Exponential,
                        MaxRetries = 3
                    }
                };
            }
        }

        protected ServiceBusAdministrationClientOptions ClientAdminOptions
        {
            get
            {
                // Retry is set with a nested object initializer, which changes the fields of the
                // existing retry options object instead of assigning a new one.
                return new ServiceBusAdministrationClientOptions()
                {
                    Retry =
                    {
                        Delay = TimeSpan.FromSeconds(10),
                        MaxDelay = TimeSpan.FromSeconds(30),
                        Mode = Azure.Core.RetryMode.Exponential,
                        MaxRetries = 3
                    }
                };
            }
        }

        /// <summary>
        /// Makes configuring and creating the clients run for one caller at a time.
        /// </summary>
        private readonly object managerLock = new object();

        public ServiceBusManager(IConfiguration configuration, ILogger<ServiceBusManager> logger)
        {
            this.configuration = configuration;
            this.logger = logger;
        }

        /// <summary>
        /// The disposed flag turns repeated calls into no-ops. A manager that was never initialised
        /// logs only the first message, because BusClient is null.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            if (!disposed)
            {
                logger.LogInformation("Disposing {serviceBusManager}.", typeof(ServiceBusManager).Name);

                if (BusClient != null)
                {
                    await BusClient.DisposeAsync().ConfigureAwait(false);

                    logger.LogInformation("Disposed {serviceBusManager}.", typeof(ServiceBusManager).Name);
                }

                disposed = true;
            }

            GC.SuppressFinalize(this);
        }

        public bool Initialise()
        {
            if (Initialised)
            {
                return true;
            }

            lock (managerLock)
            {
                // A caller that waited on the lock finds Initialised already true and does not
                // create a second pair of clients.
                if (!Initialised)
                {
                    // A false result leaves Initialised false, so a later call tries reading the
                    // configuration again.
                    if (!Configure())
                    {
                        return false;
                    }

                    CreateServiceBusClient();

                    Initialised = true;

                    logger.LogInformation("Initialised Service Bus Manager for Tenant Id: {tenantId}", tenantId);
                }
            }

            return true;
        }

        private bool Configure()
        {
            try
            {
                var section = configuration.GetSection(serviceBusSection);

                if (!section.Exists())
                {
                    logger.LogWarning("Service Bus not configured. Section '{sectionName}' not found in configuration.", serviceBusSection);
                    // A missing section counts as not configured: it is logged as a warning and
                    // returns false instead of throwing.
                    return false;
                }

                serviceBusConfig = section.Get<ServiceBusConfig>();

                if (string.IsNullOrEmpty(serviceBusConfig?.ConnectionString))
                {
                    // These throws are caught below and turned into a logged warning and a false
                    // result, so missing values do not make Initialise throw.
                    throw new ConfigurationErrorsException("Service Bus Connection String not defined in configuration.");
                }

                if (string.IsNullOrEmpty(serviceBusConfig.TenantId))
                {
                    throw new ConfigurationErrorsException("Tenant Id not defined in Service Bus configuration.");
                }

                sbConnectionString = serviceBusConfig.ConnectionString;
                tenantId = serviceBusConfig.TenantId;

                return true;
            }
            catch (ConfigurationErrorsException e)
            {
                logger.LogWarning(e, "Service Bus not configured correctly.");
                return false;
            }
            catch (Exception e)
            {
                // Any other failure while reading or binding the section is logged as an error and
                // also returns false.
                logger.LogError(e, "Failed to read service bus settings.");
                return false;
            }
        }

        public string GetTopicName(string topicKey)
        {
            // The first configured topic whose TopicKey equals the argument wins, compared
            // ordinally and case-sensitively. A null Topics list, no match, or an empty TopicName
            // all lead to the exception below.
            var subscriptionTopicName = serviceBusConfig.Topics?.FirstOrDefault(c => c.TopicKey == topicKey)?.TopicName;

            if (string.IsNullOrEmpty(subscriptionTopicName))
            {
                throw new ConfigurationErrorsException("Service Bus Topic not found in configuration. Topic key: " + topicKey);
            }

            return subscriptionTopicName;
        }

        public async Task CreateTopicAsync(string sbTopicName, CancellationToken ct)
        {
            try
            {
                // The existence check and the create are separate calls, so another process can
                // create the topic in between. The catch below treats that already-exists error as
                // success.
                if (await AdminClient.TopicExistsAsync(sbTopicName, ct))
                {
                    logger.LogDebug("Topic '{topicName}' already exists.", sbTopicName);
                    return;
                }

                await AdminClient.CreateTopicAsync(sbTopicName, ct);

                logger.LogInformation("Created topic '{topicName}'.", sbTopicName);
            }
            catch (Azure.Messaging.ServiceBus.ServiceBusException e)
            {
                if (e.Reason == Azure.Messaging.ServiceBus.ServiceBusFailureReason.MessagingEntityAlreadyExists)
                {
                    logger.LogDebug("Topic '{topicName}' already exists.", sbTopicName);
                    return;
                }

                // Other Service Bus errors go on to the caller; exceptions of other types are not
                // caught here at all.
                throw;
            }
        }

        public async Task<bool> SubscriptionExistsAsync(string sbTopicName, string sbSubscriptionName, CancellationToken ct)
        {
            var result = await AdminClient.SubscriptionExistsAsync(sbTopicName, sbSubscriptionName, ct);
            // The admin call returns a Response<bool>; only its value is passed on.
            return result.Value;
        }

        public async Task CreateSubscriptionAsync(CreateSubscriptionOptions subscriptionOptions, CreateRuleOptions ruleOptions, CancellationToken ct)
        {
            // Unlike CreateTopicAsync, this does no existence check and no already-exists
            // handling, so an existing subscription reaches the caller as an exception.
            await AdminClient.CreateSubscriptionAsync(subscriptionOptions, ruleOptions, ct);
        }

        public async Task<ServiceBusProcessor> StartSubscriptionProcessorAsync(
            string sbTopicName,
            string sbSubscriptionName,
            ServiceBusProcessorOptions busProcessorOptions,
            Func<ProcessMessageEventArgs, Task> processMessageAsync,
            Func<ProcessErrorEventArgs, Task> processErrorAsync,
            CancellationToken ct)
        {
            var subscriptionProcessor = BusClient.CreateProcessor(sbTopicName, sbSubscriptionName, busProcessorOptions);

            // Both handlers must be attached before StartProcessingAsync, because the SDK refuses
            // to start a processor without them.
            subscriptionProcessor.ProcessMessageAsync += processMessageAsync;
            subscriptionProcessor.ProcessErrorAsync += processErrorAsync;

            await subscriptionProcessor.StartProcessingAsync(ct);

            // The caller owns the returned processor and must stop and dispose it; this class
            // keeps no reference to it.
            return subscriptionProcessor;
        }

        public async Task SendMessageAsync(string sbTopicName, ServiceBusMessage message, CancellationToken ct = default)
        {
            // A sender is created and disposed for every message, so nothing is cached between
            // sends.
            ServiceBusSender sender = null;

            try
            {
                sender = CreateSender(sbTopicName);
                await sender.SendMessageAsync(message, ct);
            }
            catch (Exception e)
            {
                // The failure is logged with the topic and correlation id, then rethrown with a
                // bare throw, so the caller sees the original exception and stack.
                logger.LogError(e, "Exception thrown publishing Service Bus message. Topic name '{topicName}', Correlation Id {correlationId}.", sbTopicName, message.CorrelationId);
                throw;
            }
            finally
            {
                // Null when CreateSender itself threw, for example when BusClient is still null
                // before Initialise.
                if (sender != null)
                {
                    await sender.DisposeAsync();
                }
            }
        }

        private void CreateServiceBusClient()
        {
            // Called only from inside Initialise's lock, after Configure has set
            // sbConnectionString. Both clients use the same connection string.
            serviceBusClient = new ServiceBusClient(sbConnectionString, ClientOptions);
            serviceBusAdminClient = new ServiceBusAdministrationClient(sbConnectionString, ClientAdminOptions);

            logger.LogInformation("Created Service Bus Client.");
        }

        private ServiceBusSender CreateSender(string sbTopicName)
        {
            var result = BusClient.CreateSender(sbTopicName);
            logger.LogDebug("Created Sender for topic {sbTopicName}.", sbTopicName);

            return result;
        }
    }
}
