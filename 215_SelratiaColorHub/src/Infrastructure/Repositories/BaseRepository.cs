/*
 * Generic Entity Framework data access for domain objects. Each method gets the entity set from
 * the injected delegate, and each write calls SaveChangesAsync on the provider's context at once,
 * so every add, remove or update is saved on its own. Most writes go through the change tracker,
 * but Delete(Guid) deletes rows directly in the database. The safe saves check stored ids first,
 * using virtual finders that subclasses may override.
 */
using Selratia.ColorHub.Domain;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Infrastructure.Repositories;

public abstract class BaseRepository<T>(
    IDbContextProvider<PosDbContext> contextProvider,
    Func<DbSet<T>> dbSet,
    ILogger<BaseRepository<T>> logger)
    : IBaseRepository<T>
    where T : DomainObject
{
    protected readonly IDbContextProvider<PosDbContext> ContextProvider = contextProvider;
    /// <summary>
    /// This is a delegate rather than a set, and it is invoked on each use, so every call reads
    /// whichever set the delegate returns at that moment.
    /// </summary>
    protected readonly Func<DbSet<T>> Dbset = dbSet;

    public virtual async Task<bool> Exists(Guid id) =>
        await Dbset().AnyAsync(i => i.Id == id);

    public virtual async Task<T> Save(T entity)
    {
        await Dbset().AddAsync(entity);
        await ContextProvider.GetDbContext().SaveChangesAsync();
        return entity;
    }

    public virtual async Task<T> SafeSave(T entity)
    {
        // If the id is already stored, the passed instance is returned as is: its fields are not
        // saved and the stored row is not reloaded.
        if (await Exists(entity.Id))
        {
            return entity;
        }

        return await Save(entity);
    }

    public async Task<IList<T>> BulkSave(IList<T> entities)
    {
        await Dbset().AddRangeAsync(entities);
        await ContextProvider.GetDbContext().SaveChangesAsync();
        return entities.ToList();
    }

    public async Task<IList<T>> BulkSafeSave(IList<T> entity)
    {
        // This goes through the virtual GetEntitiesByRealIds and FindByIds, so an override decides
        // which stored rows count as existing. The result lists those loaded rows first, then the
        // newly saved ones.
        var existingEntities = await GetEntitiesByRealIds(entity);
        // Stored ids are skipped, and only the first of several new entities sharing an id is
        // kept; e.g. ids A, B, B with A stored give A loaded plus the first B.
        var entitiesToSave = entity.ExceptBy(existingEntities.Select(e => e.Id), x => x.Id).ToList();

        if (entitiesToSave.Count > 0)
        {
            var newEntities = await BulkSave(entitiesToSave);

            return existingEntities.Concat(newEntities).ToList();
        }

        return existingEntities;
    }

    public virtual async Task<int> DeleteAllAsync()
    {
        var dbSet = Dbset();
        var count = await dbSet.CountAsync();
        // Passing the set itself enumerates it, which loads every row into the tracker so each can
        // be marked deleted. The returned figure is the count read before that.
        dbSet.RemoveRange(dbSet);
        await ContextProvider.GetDbContext().SaveChangesAsync();

        return count;
    }

    public async Task<IList<T>> BulkDelete(IList<T> entity)
    {
        Dbset().RemoveRange(entity);

        await ContextProvider.GetDbContext().SaveChangesAsync();

        return entity;
    }

    public async Task<T> Delete(T entity)
    {
        Dbset().Remove(entity);

        await ContextProvider.GetDbContext().SaveChangesAsync();

        return entity;
    }

    public async Task<int> Delete(Guid id)
    {
        // Runs a DELETE directly in the database without loading or tracking the row. It returns
        // the number of affected rows, which is 0 when the id is absent.
        var result = await Dbset().Where(e => e.Id == id).ExecuteDeleteAsync();

        return result;
    }

    public async Task<T> Update(T entity)
    {
        // This only sets the date and saves. The entity must already be tracked by this context
        // for this change and any other edits to be written.
        entity.ModificationDate = DateTime.UtcNow;

        await ContextProvider.GetDbContext().SaveChangesAsync();

        return entity;
    }

    public async Task<IList<T>> BulkUpdate(IEnumerable<T> entity)
    {
        var updated = entity.Select(e =>
        {
            e.ModificationDate = DateTime.UtcNow;
            return e;
        }).ToList();

        await ContextProvider.GetDbContext().SaveChangesAsync();

        return updated;
    }

    public virtual async Task<T?> FindById(Guid id)
    {
        // FindAsync returns an instance the context already tracks before it queries the database.
        var entity = await Dbset().FindAsync(id);

        return entity;
    }

    public virtual async Task<IList<T>> FindByIds(IEnumerable<Guid> ids)
    {
        var entity = await Dbset().Where(entity => ids.Contains(entity.Id)).ToListAsync();

        return entity;
    }

    public virtual async Task<IList<T>> GetAll()
    {
        logger.LogDebug("GetAll()");
        return await Dbset().ToListAsync();
    }

    public virtual async Task<IList<T>> GetEntitiesByRealIds(IEnumerable<T> entities)
    {
        return await FindByIds(entities.Select(e => e.Id).ToList());
    }

    public virtual void Detach(T entity)
    {
        ContextProvider.GetDbContext().Entry(entity).State = EntityState.Detached;
    }
}
