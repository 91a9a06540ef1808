/*
 * Declares asynchronous processing between a request and an answer IQueueClient, for a node given
 * by machine name, id and creation time.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services;

public interface IQueueWorker
{
    Task<bool> ProcessingAsync(IQueueClient requestClient, IQueueClient answerClient, string machineName, Guid nodeId, DateTime nodeCreationDate, CancellationToken cancellationToken);
}
