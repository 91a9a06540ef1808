/*
 * Removes messages from a Service Bus queue, either only those of one calculation task or every
 * message in the queue. Both paths first require the given IQueueClient to be a
 * ServiceBusQueueClient, so they can reach its underlying ServiceBusClient through
 * OriginalQueueClient and create receivers on the queue path. Per-task deletion is asynchronous
 * and runs repeated rounds, sleeping 15 seconds between them, until its lifetime elapses or
 * cancellation is seen. Queue-wide deletion blocks on each async call and hands every message to a
 * caller-supplied handler before completing it. Task ownership is read from the
 * BatchCalculationColibriTaskOidProperty application property that the queue helper and queue
 * service write.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Time;
using Azure.Messaging.ServiceBus;

#pragma warning disable IDE0060

namespace Selratia.Services.Legacy.ServiceBus
{
    public class ServiceBusQueueOfficer : IQueueOfficer
    {
        private readonly IColibriLoggerSingleton log;

        private readonly IQueueHelper queueHelper;

        /// <summary>
        /// Pause between rounds of DeleteMessagesOfTaskAsync, taken after every round, including
        /// failed ones.
        /// </summary>
        private readonly TimeSpan sleepTime = TimeSpan.FromSeconds(15);

        /// <summary>
        /// How long a single receive waits for a message. A receive that gets nothing in this time
        /// returns null, which both deletion loops treat as the end of what they can reach.
        /// </summary>
        private readonly TimeSpan receiveWaitTime = TimeSpan.FromMilliseconds(500);

        public ServiceBusQueueOfficer(IColibriLoggerSingleton log, IQueueHelper queueHelper)
        {
            this.log = log;
            this.queueHelper = queueHelper;

            this.log.Info("ServiceBusOfficer created.");
        }

        /// <summary>
        /// Keeps deleting in rounds until lifeTime has passed since the start, so messages of the
        /// task that arrive later are also removed; a zero lifeTime runs no round. Cancellation is
        /// checked at the top of each round and before every receive, and it returns without
        /// writing the final log line.
        /// </summary>
        public async Task DeleteMessagesOfTaskAsync(IQueueClient queueClient, Guid colibriTaskOid, TimeSpan lifeTime,
            System.Threading.CancellationToken ct)
        {
            var timeStarted = DateTime.UtcNow;
            ServiceBusQueueClient mcsbq = GetServiceBusQueueClient(queueClient);

            this.log.DebugFormat("Started to delete all messages of Task '{0}' in queue '{1}'.", colibriTaskOid,
                queueClient.Path);
            while (DateTime.UtcNow - timeStarted < lifeTime)
            {
                if (ct.IsCancellationRequested)
                {
                    this.log.Debug("Cancellation requested.");
                    return;
                }
                try
                {
                    // One receiver per round: a message of another task stays locked to it until the
                    // round ends, so the next receive reaches the messages behind it instead of
                    // taking the same one again, and each is received at most once per round.
                    await using var receiver = mcsbq.OriginalQueueClient.CreateReceiver(queueClient.Path);
                    // A peek changes no message: the round receives only up to the last queued
                    // message of the task, and nothing when the task has none queued.
                    var lastSequenceNumberOfTask = -1L;
                    IReadOnlyList<ServiceBusReceivedMessage> peekedMessages;
                    while ((peekedMessages = await receiver.PeekMessagesAsync(100, null, ct)).Count > 0)
                    {
                        // Peeking without a start sequence number continues after the last peeked
                        // message, so the loop walks the whole queue in batches of 100.
                        // DefaultIfEmpty carries the running result over batches with no match:
                        // with task messages at 5 and 40 in the first batch and none in the
                        // second, the value becomes 40 and stays 40. Messages whose property is
                        // missing or is not a Guid are skipped here.
                        lastSequenceNumberOfTask = peekedMessages
                            .Where(m => m.ApplicationProperties.TryGetValue("BatchCalculationColibriTaskOidProperty", out var oid) && Guid.TryParse(Convert.ToString(oid), out var oidOfMsg) && oidOfMsg == colibriTaskOid)
                            .Select(m => m.SequenceNumber).DefaultIfEmpty(lastSequenceNumberOfTask).Max();
                    }

                    var messagesOfOtherTasks = new List<ServiceBusReceivedMessage>();
                    // Runs only when the peek found a message of the task, and also stops if the
                    // lifetime runs out in the middle of a round.
                    while (lastSequenceNumberOfTask >= 0 && DateTime.UtcNow - timeStarted < lifeTime)
                    {
                        if (ct.IsCancellationRequested)
                        {
                            this.log.Debug("Cancellation requested.");
                            return;
                        }
                        var brokeredMessage = await receiver.ReceiveMessageAsync(receiveWaitTime, ct);
                        if (brokeredMessage != null)
                        {
                            // Unlike the peek, this indexer and Guid.Parse throw for a message
                            // without the property or with a non-Guid value. The exception ends
                            // the round through the catch below.
                            var colibriTaskOidStrFromMsg =
                                Convert.ToString(brokeredMessage.ApplicationProperties["BatchCalculationColibriTaskOidProperty"]) ?? "";
                            Guid taskOidOfMsg = Guid.Parse(colibriTaskOidStrFromMsg);

                            if (colibriTaskOid != taskOidOfMsg)
                            {
                                // Messages of other tasks are held until the round ends, then
                                // abandoned, not completed, so they stay in the queue for their owners.
                                messagesOfOtherTasks.Add(brokeredMessage);
                            }
                            else
                            {
                                // Completing removes the message from the queue for good.
                                await receiver.CompleteMessageAsync(brokeredMessage, ct);

                                this.log.DebugFormat(
                                    "brokeredMessage with sequence number '{0}' and MessageID '{1}' of ColibriTaskOid '{2}' deleted.",
                                    brokeredMessage.SequenceNumber, brokeredMessage.MessageId,
                                    taskOidOfMsg);
                            }
                        }

                        // Ends the round when nothing arrives within the receive wait or when the
                        // last known message of the task has been reached. With a last sequence
                        // number of 40, receiving 40 completes it and stops, so task messages
                        // queued after the peek wait for the next round.
                        if (brokeredMessage == null || brokeredMessage.SequenceNumber >= lastSequenceNumberOfTask)
                        {
                            break;
                        }
                    }

                    // Releases the held locks so these messages can be received again right away.
                    foreach (var messageOfOtherTask in messagesOfOtherTasks)
                    {
                        await receiver.AbandonMessageAsync(messageOfOtherTask, null, ct);
                    }
                }
                catch (Exception ex)
                {
                    // Errors do not stop the loop. After logging, the method still sleeps and
                    // starts another round while lifetime remains.
                    this.log.Error($"Error during deletion of brokered messages: '{ex}'");
                }
                await Selratia.Framework.Time.SleepService.WaitAsync(sleepTime, ct).ConfigureAwait(false);
                this.log.DebugFormat("Finished a roundtrip deleting brokeredMessages of ColibriTask '{0}' in queue '{1}'.",
                    colibriTaskOid, queueClient.Path);
            }
            this.log.DebugFormat("Stopped deleting brokeredMessages of ColibriTask '{0}' in queue '{1}'.", colibriTaskOid,
                queueClient.Path);
        }

        /// <summary>
        /// Blocks the caller. Each iteration opens its own receiver, receives one message, hands it
        /// to messageHandle, completes it, and disposes the receiver in the finally. A null receive
        /// ends the loop even if the queue count says messages remain; any other error is logged
        /// before the count is checked again.
        /// </summary>
        public void DeleteAllMessagesInQueue(IQueueClient queueClient, Func<IMessage, System.Threading.CancellationToken, Task> messageHandle, System.Threading.CancellationToken ct)
        {
            var mcsbq = GetServiceBusQueueClient(queueClient);
            while (IsNotEmpty(queueClient))
            {
                try
                {
                    if (ct.IsCancellationRequested)
                    {
                        this.log.Debug("Cancellation requested.");
                        return;
                    }
                    
                    // A new receiver for each message, disposed in the finally below whatever the
                    // outcome of the handling.
                    var receiver = mcsbq.OriginalQueueClient.CreateReceiver(queueClient.Path);


                    try
                    {
                    var brokeredMessage = Task.Run(() => receiver.ReceiveMessageAsync(receiveWaitTime, ct)).Result;
                    if (brokeredMessage == null)
                    {
                        this.log.Debug("brokeredMessage==null");
                        break;
                    }
                    // The wrapper gives the handler complete and abandon callbacks bound to this
                    // receiver and message, and exposes the properties as a copied dictionary and
                    // the body as a string.
                    IMessage queueMsg = new MyServiceBusMessage(
                        (IDictionary<string, object>)brokeredMessage.ApplicationProperties.ToDictionary(i => i.Key, j => j.Value), brokeredMessage.Body.ToString(),
                        brokeredMessage.MessageId, () =>
                            {
                                Task.Run(() => receiver.CompleteMessageAsync(brokeredMessage, ct))
                                    .Wait();
                                return;
                            },
                        () =>
                            {
                                Task.Run(() => receiver.AbandonMessageAsync(brokeredMessage, null, ct))
                                    .Wait();
                                return;
                            });

                    // The returned task is awaited; a handler failure is logged and the message is
                    // still completed below.
                    try
                    {
                        Task.Run(() => messageHandle(queueMsg, ct)).Wait();
                    }
                    catch (Exception handlerEx)
                    {
                        this.log.Warn("Error in message handler: ", handlerEx);
                    }

                    Task.Run(() => receiver.CompleteMessageAsync(brokeredMessage, ct))
                        .Wait();
                    this.log.DebugFormat("brokeredMessage with seq no. '{0}' and Properties '{1}' deleted",
                        brokeredMessage.SequenceNumber,
                        brokeredMessage.ApplicationProperties.ToArray());
                    }
                    finally
                    {
                        Task.Run(() => receiver.DisposeAsync().AsTask()).Wait();
                    }
                }
                catch (Exception ex)
                {
                    this.log.Warn("Error while deleting ServiceBus messages: ", ex);
                }
            }
            this.log.DebugFormat("Finished deleting all brokeredMessages in queue '{0}'.", queueClient.Path);
        }

        /// <summary>
        /// Null gives an ArgumentException. Any other IQueueClient implementation is logged and
        /// gives a plain Exception, since only ServiceBusQueueClient exposes the ServiceBusClient
        /// the receivers need.
        /// </summary>
        private ServiceBusQueueClient GetServiceBusQueueClient(IQueueClient? queueClient)
        {
            if (queueClient == null)
            {
                throw new ArgumentException("Error: queueClient is null!");
            }

            if (queueClient is ServiceBusQueueClient msbq)
            {
                return msbq;
            }

            log.ErrorFormat("Error: The given IQueueClient is not a ServiceBusQueueClient.");
            throw new Exception("Error: The given IQueueClient is not a ServiceBusQueueClient.");
        }

        private bool IsNotEmpty(IQueueClient queueClient)
        {
            // Any nonzero count, negative values included, counts as not empty. With a helper that
            // cannot report a count, the loop therefore ends only through a null receive or
            // cancellation.
            return queueHelper.GetNumActiveNumMessages(queueClient) != 0;
        }
    }
}
