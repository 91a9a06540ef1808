/*
 * Adds archiving of a job's current version and history lookup; GetHistoryVersionAsync takes an
 * optional version number and may return null.
 */
using Selvera.Evaluation.Domain.Models.JobAggregate;
using Selvera.Evaluation.Domain.Models.JobAggregate.History;
namespace Selvera.Evaluation.Domain.Interfaces.Repositories;
public interface IJobRepository : IBaseRepository<Job, Guid>, IJobReadOnlyRepository
{
    Task<int> ArchiveCurrentVersionAsync(Guid jobId, string archivedBy, string changeType, CancellationToken ct);
    Task<JobHistory?> GetHistoryVersionAsync(Guid jobId, int? version, CancellationToken ct);
}
