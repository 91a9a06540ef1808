/*
 * Generic async repository contract for Guid-keyed entities, covering existence checks, lookup,
 * save, update and delete, each for single entities and in bulk. Delete either returns the entity
 * or returns an int, depending on the overload. Detach is the only synchronous member.
 */
namespace Selratia.ColorHub.Infrastructure.Repositories.Interfaces;

public interface IBaseRepository<T>
{
    Task<bool> Exists(Guid id);
    Task<T> Save(T entity);
    Task<T> SafeSave(T entity);
    Task<T?> FindById(Guid id);
    Task<IList<T>> FindByIds(IEnumerable<Guid> ids);
    Task<IList<T>> GetAll();
    Task<T?> Delete(T entity);
    Task<int> Delete(Guid id);
    void Detach(T entity);
    Task<T> Update(T entity);
    Task<IList<T>> BulkUpdate(IEnumerable<T> entity);
    Task<IList<T>> BulkSave(IList<T> entity);
    Task<IList<T>> BulkSafeSave(IList<T> entity);
    Task<IList<T>> BulkDelete(IList<T> entity);
    Task<int> DeleteAllAsync();
}
