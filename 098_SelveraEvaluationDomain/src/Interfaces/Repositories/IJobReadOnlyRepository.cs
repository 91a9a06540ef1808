using Selvera.Evaluation.Domain.Models.JobAggregate;
namespace Selvera.Evaluation.Domain.Interfaces.Repositories;
/// <summary>
/// The read side of IJobRepository: the reads a service needs without write access.
/// </summary>
public interface IJobReadOnlyRepository : IBaseReadOnlyRepository<Job, Guid>
{
}
