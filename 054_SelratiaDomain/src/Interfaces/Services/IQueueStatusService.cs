/*
 * Declares separate watch and read operations for the request and answer queues. Watching takes an
 * IQueueClient; reading takes only a token and returns a QueueStatusTuple.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Tuples;

namespace Selratia.Domain.Interfaces.Services;

public interface IQueueStatusService
{
    Task WatchRequestQueueStatusAsync(IQueueClient queueClient, CancellationToken cancellationToken);
    Task WatchAnswerQueueStatusAsync(IQueueClient queueClient, CancellationToken cancellationToken);
    Task<QueueStatusTuple> ReadRequestQueueStatusAsync(CancellationToken cancellationToken);
    Task<QueueStatusTuple> ReadAnswerQueueStatusAsync(CancellationToken cancellationToken);
}
