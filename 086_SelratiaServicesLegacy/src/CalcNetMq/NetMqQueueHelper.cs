using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;

using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Interfaces.Services;
using Selratia.Services.Legacy.ServiceBus;

using NetMQ;
using NetMQ.Sockets;

namespace Selratia.Services.Legacy.CalcNetMq;

/// <summary>
/// Keeps every queue in one static map shared by all helper instances, so a queue created by one
/// helper can be found by any other in the process.
/// </summary>
public class NetMqQueueHelper : IQueueHelper
{
    /// <summary>
    /// Keyed by queue name; entries are never removed here, so their sockets stay open for the
    /// process lifetime.
    /// </summary>
    private static readonly ConcurrentDictionary<string, NetMqQueueClient.NetMqTuple> Dictionary = new();

    private readonly IColibriLoggerSingleton log;
    private readonly ISerializationService serializationService;
    private readonly IDateTimeAdapter dateTimeAdapter;

    public NetMqQueueHelper(
        IColibriLoggerSingleton log,
        ISerializationService serializationService,
        IDateTimeAdapter dateTimeAdapter)
    {
        this.log = log;
        this.serializationService = serializationService;
        this.dateTimeAdapter = dateTimeAdapter;
        this.log.Info("Created a NetMQ queue helper - this means we are in the local worker process case.");
    }

    /// <summary>Gets a queue client for a needed queue.</summary>
    /// <param name="queueClient">User queue client.</param>
    /// <param name="queueName">The queue name.</param>
    /// <returns>Boolean value that indicates if queue name exists.</returns>
    public bool TryGetQueueClientFromName(out IQueueClient queueClient, string queueName)
    {
        try
        {
            // An unknown name gives false and a null client; the queue is not created on demand.
            if (!Dictionary.TryGetValue(queueName, out var netMqTuple))
            {
                queueClient = null;
                return false;
            }

            // A fresh wrapper is created on each call, but it uses the shared sockets of the
            // stored pair.
            queueClient = new NetMqQueueClient(
                netMqTuple,
                this.serializationService,
                this.log);
            return true;
        }
        catch (Exception exception)
        {
            this.log.ErrorFormat(
                "Could not get queue client for '{0}'. Error: '{1}'.",
                queueName,
                exception);
            queueClient = null;
            return false;
        }
    }

    /// <summary>Tries to create a queue with a given name if it does not already exist.</summary>
    /// <param name="queueName">The name that the new queue has.</param>
    /// <returns>A boolean value that indicates if action was successfull or not.</returns>
    public bool TryCreateQueueFromNameIfNotExist(string queueName)
    {
        try
        {
            this.log.DebugFormat("Trying to create a queue with name '{0}'.", queueName);

            // An existing name counts as success without creating new sockets.
            if (Dictionary.ContainsKey(queueName))
            {
                return true;
            }

            // The send socket binds and the receive socket connects to the same inproc address, so
            // both ends belong to this process.
            var sendSocket = new PairSocket();
            var receiveSocket = new PairSocket();
            // Binding an address that is already bound throws, which the catch turns into false.
            sendSocket.Bind($"inproc://{queueName}");
            receiveSocket.Connect($"inproc://{queueName}");

            var dicTuple = new NetMqQueueClient.NetMqTuple(queueName, sendSocket, receiveSocket);
            this.log.InfoFormat("Created a queue with name '{0}'.", queueName);

            // If another thread added the name first, this returns false and the sockets just
            // created are neither stored nor disposed.
            return Dictionary.TryAdd(queueName, dicTuple);
        }
        catch (Exception exception)
        {
            this.log.Error("Could not create queue", exception);
            return false;
        }
    }

    /// <summary>Gets the count of messages currently stored in the queue.</summary>
    /// <param name="queueClient">The user topic/queue client.</param>
    /// <returns>Number of messages.</returns>
    public long GetNumMessages(IQueueClient queueClient)
    {
        // In-process queues report no counts; these getters always return zero.
        return 0L;
    }

    /// <summary>Gets the count of active messages currently stored in the queue.</summary>
    /// <param name="queueClient">The user topic/queue client.</param>
    /// <returns>Number of active messages.</returns>
    public long GetNumActiveNumMessages(IQueueClient queueClient)
    {
        return 0L;
    }

    /// <summary>Gets the count of dead letter messages currently stored in the queue.</summary>
    /// <param name="queueClient">The user topic/queue client.</param>
    /// <returns>Number of dead letter messages.</returns>
    public long GetNumDeadLetterMessageCount(IQueueClient queueClient)
    {
        return 0L;
    }

    /// <summary>Gets the count of scheduled messages currently stored in the queue.</summary>
    /// <param name="queueClient">The user topic/queue client.</param>
    /// <returns>Number of scheduled messages.</returns>
    public long GetNumScheduledMessageCount(IQueueClient queueClient)
    {
        return 0L;
    }

    /// <summary>Gets the last updated date time.</summary>
    /// <param name="queueClient">The queue client.</param>
    /// <returns>DateTime with last operation on queue.</returns>
    public DateTime GetLastUpdatedDateTime(IQueueClient queueClient)
    {
        // No last-update time is tracked, so the current UTC time is reported.
        return this.dateTimeAdapter.UtcNow;
    }

    /// <summary>Gets the size of the queue/topic currently stored in the queue.</summary>
    /// <param name="queueClient">The user topic/queue client.</param>
    /// <returns>Number in bytes.</returns>
    public long GetSizeInBytes(IQueueClient queueClient)
    {
        return 0L;
    }

    public IDictionary<string, object> CreateProperties(
        string name,
        string id,
        string issuer,
        string machineName,
        string currentManagedThreadId,
        System.Guid colibriTaskOid,
        System.Guid nodeId,
        System.Guid nodeTaskId,
        DateTime nodeCreationDate)
    {
        // Uses the same property layout as the service-bus helper, so content readers see
        // identical keys.
        return ServiceBusQueueHelper.CreateProperties(
            name,
            id,
            issuer,
            machineName,
            currentManagedThreadId,
            colibriTaskOid,
            nodeId,
            nodeTaskId,
            nodeCreationDate);
    }

    /// <summary>
    /// In-process queues have no dead-letter queue; this always fails with a null client.
    /// </summary>
    public bool TryCreateDeadLetterQueue(out IQueueClient deadLetterQueueClient, IQueueClient queueClient)
    {
        deadLetterQueueClient = null;
        return false;
    }

    /// <summary>
    /// Shuts down NetMQ for the whole process; block decides whether to wait for pending work.
    /// </summary>
    public static void CleanUp(bool block)
    {
        NetMQConfig.Cleanup(block);
    }
}
