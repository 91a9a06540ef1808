/*
 * Generic repository contract for entities implementing IEntity, covering single and bulk create,
 * update and delete, lookup by oid, and full or paged listing and filtering.
 */
using Selratia.BrandAndDesign.Backend.Domain.Shared.Interfaces;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;

public interface IRepository<TEntity> where TEntity : class, IEntity
{
    public void Create(TEntity entity);
    public void CreateAll(IEnumerable<TEntity> entities);
    public void Delete(TEntity entity);
    public void Delete(Guid oid);
    public void Update(TEntity entity);
    public void UpdateAll(IEnumerable<TEntity> entities);
    public TEntity GetByOid(Guid oid);
    public IEnumerable<TEntity> GetByOids(IList<Guid> oid);
    public IEnumerable<TEntity> All();
    public IEnumerable<TEntity> AllPaged(int pageSize, int pageNumber);

    /// <summary>
    /// It takes a Func rather than an Expression, so the predicate is a plain delegate that EF Core
    /// cannot translate into SQL.
    /// </summary>
    public IEnumerable<TEntity> Filter(Func<TEntity, bool> predicate);

    /// <summary>
    /// The page arguments are passed with in, as read-only references, and the predicate comes last
    /// here, unlike in Filter.
    /// </summary>
    public IEnumerable<TEntity> FilterPaged(in int filterPageSize, in int filterPageNumber,
        Func<TEntity, bool> func);
}
