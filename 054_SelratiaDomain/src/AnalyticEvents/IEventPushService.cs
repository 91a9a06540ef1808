/*
 * Abstraction for sending one serialized JSON event asynchronously, with cancellation.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.AnalyticEvents;

public interface IEventPushService
{
    Task PushEventAsync(string json, CancellationToken cancellationToken);
}
