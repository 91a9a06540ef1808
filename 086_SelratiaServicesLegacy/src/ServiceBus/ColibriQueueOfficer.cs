/*
 * Applies queue-wide deletions to in-memory queues. Each call first checks that the given client
 * is a ColibriQueueClient, then hands the work to that client.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Legacy.ServiceBus;

public class ColibriQueueOfficer : IQueueOfficer
{
    public ColibriQueueOfficer(IColibriLoggerSingleton log)
    {
        log.Info("ColibriQueueOfficer created. => This means we are working without Microsoft.ServiceBus!");
    }

    /// <summary>
    /// Task.Run moves the removal onto the thread pool, so the returned task completes when the
    /// client's RemoveMessagesOfACertainTask returns.
    /// </summary>
    public Task DeleteMessagesOfTaskAsync(IQueueClient queueClient, Guid colibriTaskOid, TimeSpan lifeTime, CancellationToken ct)
    {
        ColibriQueueClient colibriQueueClient = GetColibriQueueClient(queueClient);
        return Task.Run(() => colibriQueueClient.RemoveMessagesOfACertainTask(colibriTaskOid, ct));
    }

    /// <summary>
    /// Runs synchronously on the caller's thread, and passes messageHandle through to the client
    /// unchanged.
    /// </summary>
    public void DeleteAllMessagesInQueue(IQueueClient queueClient, Func<IMessage, CancellationToken, Task> messageHandle, CancellationToken ct)
    {
        ColibriQueueClient colibriQueueClient = GetColibriQueueClient(queueClient);
        colibriQueueClient.DeleteAllMessages(messageHandle, ct);
    }

    /// <summary>
    /// Any other IQueueClient type throws here.
    /// </summary>
    private static ColibriQueueClient GetColibriQueueClient(IQueueClient queueClient)
    {
        if (queueClient is not ColibriQueueClient colibriQueueClient)
        {
            throw new Exception("We are working in ColibriQueueOfficer and this means that the given IQueueClient should be a ColibriQueueClient. We've found something else, this probably means there is something wrong with the DI Bindings.");
        }

        return colibriQueueClient;
    }
}
