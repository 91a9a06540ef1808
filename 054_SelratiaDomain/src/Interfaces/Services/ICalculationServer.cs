/*
 * Starts up under a cancellation token and returns an array of tasks.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface ICalculationServer
{
    Task[] StartUp(CancellationToken cancellationToken);
}
