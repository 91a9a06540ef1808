using System;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Legacy.CalcNetMq;

/// <summary>
/// Queue housekeeping for in-process queues.
/// </summary>
public class NetMqQueueOfficer : IQueueOfficer
{
    /// <summary>Does nothing; messages of a task are not removed from in-process queues.</summary>
    /// <param name="queueClient">The queue client.</param>
    /// <param name="colibriTaskOid">The Colibri task identifier.</param>
    /// <param name="lifeTime">timeout.</param>
    /// <param name="ct">Cancellation token.</param>
    /// <returns>Task (async).</returns>
    public Task DeleteMessagesOfTaskAsync(IQueueClient queueClient, Guid colibriTaskOid, TimeSpan lifeTime, CancellationToken ct)
    {
        return Task.CompletedTask;
    }

    /// <summary>Drains the queue in the background for up to 30 minutes.</summary>
    /// <param name="queueClient">The queue client.</param>
    /// <param name="messageHandle">The message handle.</param>
    /// <param name="ct">Cancellation token.</param>
    public void DeleteAllMessagesInQueue(
        IQueueClient queueClient,
        Func<IMessage, CancellationToken, Task> messageHandle,
        CancellationToken ct)
    {
        // Returns at once; ct stops the drain task from starting and also ends the loop once it runs.
        Task.Run(
            () =>
            {
                // The loop stops after the 30-minute timeout or when ct is cancelled; messageHandle is never called.
                using var tokenSource = CancellationTokenSource.CreateLinkedTokenSource(ct);
                tokenSource.CancelAfter(TimeSpan.FromMinutes(30.0));
                var source = tokenSource.Token;
                while (!source.IsCancellationRequested)
                {
                    // Each call blocks for up to 200 ms and discards whatever message it receives.
                    _ = queueClient.TryReceiveAsync(
                        TimeSpan.FromMilliseconds(200L),
                        source);
                }
            },
            ct);
    }
}
