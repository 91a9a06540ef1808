/*
 * Supplies the maximum degree of parallelism to use for parallel work.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface IParallelOptionsProvider
{
    int GetMaxDegreeOfParallelism();
}
