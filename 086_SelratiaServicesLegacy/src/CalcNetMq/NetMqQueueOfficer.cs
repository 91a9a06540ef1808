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
        // Returns at once; ct only stops the drain task from starting, not the loop once it runs.
        Task.Run(
            () =>
            {
                // The loop stops only after the 30-minute timeout; messageHandle is never called.
                var tokenSource = new CancellationTokenSource(TimeSpan.FromMinutes(30.0));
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
