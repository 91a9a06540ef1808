/*
 * Generic persistence contract for classes keyed by a Guid. Every operation here comes as an
 * awaitable and a blocking pair, and the typed repositories shown in this folder build on it.
 */
namespace Selratia.Domain.Interfaces.Persistence.Repositories;

public interface IRepository<TEntity> : IBaseRepository where TEntity : class
{
	/// <summary>
	/// The result is declared nullable, so callers must handle null instead of an entity.
	/// </summary>
	Task<TEntity?> GetSingleAsync(Guid id, CancellationToken cancellationToken);
	TEntity? GetSingle(Guid id, CancellationToken cancellationToken);
	Task<IList<TEntity>> GetAllAsync(CancellationToken cancellationToken);
	IList<TEntity> GetAll(CancellationToken cancellationToken);
	/// <summary>
	/// Saving accepts either one entity or a list, and each form returns an int.
	/// </summary>
	Task<int> SaveAsync(TEntity entity, CancellationToken cancellationToken);
	int Save(TEntity entity, CancellationToken cancellationToken);
	Task<int> SaveAsync(IList<TEntity> entities, CancellationToken cancellationToken);
	int Save(IList<TEntity> entities, CancellationToken cancellationToken);
}
