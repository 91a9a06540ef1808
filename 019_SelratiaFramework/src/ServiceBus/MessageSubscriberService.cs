/*
 * Runs as a hosted service that subscribes to the topic of message type M and passes each received
 * message to the message processor. On start it initialises the bus manager and takes the topic,
 * subscription name and correlation id from a new M and the tenant id. It then creates the
 * subscription with a correlation filter if it is missing and starts a processor, which stop later
 * stops and disposes. Messages are completed only after processing succeeds and abandoned
 * otherwise. The fields set in StartAsync are read by every handler and log call.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Azure.Messaging.ServiceBus;
using Azure.Messaging.ServiceBus.Administration;
using Selratia.Framework.ServiceBus.Interfaces;
using Selratia.Framework.ServiceBus.Messages;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Selratia.Framework.ServiceBus;

public class MessageSubscriberService<M>(
    IMessageProcessorService messageProcessorService,
    IServiceBusManager serviceBusManager,
    ILogger<MessageSubscriberService<M>> logger) : IHostedService
    where M : BaseTopicMessage, new()
{
    private ServiceBusProcessor serviceBusProcessor;
    private string sbSubscriptionName;
    private string sbCorrelationId;
    private string sbTopicName;
    private string sbMessageTypeName;

    /// <summary>
    /// A new options object is built on each access. Messages are settled by hand in
    /// MessageHandlerAsync, handled one at a time, and their locks are renewed for up to 30 minutes
    /// of processing.
    /// </summary>
    private static ServiceBusProcessorOptions BusProcessorOptions => new()
    {
        AutoCompleteMessages = false,
        MaxAutoLockRenewalDuration = TimeSpan.FromMinutes(30),
        MaxConcurrentCalls = 1
    };

    public async Task StartAsync(CancellationToken ct)
    {
        // On failure no processor is created, so the host start still succeeds and StopAsync only
        // logs a warning.
        if (!serviceBusManager.Initialise())
        {
            logger.LogWarning("Service Bus subscription not started. Reason: Failed to initialise Service Bus.");
            return;
        }

        // A default instance is built because the topic key and message type are read from
        // instance members, which is why M requires new().
        var instance = new M();
        sbTopicName = serviceBusManager.GetTopicName(instance.TopicKey);
        sbMessageTypeName = instance.MessageType;
        sbCorrelationId = serviceBusManager.TenantId;
        // For example, tenant id "t1" and message type "OrderCreated" give the subscription
        // "t1-OrderCreated", one per tenant and message type.
        sbSubscriptionName = $"{serviceBusManager.TenantId}-{sbMessageTypeName}";

        await StartSubscription(ct);
    }

    public async Task StopAsync(CancellationToken ct)
    {
        // Null when StartAsync returned early or was never called.
        if (serviceBusProcessor == null)
        {
            logger.LogWarning("Service Bus subscription was not started, nothing to stop.");
            return;
        }

        logger.LogDebug(
            "Stopping Service Bus subscription. Topic '{topicName}', Subscription: {subscriptionName}, Correlation Id: {correlationId}",
            sbTopicName,
            sbSubscriptionName,
            sbCorrelationId);

        await serviceBusProcessor.StopProcessingAsync(ct);

        await serviceBusProcessor.DisposeAsync();

        logger.LogInformation(
            "Stopped Service Bus subscription. Topic '{topicName}', Subscription: {subscriptionName}, Correlation Id: {correlationId}",
            sbTopicName,
            sbSubscriptionName,
            sbCorrelationId);
    }

    private async Task StartSubscription(CancellationToken ct)
    {
        logger.LogDebug(
            "Starting Service Bus subscription. Topic '{topicName}', Subscription: {subscriptionName}, Correlation Id: {correlationId}",
            sbTopicName,
            sbSubscriptionName,
            sbCorrelationId);

        // The subscription has to exist before a processor can be started on it.
        await CreateSubscriptionAsync(ct);
        await StartServiceBusProcessorAsync(ct);

        logger.LogInformation(
            "Started Service Bus subscription. Topic '{topicName}', Subscription: {subscriptionName}, Correlation Id: {correlationId}",
            sbTopicName,
            sbSubscriptionName,
            sbCorrelationId);
    }

    private async Task CreateSubscriptionAsync(CancellationToken ct)
    {
        // Create the subscription only if it doesn't exist
        var exists = await serviceBusManager.SubscriptionExistsAsync(sbTopicName, sbSubscriptionName, ct);
        // An existing subscription is left unchanged, so edits to the options or rule below do not
        // reach subscriptions created earlier.
        if (exists)
        {
            logger.LogDebug("Subscription '{subscriptionName}' already exists for topic '{topicName}'.",
                sbSubscriptionName, sbTopicName);
            return;
        }

        // Messages expire after seven days. A lock lasts five minutes, and after five deliveries
        // without completion a message is dead-lettered.
        var subscriptionOptions = new CreateSubscriptionOptions(sbTopicName, sbSubscriptionName)
        {
            DefaultMessageTimeToLive = TimeSpan.FromDays(7), // Set message TTL to 7d
            EnableDeadLetteringOnFilterEvaluationExceptions = false, // Disable dead-lettering on filter exceptions
            LockDuration = TimeSpan.FromMinutes(5),
            MaxDeliveryCount = 5 // After 5 failed attempts, then dead letter
        };

        // Only messages whose correlation id equals the tenant id, whose content type matches the
        // manager's and whose subject is this message type reach the subscription. The publisher
        // takes the correlation id from its caller, so a sender must pass the tenant id for the
        // message to arrive here.
        var ruleOptions = new CreateRuleOptions
        {
            Name = $"{sbMessageTypeName}Rule",
            Filter = new CorrelationRuleFilter
            {
                CorrelationId = sbCorrelationId,
                ContentType = serviceBusManager.ContentType,
                Subject = sbMessageTypeName
            }
        };

        await serviceBusManager.CreateSubscriptionAsync(subscriptionOptions, ruleOptions, ct);
    }

    private async Task StartServiceBusProcessorAsync(CancellationToken ct)
    {
        // The returned processor is kept for StopAsync.
        serviceBusProcessor = await serviceBusManager.StartSubscriptionProcessorAsync(sbTopicName, sbSubscriptionName,
            BusProcessorOptions, MessageHandlerAsync, ErrorHandler, ct);
    }

    private async Task MessageHandlerAsync(ProcessMessageEventArgs args)
    {
        logger.LogInformation(
            "Service Bus message received. Topic '{topicName}', Subscription: {subscriptionName}, Correlation Id: {correlationId}",
            sbTopicName,
            sbSubscriptionName,
            sbCorrelationId);

        try
        {
            // A JSON null body gives null and is turned into an exception, so it takes the abandon
            // path like a deserialisation failure.
            var message = args.Message.Body.ToObjectFromJson<M>();
            if (message == null)
            {
                throw new NullReferenceException("Received null message.");
            }

            await messageProcessorService.ProcessMessage(message);
            // Completion comes only after ProcessMessage returns. A failure in processing or in
            // completing sends the message to the abandon step below.
            await args.CompleteMessageAsync(args.Message);

            logger.LogInformation(
                "Service Bus message processing complete. Topic '{topicName}', Subscription: {subscriptionName}, Correlation Id: {correlationId}",
                sbTopicName,
                sbSubscriptionName,
                sbCorrelationId);
        }
        catch (Exception e)
        {
            logger.LogError(
                e,
                "Exception thrown when processing Service Bus message. Topic '{topicName}', Subscription '{subscriptionName}', Correlation Id: {correlationId}.",
                sbTopicName,
                sbSubscriptionName,
                sbCorrelationId);

            // Abandon the message to be retried.
            try
            {
                // Abandoning releases the lock for redelivery, and each delivery counts toward the
                // limit of five. A failure here is only logged, and the message becomes available
                // again once its lock expires.
                await args.AbandonMessageAsync(args.Message);
            }
            catch (Exception ae)
            {
                logger.LogError(
                    ae,
                    "Exception thrown when abandoning Service Bus message. Topic '{topicName}', Subscription '{subscriptionName}', Correlation Id: {correlationId}.",
                    sbTopicName,
                    sbSubscriptionName,
                    sbCorrelationId);
            }
        }
    }

    private Task ErrorHandler(ProcessErrorEventArgs args)
    {
        logger.LogError(
            args.Exception,
            "Exception thrown processing topic '{topicName}', Subscription '{subscriptionName}', Correlation Id '{correlationId}'.",
            sbTopicName,
            sbSubscriptionName,
            sbCorrelationId);

        // Processor errors are only logged, and the processor keeps running.
        return Task.CompletedTask;
    }
}
