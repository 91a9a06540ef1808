/*
 * A named queue endpoint. TrySend is synchronous. TryReceiveAsync waits up to waitTime and pairs a
 * success flag with the message.
 */
using System.Threading.Tasks;
using System.Threading;
using System;

namespace Selratia.Domain.Interfaces.Services;

public interface IQueueClient
{
    string Path { get; }
    bool TrySend(IMessage message, CancellationToken cancellationToken);
    Task<Tuple<bool, IMessage>> TryReceiveAsync(TimeSpan waitTime, CancellationToken cancellationToken);
}
