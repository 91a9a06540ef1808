/*
 * Removes messages from an IQueueClient. One method removes those of one task Guid within a given
 * lifetime; the other removes all messages through a caller-supplied async message handler.
 */
using System.Threading.Tasks;
using System.Threading;
using System;

namespace Selratia.Domain.Interfaces.Services;

public interface IQueueOfficer
{
    Task DeleteMessagesOfTaskAsync(IQueueClient queueClient, Guid colibriTaskOid, TimeSpan lifeTime, CancellationToken ct);

    void DeleteAllMessagesInQueue(IQueueClient queueClient,
        Func<IMessage, CancellationToken, Task> messageHandle, CancellationToken ct);
}
