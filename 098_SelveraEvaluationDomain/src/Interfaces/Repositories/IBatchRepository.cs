/*
 * Splits batch persistence into two interfaces. The read-only one holds per-target and per-job
 * existence, count and name checks. The full repository adds bulk fetches by target ids, job or id
 * sets, and deletion of every batch of a target.
 */
using Selvera.Evaluation.Domain.Models.BatchAggregate;
namespace Selvera.Evaluation.Domain.Interfaces.Repositories;
public interface IBatchReadOnlyRepository : IBaseReadOnlyRepository<Batch, Guid>
{
    Task<bool> TargetHasBatchesAsync(Guid targetId, CancellationToken ct);
    Task<int> CountByJobIdAsync(Guid jobId, CancellationToken ct);
    Task<bool> NameExistsInJobAsync(Guid jobId, string name, Guid excludeBatchId, CancellationToken ct);
}
public interface IBatchRepository : IBaseRepository<Batch, Guid>, IBatchReadOnlyRepository
{
    Task<IReadOnlyList<Batch>> GetByTargetIdsAsync(IReadOnlyCollection<Guid> targetIds, bool trackChanges, CancellationToken ct);
    Task<IReadOnlyList<Batch>> GetByJobIdAsync(Guid jobId, bool trackChanges, CancellationToken ct);
    Task<IReadOnlyList<Batch>> GetByIdsAsync(IReadOnlyCollection<Guid> ids, CancellationToken ct);
    Task DeleteByTargetIdAsync(Guid targetId, CancellationToken ct);
}
