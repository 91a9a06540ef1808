/*
 * Wraps an Azure Service Bus client for one queue path, receiving and sending messages as IMessage
 * values. Each receive creates its own receiver, and each send creates its own sender. A received
 * message carries complete and abandon callbacks that settle it and then dispose the receiver, so
 * the receiver stays open until one of them runs. Exceptions raised inside the try blocks are
 * logged and reported through the returned flag instead of being thrown.
 */
using Azure.Messaging.ServiceBus;
using Selratia.Domain.Interfaces.Services;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Services.Legacy.ServiceBus
{
    internal class ServiceBusQueueClient(
        ServiceBusClient queueClient,
        string path,
        IColibriLoggerSingleton log
    ) : IQueueClient
    {
        public string Path { get; } = path;

        public ServiceBusClient OriginalQueueClient { get; } = queueClient;

        public async Task<Tuple<bool, IMessage>> TryReceiveAsync(TimeSpan waitTime, CancellationToken ct)
        {
            IMessage message = null;
            var success = false;
            ServiceBusReceiver serviceBusReceiver = null;
            try
            {
                // This receiver is not disposed on the success path here; the complete or abandon
                // callback disposes it after settling the message.
                serviceBusReceiver = OriginalQueueClient.CreateReceiver(Path);

                var brokeredMessage = await serviceBusReceiver.ReceiveMessageAsync(waitTime, ct).ConfigureAwait(false);

                if (brokeredMessage is not null)
                {
                    log.DebugFormat("DeliveryCount of request-message: '{0}'.", brokeredMessage.DeliveryCount);

                    // Application properties are copied into a new dictionary, and the body is
                    // decoded to a string. Each callback runs its settle-and-dispose on the thread
                    // pool and blocks on Wait. The caller therefore returns only after disposal,
                    // and errors surface wrapped in an AggregateException.
                    message = new MyServiceBusMessage(
                        brokeredMessage.ApplicationProperties.ToDictionary(i => i.Key, j => j.Value),
                        brokeredMessage.Body.ToString(),
                        brokeredMessage.MessageId,
                        () => Task.Run(async () => { await serviceBusReceiver.CompleteMessageAsync(brokeredMessage, ct); await serviceBusReceiver.DisposeAsync(); }).Wait(),
                        ()  => Task.Run(async () => { await serviceBusReceiver.AbandonMessageAsync(brokeredMessage, null, ct); await serviceBusReceiver.DisposeAsync(); }).Wait());

                    log.DebugFormat("Retrieved BrokeredMessage '{0}' of ColibriTask ({1}) from ServiceBus '{2}'.",
                        message.Content.Name, message.Content.ColibriTaskOid, Path);
                    success = true;
                }
                else
                {
                    // A null result means nothing arrived within waitTime, so no callback exists
                    // to dispose the receiver and it is closed here.
                    await serviceBusReceiver.DisposeAsync().ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Could not receive message from ServiceBus '{0}': " + ex, Path);
                // The receiver is still null when CreateReceiver itself threw.
                if (serviceBusReceiver is not null)
                {
                    await serviceBusReceiver.DisposeAsync().ConfigureAwait(false);
                }
                message = null;
                success = false;
            }
            // The message is non-null only when success is true.
            return new Tuple<bool, IMessage>(success, message);
        }

        /// <summary>
        /// A true result means the send completed and was logged. See the note on the send call.
        /// </summary>
        public bool TrySend(IMessage message, CancellationToken ct)
        {
            try
            {
                var brokeredMessage = CreateBrokeredMessage(message);
                var queueClient = OriginalQueueClient.CreateSender(Path);
                // The send is waited for, so failures during the actual send reach the catch
                // block below.
                try
                {
                    Task.Run(() => queueClient.SendMessageAsync(brokeredMessage, ct)).Wait();
                }
                finally
                {
                    // The sender is disposed whether or not the send threw; a failure here also
                    // reaches the outer catch and returns false.
                    Task.Run(() => queueClient.DisposeAsync().AsTask()).Wait();
                }

                log.DebugFormat("Sent BrokeredMessage '{0}' of ColibriTask ({1}) into ServiceBus '{2}'.",
                    message.Content.Name, message.Content.ColibriTaskOid, Path);
                return true;
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Could not write message '{0}' of ColibriTask ({1}) into ServiceBus '{2}': " + ex,
                    message.Content.Name, message.Content.ColibriTaskOid, Path);
                return false;
            }
        }

        /// <summary>
        /// Only the message content is handed to the queue service's factory.
        /// </summary>
        private static ServiceBusMessage CreateBrokeredMessage(IMessage message)
        {
            var brokeredMessage = ServiceBusQueueService.CreateNewBrokeredMessage(message.Content);
            return brokeredMessage;
        }
    }
}
