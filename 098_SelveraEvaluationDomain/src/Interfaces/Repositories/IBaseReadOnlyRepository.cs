/*
 * Declares generic read operations over entities of type T keyed by K: existence check, count,
 * lookup by key with optional change tracking, and listing all entities.
 */
using System.Linq.Expressions;
namespace Selvera.Evaluation.Domain.Interfaces.Repositories;
public interface IBaseReadOnlyRepository<T, K>
{
    Task<bool> EntityExistsAsync(K id, CancellationToken ct);
    Task<int> EntitiesCountAsync(CancellationToken ct);
    Task<T> FindByIdAsync(K id, CancellationToken ct);
    Task<T> GetEntityByIdAsync(K id, CancellationToken ct);
    Task<T> GetEntityByIdAsync(K id, bool trackChanges, CancellationToken ct);
    Task<IList<T>> GetEntitiesAsync(CancellationToken ct);
}
