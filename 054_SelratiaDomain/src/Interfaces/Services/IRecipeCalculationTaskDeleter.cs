/*
 * Declares an asynchronous scan for deleted recipe-calculation tasks.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services;

public interface IRecipeCalculationTaskDeleter
{
    Task LookForDeletedTasksAsync(CancellationToken cancellationToken);
}
