/*
 * Declares an asynchronous scan for finished recipe-calculation tasks.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services;

public interface IRecipeCalculationTaskFinisher
{
    Task LookForFinishedTasksAsync(CancellationToken cancellationToken);
}
