/*
 * Records node tasks through Add and exposes estimated node and task counts. StartUp takes the
 * allowed task maximum.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface INodeTaskSurveillance
{
    int EstimatedNumNodes { get; }
    int EstimatedNumNodeTasks { get; }
    void Add(Guid nodeId, Guid nodeTaskId, DateTime nodeCreationDate, DateTime occurrenceTime);
    void StartUp(int allowedMaxNumberOfTasks, CancellationToken cancelToken);
}
