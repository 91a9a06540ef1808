/*
 * Publishes typed messages to a Service Bus topic. Each send first initialises the bus manager. It
 * then wraps the message as a JSON body whose subject is the message type and whose correlation id
 * comes from the caller, looks up the topic name from the message's topic key, and sends it. Any
 * failure, including a failed initialisation, is logged with the topic key and rethrown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Azure.Messaging.ServiceBus;
using Selratia.Framework.ServiceBus.Interfaces;
using Selratia.Framework.ServiceBus.Messages;
using Microsoft.Extensions.Logging;

namespace Selratia.Framework.ServiceBus;

public class MessagePublisherService<M>(
    IServiceBusManager serviceBusManager,
    ILogger<MessagePublisherService<M>> logger) : IMessagePublisherService<M>
    where M : BaseTopicMessage, new()
{
    private string sbTopicName;

    public async Task SendMessageAsync(M message, string correlationId, CancellationToken ct)
    {
        try
        {
            // Initialisation is checked on every send, and a failure becomes an exception that
            // goes through the shared catch below.
            if (!serviceBusManager.Initialise())
            {
                throw new InvalidOperationException(
                    "Unable to send Service Bus message. Reason: Failed to initialise Service Bus.");
            }

            var sbMessage = new ServiceBusMessage
            {
                CorrelationId = correlationId,
                ContentType = serviceBusManager.ContentType,
                Subject = message.MessageType,
                Body = BinaryData.FromObjectAsJson(message)
            };

            // The topic name is looked up on every send from the message's own TopicKey.
            sbTopicName = serviceBusManager.GetTopicName(message.TopicKey);

            logger.LogDebug(
                "Sending message to Service Bus. Topic name '{sbTopicName}', Correlation Id '{correlationId}'",
                sbTopicName,
                correlationId);

            await serviceBusManager.SendMessageAsync(sbTopicName, sbMessage, ct);

            logger.LogInformation(
                "Message sent to Service Bus. Topic name '{topicName}', Correlation Id '{correlationId}'",
                sbTopicName,
                correlationId);
        }
        catch (Exception ex)
        {
            logger.LogError(
                ex,
                "Exception thrown when sending Service Bus message. Topic key '{topicKey}', Correlation Id '{correlationId}'.",
                message.TopicKey,
                correlationId);
            // A bare throw keeps the original stack trace, and the log above uses the topic key
            // because the name may not have been looked up yet.
            throw;
        }
    }
}
