/*
 * Keeps named in-memory message queues in a static dictionary shared by every instance, and serves
 * them through the IQueueHelper interface. Callers create a queue by name, then fetch a
 * ColibriQueueClient that wraps it. The client is then passed back to the count, size and
 * timestamp queries. Dead-letter and scheduled counts are fixed at zero, and no dead-letter queue
 * is ever produced.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Synchronization;

namespace Selratia.Services.Legacy.ServiceBus;

public class ColibriQueueHelper : IQueueHelper
{
    public ColibriQueueHelper(IColibriLoggerSingleton log)
    {
        this.log = log;
        log.Info("ColibriQueueHelper created. => This means we are working NOT with Microsoft.ServiceBus! Instead, we use the local in-memory queue.");
    }

    /// <summary>
    /// Looks the name up with an exact key match, and wraps the found queue in a new
    /// ColibriQueueClient on every call. An unknown name, or an exception during the lookup, gives
    /// false with a null client.
    /// </summary>
    public bool TryGetQueueClientFromName(out IQueueClient queueClient, string queueName)
    {
        try
        {
            if (MessageQueues.TryGetValue(queueName, out ColibriQueue colibriQueue))
            {
                queueClient = new ColibriQueueClient(queueName, colibriQueue, log);
                return true;
            }
        }
        catch (Exception e)
        {
            log.Error($"Error while getting QueueClient '{queueName}'. Error: {e}.");
        }

        queueClient = null;
        return false;
    }

    /// <summary>
    /// Returns true whether the queue was just added or already existed; false comes only from an
    /// exception, which is logged.
    /// </summary>
    public bool TryCreateQueueFromNameIfNotExist(string queueName)
    {
        try
        {
            // This check runs outside the lock, so two callers racing on a new name can both reach
            // the lock; TryAdd keeps the first queue and both callers return true.
            if (MessageQueues.ContainsKey(queueName))
            {
                return true;
            }

            lock (LockObject)
            {
                MessageQueues.TryAdd(queueName, new ColibriQueue());
            }

            return true;
        }
        catch (Exception e)
        {
            log.Error($"Error while trying to create queue '{queueName}'. Error: {e}.");
            return false;
        }
    }

    /// <summary>
    /// Goes through the client's Path, so a client whose path no longer matches a stored queue
    /// throws ArgumentException instead of returning zero.
    /// </summary>
    public long GetNumMessages(IQueueClient queueClient)
    {
        if (!MessageQueues.ContainsKey(queueClient.Path))
        {
            throw new ArgumentException("Could not find queue for the given QueueClient '" + queueClient.Path + "'.");
        }

        return Convert.ToInt64(MessageQueues[queueClient.Path].Count());
    }

    public long GetNumActiveNumMessages(IQueueClient queueClient)
    {
        return GetNumMessages(queueClient);
    }

    public long GetNumDeadLetterMessageCount(IQueueClient queueClient)
    {
        return 0;
    }

    public long GetNumScheduledMessageCount(IQueueClient queueClient)
    {
        return 0;
    }

    /// <summary>
    /// Returns the CreatedAt of the client object passed in, not a time read from the queue itself.
    /// </summary>
    public DateTime GetLastUpdatedDateTime(IQueueClient queueClient)
    {
        ColibriQueueClient colibriQueueClient = GetColibriQueueClient(queueClient);
        return colibriQueueClient.CreatedAt;
    }

    /// <summary>
    /// Assumes a fixed 200 KiB per message: 3 messages give 3 × 200 × 1024 = 614,400 bytes.
    /// </summary>
    public long GetSizeInBytes(IQueueClient queueClient)
    {
        return GetNumMessages(queueClient) * 200L * 1024L;
    }

    public IDictionary<string, object> CreateProperties(string name, string id, string issuer, string machineName, string currentManagedThreadId, Guid colibriTaskOid, Guid nodeId, Guid nodeTaskId, DateTime nodeCreationDate)
    {
        return ServiceBusQueueHelper.CreateProperties(name, id, issuer, machineName, currentManagedThreadId, colibriTaskOid, nodeId, nodeTaskId, nodeCreationDate);
    }

    /// <summary>
    /// Always fails with a null client, so callers that need a dead-letter queue stop at this
    /// point.
    /// </summary>
    public bool TryCreateDeadLetterQueue(out IQueueClient deadLetterQueueClient, IQueueClient queueClient)
    {
        deadLetterQueueClient = null;
        return false;
    }

    private static string FormatDeadLetterPath(string path)
    {
        return path + "//$deadletterqueue";
    }

    /// <summary>
    /// A null client raises ArgumentException, and a client of any other IQueueClient type raises a
    /// plain Exception.
    /// </summary>
    private ColibriQueueClient GetColibriQueueClient(IQueueClient queueClient)
    {
        if (queueClient == null)
        {
            throw new ArgumentException("Error: queueClient was null.");
        }

        if (queueClient is not ColibriQueueClient colibriQueueClient)
        {
            throw new Exception("Error: The given IQueueClient is not a ColibriQueueClient!");
        }

        return colibriQueueClient;
    }

    /// <summary>
    /// Static, so all ColibriQueueHelper instances in the process see the same set of queues; only
    /// inserts take LockObject.
    /// </summary>
    private static readonly Dictionary<string, ColibriQueue> MessageQueues = new();
    private static readonly LockObject LockObject = new();

    private readonly IColibriLoggerSingleton log;
}
