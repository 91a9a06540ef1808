/*
 * Extends the read-only repository with add, update, remove and delete operations, and with
 * change-tracking control through Detach and ResetEntitiesRecursively. It also offers factories
 * for System.Transactions scopes, so several calls can commit or roll back together.
 */
using System.Linq.Expressions;
using System.Threading;
using System.Transactions;
namespace Selvera.Evaluation.Domain.Interfaces.Repositories;
public interface IBaseRepository<T, K> : IBaseReadOnlyRepository<T, K>
{
    Task AddEntityAsync(T entity, CancellationToken ct);
    Task AddEntitiesAsync(IReadOnlyList<T> entities, CancellationToken ct);
    Task RemoveEntityAsync(T entity, CancellationToken ct);
    Task UpdateEntityAsync(T entity, CancellationToken ct);
    Task<T> FindByIdAsync(K id, bool trackChanges, CancellationToken ct);
    Task<IList<T>> GetEntitiesAsync(bool trackChanges, CancellationToken ct);
    Task<bool> DeleteByIdAsync(K id, CancellationToken ct);
    Task<int> DeleteAllAsync(CancellationToken ct);
    void Detach(T entity);
    void ResetEntitiesRecursively(T root);
    TransactionScope CreateReadCommittedAsyncTransaction();
    /// <summary>
    /// Without TransactionScopeAsyncFlowOption.Enabled, the ambient transaction does not flow
    /// across await points, so scopes around async calls need it.
    /// </summary>
    TransactionScope CreateTransactionScope(TransactionScopeOption option, IsolationLevel isolationLevel, TransactionScopeAsyncFlowOption asyncFlowOption);
}
