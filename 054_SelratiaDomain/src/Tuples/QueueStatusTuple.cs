/*
 * An immutable snapshot of a message queue's counts, its size in bytes and the time it was last
 * updated. Every value is nullable, so a count that was not reported stays null instead of reading
 * as zero.
 */
namespace Selratia.Domain.Tuples;

public class QueueStatusTuple
{
    public QueueStatusTuple(long? numMsg, long? numActiveMessageCount, long? numDeadLetterMessages, long? numScheduledMessageCount, long? queueSizeInBytes, DateTime? updatedAt)
    {
        NumMsg = numMsg;
        NumActiveMessageCount = numActiveMessageCount;
        NumDeadLetterMessages = numDeadLetterMessages;
        NumScheduledMessageCount = numScheduledMessageCount;
        QueueSizeInBytes = queueSizeInBytes;
        UpdatedAt = updatedAt;
    }

    public long? NumMsg { get; }
    public long? NumActiveMessageCount { get; }
    public long? NumDeadLetterMessages { get; }
    public long? NumScheduledMessageCount { get; }
    public long? QueueSizeInBytes { get; }
    public DateTime? UpdatedAt { get; }

    /// <summary>
    /// Lets callers write var (msg, active, dead, scheduled, bytes, at) = status; the out
    /// parameters follow the constructor's order.
    /// </summary>
    public void Deconstruct(out long? numMsg, out long? numActiveMessageCount, out long? numDeadLetterMessages, out long? numScheduledMessageCount, out long? queueSizeInBytes, out DateTime? updatedAt)
    {
        numMsg = NumMsg;
        numActiveMessageCount = NumActiveMessageCount;
        numDeadLetterMessages = NumDeadLetterMessages;
        numScheduledMessageCount = NumScheduledMessageCount;
        queueSizeInBytes = QueueSizeInBytes;
        updatedAt = UpdatedAt;
    }
}
