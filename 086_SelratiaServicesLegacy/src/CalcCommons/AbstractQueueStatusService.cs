using System;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Framework.Time;
using Selratia.Framework;

namespace Selratia.Services.Legacy.CalcCommons;

/// <summary>Abstract Queue Service.</summary>
/// <seealso cref="Domain.Interfaces.Services.IQueueStatusService" />
public abstract class AbstractQueueStatusService
    : IQueueStatusService
{
    /// <summary>The maximum error count.</summary>
    protected const int MaxErrorCount = 1000;

    /// <summary>The interval between two checks of the queue status.</summary>
    private static readonly TimeSpan updateInterval = TimeSpan.FromSeconds(19);

    /// <summary>The log.</summary>
    protected readonly IColibriLoggerSingleton Log;
    /// <summary>The queue helper.</summary>
    protected readonly IQueueHelper QueueHelper;
    /// <summary>The serialization service.</summary>
    protected readonly ISerializationService SerializationService;
    /// <summary>The status repository.</summary>
    protected readonly IStatusRepository StatusRepository;
    /// <summary>The date/time service.</summary>
    protected readonly IDateTimeService DateTimeService;
    /// <summary>The queue status keeper.</summary>
    protected readonly QueueStatusKeeper queueStatusKeeper;

    /// <summary>Initializes a new instance of the <see cref="AbstractQueueStatusService" /> class.</summary>
    /// <param name="log">The log.</param>
    /// <param name="statusRepository">The status repository.</param>
    /// <param name="queueHelper">The queue helper.</param>
    /// <param name="serializationService">The serialization service.</param>
    /// <param name="dateTimeService">The date/time service.</param>
    /// <param name="queueStatusKeeper">The queue status keeper.</param>
    protected AbstractQueueStatusService(
        IColibriLoggerSingleton log,
        IStatusRepository statusRepository,
        IQueueHelper queueHelper,
        ISerializationService serializationService,
        IDateTimeService dateTimeService,
        QueueStatusKeeper queueStatusKeeper)
    {
        this.Log = log;
        this.QueueHelper = queueHelper;
        this.SerializationService = serializationService;
        this.DateTimeService = dateTimeService;
        this.queueStatusKeeper = queueStatusKeeper;
        this.StatusRepository = statusRepository;
    }

    /// <summary>Gets or sets the error count.</summary>
    protected int ErrorCount
    {
        // The count is kept in the shared keeper, not in this instance, so it outlives any one
        // service object.
        get => this.queueStatusKeeper.ErrorCount;
        set => this.queueStatusKeeper.ErrorCount = value;
    }

    /// <summary>Watches a request queue status.</summary>
    /// <param name="queueClient">The queue client.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    public async Task WatchRequestQueueStatusAsync(IQueueClient queueClient, CancellationToken cancellationToken)
    {
        await this.WatchQueueStatusAsync(
                queueClient,
                cancellationToken,
                QueueStatusPrivate.RequestQueue)
            .ConfigureAwait(false);
    }

    /// <summary>Watches a answer queue status.</summary>
    /// <param name="queueClient">The queue client.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    public async Task WatchAnswerQueueStatusAsync(IQueueClient queueClient, CancellationToken cancellationToken)
    {
        await this.WatchQueueStatusAsync(
                queueClient,
                cancellationToken,
                QueueStatusPrivate.AnswerQueue)
            .ConfigureAwait(false);
    }

    /// <summary>Reads a request queue status asynchronous.</summary>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>Queue Status Tuple that contains the latest number of active messages and the created date/time.</returns>
    public async Task<QueueStatusTuple> ReadRequestQueueStatusAsync(CancellationToken cancellationToken)
    {
        return await this.ReadQueueStatusAsync(cancellationToken, QueueStatusPrivate.RequestQueue)
            .ConfigureAwait(false);
    }

    /// <summary>Reads a answer queue status asynchronous.</summary>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>Queue Status Tuple that contains the latest number of active messages and the created date/time.</returns>
    public async Task<QueueStatusTuple> ReadAnswerQueueStatusAsync(CancellationToken cancellationToken)
    {
        return await this.ReadQueueStatusAsync(cancellationToken, QueueStatusPrivate.AnswerQueue)
            .ConfigureAwait(false);
    }

    /// <summary>Watches the queue status.</summary>
    /// <param name="queueClient">The queue client.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <param name="queueStatusPrivate">The queue status private: Request or Answer.</param>
    protected async Task WatchQueueStatusAsync(
        IQueueClient queueClient,
        CancellationToken cancellationToken,
        QueueStatusPrivate queueStatusPrivate)
    {
        // Checks cancellation before each round; a cancelled wait then ends the loop on the next
        // pass or throws, depending on SleepService.
        while (true)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                this.Log.Info("Shutdown requested.");
                return;
            }

            // Each check is awaited before the sleep starts, so a slow check makes the time
            // between rounds longer.
            await this.InternalWatchQueueStatusAsync(
                    queueClient,
                    cancellationToken,
                    queueStatusPrivate)
                .ConfigureAwait(false);
            await SleepService.WaitAsync(updateInterval, cancellationToken).ConfigureAwait(false);
        }
    }

    /// <summary>Watches the queue status.</summary>
    /// <param name="queueClient">The queue client.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <param name="queueStatusPrivate">The queue status private: Request or Answer.</param>
    protected abstract Task InternalWatchQueueStatusAsync(
        IQueueClient queueClient,
        CancellationToken cancellationToken,
        QueueStatusPrivate queueStatusPrivate);

    /// <summary>Reads a request queue status asynchronous.</summary>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <param name="queueStatusPrivate">The queue status private: Request or Answer.</param>
    /// <returns>Queue Status Tuple that contains the latest number of active messages and the created date/time.</returns>
    protected async Task<QueueStatusTuple> ReadQueueStatusAsync(
        CancellationToken cancellationToken,
        QueueStatusPrivate queueStatusPrivate)
    {
        return await this.InternalReadQueueStatusAsync(cancellationToken, queueStatusPrivate).ConfigureAwait(false);
    }

    /// <summary>Reads a request queue status asynchronous.</summary>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <param name="queueStatusPrivate">The queue status private: Request or Answer.</param>
    /// <returns>Queue Status Tuple that contains the latest number of active messages and the created date/time.</returns>
    protected abstract Task<QueueStatusTuple> InternalReadQueueStatusAsync(
        CancellationToken cancellationToken,
        QueueStatusPrivate queueStatusPrivate);

    /// <summary>Gets the long value by parsing the StatusValue.</summary>
    /// <param name="status">The status.</param>
    /// <returns>The value, or null if it cannot be parsed.</returns>
    protected long? GetLongFromString(Status status)
    {
        try
        {
            // Convert.ToInt64 turns a null value into 0; text that is not a number is logged and
            // gives null.
            return Convert.ToInt64(status.StatusValue);
        }
        catch (Exception exception)
        {
            this.Log.Debug("Could not read Integer from Status.", exception);
            return null;
        }
    }

    /// <summary>
    /// Tells subclasses which of the two queues a call is about.
    /// </summary>
    protected enum QueueStatusPrivate
    {
        RequestQueue,
        AnswerQueue
    }
}
