/*
 * Starts up under a cancellation token and returns a list of tasks.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface ICalculationNode
{
    IList<Task> StartUp(CancellationToken cancellationToken);
}
