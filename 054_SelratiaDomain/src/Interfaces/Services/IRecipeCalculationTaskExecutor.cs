/*
 * Declares reading calculation tasks from the database, given the request IQueueClient.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services;

public interface IRecipeCalculationTaskExecutor
{
    Task ReadTasksFromDbAsync(IQueueClient requestClient, CancellationToken cancellationToken);
}
