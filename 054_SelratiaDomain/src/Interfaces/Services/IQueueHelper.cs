/*
 * Declares queue housekeeping around IQueueClient. It resolves or creates a queue by name, reads a
 * queue's message counts, size and last-update time, builds a message property dictionary from
 * sender and task identifiers, and derives a dead-letter client from an existing one. The Try
 * methods return a bool and hand the client out through an out parameter.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Services;

public interface IQueueHelper
{
    bool TryGetQueueClientFromName(out IQueueClient queueClient, string queueName);
    bool TryCreateQueueFromNameIfNotExist(string queueName);
    long GetNumMessages(IQueueClient queueClient);
    long GetNumActiveNumMessages(IQueueClient queueClient);
    long GetNumScheduledMessageCount(IQueueClient queueClient);
    DateTime GetLastUpdatedDateTime(IQueueClient queueClient);
    long GetSizeInBytes(IQueueClient queueClient);
    IDictionary<string, object> CreateProperties(string name, string id, string issuer, string machineName,
        string currentManagedThreadId, Guid colibriTaskOid, Guid nodeId, Guid nodeTaskId, DateTime nodeCreationDate);
    bool TryCreateDeadLetterQueue(out IQueueClient deadLetterQueueClient, IQueueClient queueClient);
}
