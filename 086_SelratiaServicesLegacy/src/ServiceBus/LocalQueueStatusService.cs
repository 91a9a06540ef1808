/*
 * Stores the latest status snapshot of the request queue and of the answer queue in static fields.
 * The watch method fills them from IQueueHelper counts, and the read method copies them out. A
 * single static semaphore serializes every read and write, across all instances.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Services.Legacy.CalcCommons;
using QueueStatusKeeper = Selratia.Services.Legacy.CalcCommons.QueueStatusKeeper;

namespace Selratia.Services.Legacy.ServiceBus;

public class LocalQueueStatusService : AbstractQueueStatusService, ILocalQueueStatusService
{
    /// <summary>
    /// An initial count of 1 makes this a mutex shared by both methods in every instance, so
    /// readers never see a snapshot while it is replaced.
    /// </summary>
    private static readonly SemaphoreSlim SemaphoreSlimForQueueStatus = new(1, 1);

    /// <summary>
    /// All six values stay null until the first watch for that queue completes.
    /// </summary>
    private static QueueStatusTuple requestQueueStatusTuple = new(null, null, null, null, null, null);
    private static QueueStatusTuple answerQueueStatusTuple = new(null, null, null, null, null, null);

    public LocalQueueStatusService(IColibriLoggerSingleton log, IStatusRepository statusRepository, IQueueHelper queueHelper, ISerializationService serializationService, IDateTimeService dateTimeService, QueueStatusKeeper queueStatusKeeper)
        : base(log, statusRepository, queueHelper, serializationService, dateTimeService, queueStatusKeeper) { }

    protected override async Task InternalWatchQueueStatusAsync(IQueueClient queueClient, CancellationToken cancellationToken, QueueStatusPrivate queueStatusPrivate)
    {
        bool waitSuccess = false;
        try
        {
            // Waits with no time limit, so only cancellation ends the wait. If cancellation
            // throws, waitSuccess stays false and the finally block does not release a slot it
            // never took.
            waitSuccess = await SemaphoreSlimForQueueStatus.WaitAsync(-1, cancellationToken).ConfigureAwait(false);

            long numMessages = QueueHelper.GetNumMessages(queueClient);
            long numActiveMessages = QueueHelper.GetNumActiveNumMessages(queueClient);
            // Fixed at -1 rather than taken from the helper.
            long deadLetterMessages = -1;
            long numScheduledMessage = QueueHelper.GetNumScheduledMessageCount(queueClient);
            long sizeInBytes = QueueHelper.GetSizeInBytes(queueClient);
            var updatedAt = QueueHelper.GetLastUpdatedDateTime(queueClient);

            // The counts are taken one after another, without a lock on the queue, so messages can
            // arrive between the calls and the values may not match exactly.
            QueueStatusTuple currentQueueStatus = new(numMessages, numActiveMessages, deadLetterMessages, numScheduledMessage, sizeInBytes, updatedAt);

            // Only the two known queue kinds are stored; any other value throws while the
            // semaphore is held, and the finally block still releases it.
            switch (queueStatusPrivate) {
                case QueueStatusPrivate.RequestQueue: requestQueueStatusTuple = currentQueueStatus; break;
                case QueueStatusPrivate.AnswerQueue: answerQueueStatusTuple = currentQueueStatus; break;
                default: throw new ArgumentOutOfRangeException(nameof(queueStatusPrivate), queueStatusPrivate, null);
            }
        }
        finally
        {
            if (waitSuccess)
            {
                SemaphoreSlimForQueueStatus.Release();
            }
        }
    }

    /// <summary>
    /// Uses the same semaphore as the watch method, so a read waits until any update in progress
    /// has finished.
    /// </summary>
    protected override async Task<QueueStatusTuple> InternalReadQueueStatusAsync(CancellationToken cancellationToken, QueueStatusPrivate queueStatusPrivate)
    {
        bool waitSuccess = false;
        try
        {
            waitSuccess = await SemaphoreSlimForQueueStatus.WaitAsync(-1, cancellationToken).ConfigureAwait(false);

            {
                var (numMsg, numActiveMessageCount, numDeadLetterMessages, numScheduledMessageCount, queueSizeInBytes, updateAt) = queueStatusPrivate switch {
                    QueueStatusPrivate.RequestQueue => requestQueueStatusTuple,
                    QueueStatusPrivate.AnswerQueue => answerQueueStatusTuple,
                    _ => throw new ArgumentOutOfRangeException(nameof(queueStatusPrivate), queueStatusPrivate, null),
                };

                // A new tuple is built from the stored values, and the release runs in the finally
                // block after this return value is computed.
                return new QueueStatusTuple(numMsg, numActiveMessageCount, numDeadLetterMessages, numScheduledMessageCount, queueSizeInBytes, updateAt);
            }
        }
        finally
        {
            if (waitSuccess)
            {
                SemaphoreSlimForQueueStatus.Release();
            }
        }
    }
}
