/*
 * Declares an asynchronous cleanup that operates on a supplied IQueueClient.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface IDeadLetterCleaner
{
    Task CleanUpAsync(IQueueClient queueClient, CancellationToken cancellationToken);
}
