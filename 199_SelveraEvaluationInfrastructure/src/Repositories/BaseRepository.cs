using System.Collections;
using System.Linq.Expressions;
using System.Transactions;
using Selvera.Evaluation.Domain.Interfaces.Repositories;
using Selvera.Evaluation.Domain.Models;
using Selvera.Evaluation.Infrastructure.DbContext.Providers.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace Selvera.Evaluation.Infrastructure.Repositories;

/// <summary>
/// Base repository that implements common data access methods for a
/// given entity type using Entity Framework Core.
/// </summary>
/// <typeparam name="T">The type of the entity managed by the repository.</typeparam>
public abstract class BaseRepository<T, D, K> : IBaseRepository<T, K>
    where T : DomainEntity<K>
    where D : Microsoft.EntityFrameworkCore.DbContext
    where K : struct
{
    /// <summary>
    /// Gets the database context associated with this instance.
    /// </summary>
    protected readonly D _context;

    /// <summary>
    /// Represents the database set for the specified type, allowing querying
    /// and saving instances of the type to the database.
    /// </summary>
    protected readonly DbSet<T> _dbSet;


    /// <summary>
    /// Provides a repository with CRUD operations for a given entity type
    /// using the provided <see cref="DbContext"/> from the Provider.
    /// </summary>
    /// <param name="contextProvider">DbContext Provider</param>
    protected BaseRepository(IDbContextProvider<D> contextProvider)
    {
        _context = contextProvider.GetDbContext();
        _dbSet = contextProvider.GetDbContext().Set<T>();
    }

    /// <summary>
    /// Creates a new <see cref="TransactionScope"/> configured with the
    /// <see cref="IsolationLevel.ReadCommitted"/> isolation level and
    /// asynchronous flow enabled.
    /// 
    /// <para>
    /// This method is intended for operations that do not require writes,
    /// multiple contexts, or complex transaction coordination.
    /// </para>
    /// </summary>
    /// <returns>
    /// A <see cref="TransactionScope"/> configured for read-committed
    /// transactional operations.
    /// </returns>
    public TransactionScope CreateReadCommittedAsyncTransaction()
    {
        // Required joins an ambient transaction if one exists, so nested calls share it. Async
        // flow must be enabled, or the transaction is lost across await continuations.
        return CreateTransactionScope(
            TransactionScopeOption.Required,
            IsolationLevel.ReadCommitted,
            TransactionScopeAsyncFlowOption.Enabled);
    }

    /// <summary>
    /// Creates a new <see cref="TransactionScope"/> with the specified
    /// isolation level, scope option, and asynchronous flow behavior.
    /// </summary>
    /// <param name="option">
    /// The transaction scope option that determines whether the scope
    /// participates in or creates a new ambient transaction.
    /// </param>
    /// <param name="isolationLevel">
    /// The isolation level used for the transaction. This controls the
    /// locking and visibility behavior of the transaction.
    /// </param>
    /// <param name="asyncFlowOption">
    /// Specifies whether the transaction scope should flow across
    /// asynchronous continuations and threads.
    /// </param>
    /// <returns>
    /// A configured <see cref="TransactionScope"/> instance.
    /// </returns>
    public TransactionScope CreateTransactionScope(
        TransactionScopeOption option,
        IsolationLevel isolationLevel,
        TransactionScopeAsyncFlowOption asyncFlowOption)
    {
        return new TransactionScope(
            option,
            new TransactionOptions { IsolationLevel = isolationLevel },
            asyncFlowOption);
    }

    /// <summary>
    /// Asynchronously adds a new entity to the repository and persists the changes to the database.
    /// </summary>
    /// <param name="entity">The entity instance to be added to the database. Must not be null.</param>
    /// <param name="ct">A cancellation token to monitor for cancellation requests during the asynchronous operation.</param>
    /// <returns>A task that represents the asynchronous save operation. The task result indicates whether the operation succeeded.</returns>
    public virtual async Task AddEntityAsync(T entity, CancellationToken ct)
    {
        try
        {
            // If either the add or the save fails, the entity is removed. An entity still in the
            // Added state would stay tracked on this shared context and be inserted again by the
            // next SaveChangesAsync.
            await _dbSet.AddAsync(entity, ct);
            await _context.SaveChangesAsync(ct);
        }
        catch
        {
            // Calling Remove on an Added entity detaches it instead of scheduling a delete. The
            // original exception is then rethrown unchanged.
            _dbSet.Remove(entity);
            throw;
        }
    }

    /// <summary>
    /// Asynchronously adds the specified entities to the repository.
    /// </summary>
    /// <param name="entities">The collection of entities to be added. Cannot be null.</param>
    /// <param name="ct">A cancellation token that can be used to cancel the asynchronous operation.</param>
    /// <returns>A task that represents the asynchronous save operation. The task completes when all entities have been added.</returns>
    public virtual async Task AddEntitiesAsync(IReadOnlyList<T> entities, CancellationToken ct)
    {
        // As in AddEntityAsync, the entities are removed when adding or saving fails, so none stay
        // tracked as Added.
        try
        {
            await _dbSet.AddRangeAsync(entities, ct);

            await _context.SaveChangesAsync(ct);
        }
        catch
        {
            _dbSet.RemoveRange(entities);
            throw;
        }
    }

    /// <summary>
    /// Gets the total number of entities in the underlying data store asynchronously.
    /// </summary>
    /// <param name="ct">A cancellation token that can be used to cancel the operation.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains the total number of entities.</returns>
    public virtual async Task<int> EntitiesCountAsync(CancellationToken ct)
    {
        return await _dbSet.CountAsync(ct);
    }

    /// <summary>
    /// Determines whether one or more entities with the specified identifier exist in the data store.
    /// </summary>
    /// <param name="id">The identifier of the entity to check for existence. Must match the type expected by the entity model.</param>
    /// <param name="ct">A cancellation token that can be used to cancel the asynchronous operation.</param>
    /// <returns>A task representing the asynchronous operation, containing <see langword="true"/> if at least one entity with
    /// the specified identifier exists; otherwise, <see langword="false"/>.</returns>
    public virtual async Task<bool> EntityExistsAsync(K id, CancellationToken ct)
    {
        // EF translates the Equals call on K into an equality comparison in SQL.
        return await _dbSet.AnyAsync(e => e.Id.Equals(id), ct);
    }


    /// <summary>
    /// Asynchronously retrieves an entity by its unique identifier from the data source.
    /// </summary>
    /// <remarks>
    /// Prefer this method over <see cref="GetEntityByIdAsync(K,bool,CancellationToken)"/> when the entity does not need to be tracked.
    /// </remarks>
    /// <param name="id">The unique identifier of the entity to retrieve.</param>
    /// <param name="ct">The cancellation token to monitor for operation cancellation requests.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains the entity with the specified identifier, or <see langword="null"/> if no entity is found.</returns>
    public virtual async Task<T?> FindByIdAsync(K id, CancellationToken ct)
    {
        return await FindByIdAsync(id, false, ct);
    }

    /// <summary>
    /// Asynchronously retrieves an entity by its unique identifier from the data source.
    /// </summary>
    /// <param name="id">The unique identifier of the entity to retrieve.</param>
    /// <param name="ct">The cancellation token to monitor for operation cancellation requests.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains the entity with the specified identifier, or <see langword="null"/> if no entity is found.</returns>
    public virtual async Task<T?> GetEntityByIdAsync(K id, CancellationToken ct)
    {
        return await GetEntityByIdAsync(id, false, ct);
    }

    /// <summary>
    /// Asynchronously retrieves a collection of entities from the data source.
    /// </summary>
    /// <param name="ct">The cancellation token to monitor for operation cancellation requests.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains a generic list of entities, or an
    /// empty collection if no entities are found.</returns>
    public virtual async Task<IList<T>> GetEntitiesAsync(CancellationToken ct)
    {
        return await GetEntitiesAsync(false, ct);
    }

    /// <summary>
    /// Asynchronously retrieves an entity by its unique identifier.
    /// </summary>
    /// <param name="id">The unique identifier of the entity to retrieve.</param>
    /// <param name="trackChanges">The tracking parameter. If it is false, then the execution will prefer the usage of the AsNoTracking prop.</param>
    /// <param name="ct">The cancellation token.</param>
    /// <returns>The entity that matches the given id, or default if no such entity exists.</returns>
    public virtual async Task<T?> FindByIdAsync(K id, bool trackChanges, CancellationToken ct)
    {
        if (trackChanges)
            return await _dbSet.Where(e => e.Id.Equals(id)).FirstOrDefaultAsync(ct);

        // The no-tracking path returns a detached instance. Changes made to it are saved only
        // through UpdateEntityAsync, or after the instance is attached again.
        return await _dbSet.AsNoTracking().Where(e => e.Id.Equals(id)).FirstOrDefaultAsync(ct);
    }

    /// <summary>
    /// Asynchronously retrieves an entity by its unique identifier.
    /// </summary>
    /// <param name="id">The unique identifier of the entity to retrieve.</param>
    /// <param name="trackChanges">The tracking parameter. If it is false, then the execution will prefer the usage of the AsNoTracking prop.</param>
    /// <param name="ct">The cancellation token.</param>
    /// <returns>Returns the entity that matches the provided identifier, or null if no match is found.</returns>
    public virtual async Task<T?> GetEntityByIdAsync(K id, bool trackChanges, CancellationToken ct)
    {
        if (trackChanges)
            return await _dbSet.FirstOrDefaultAsync(e => e.Id.Equals(id), ct);

        return await _dbSet.AsNoTracking().FirstOrDefaultAsync(e => e.Id.Equals(id), ct);
    }

    /// <summary>
    /// Asynchronously retrieves a collection of entities based on the specified tracking behavior.
    /// </summary>
    /// <remarks>Using <see cref="trackChanges"/> = false may improve performance when the retrieved
    /// entities are not updated, by avoiding change tracking overhead. However, entities retrieved without tracking
    /// cannot be updated or saved back to the database without explicit re-attachment.</remarks>
    /// <param name="trackChanges">If true, the retrieved entities are tracked by the data context and can be updated and saved
    /// automatically. If false, entities are retrieved without change tracking, which can improve performance for
    /// read-only scenarios.</param>
    /// <param name="ct">The cancellation token to monitor for operation cancellation requests.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains a list of entities matching the
    /// specified criteria. The list will be empty if no entities are found.</returns>
    public virtual async Task<IList<T>> GetEntitiesAsync(bool trackChanges, CancellationToken ct)
    {
        return trackChanges
            ? await _dbSet.ToListAsync(ct)
            : await _dbSet.AsNoTracking().ToListAsync(ct);
    }

    /// <summary>
    /// Asynchronously removes the specified entity from the database.
    /// </summary>
    /// <param name="entity">The entity to be removed. Must not be null.</param>
    /// <param name="ct">A cancellation token that can be used to cancel the asynchronous operation.</param>
    public virtual async Task RemoveEntityAsync(T entity, CancellationToken ct)
    {
        _dbSet.Remove(entity);
        await _context.SaveChangesAsync(ct);
    }

    /// <summary>
    /// Asynchronously updates the specified entity and persists changes to the underlying data store.
    /// </summary>
    /// <remarks>This method marks the entity as updated and saves changes to the data context. It is suitable
    /// for scenarios where the entity is already tracked or needs to be attached to the context. To update multiple
    /// entities, consider using a method that supports bulk updates for improved performance.</remarks>
    /// <param name="entity">The entity instance to update. Cannot be null.</param>
    /// <param name="ct">A cancellation token that can be used to cancel the asynchronous operation.</param>
    public virtual async Task UpdateEntityAsync(T entity, CancellationToken ct)
    {
        // The date is set before Update, so it is part of the modified values. Update attaches an
        // untracked entity and marks all of its properties as modified, which means every column
        // is written.
        entity.ModificationDate = DateTime.UtcNow;
        _dbSet.Update(entity);
        await _context.SaveChangesAsync(ct);
    }

    /// <summary>
    /// Deletes the entity associated with the specified identifier.
    /// </summary>
    /// <remarks>This method performs the delete operation without loading the entity into change tracking.</remarks>
    /// <param name="id">The unique identifier of the entity to delete.</param>
    /// <param name="ct">A cancellation token that can be used to cancel the asynchronous operation.</param>
    /// <returns>A task containing the result of the operation. If the operation is successful and the entity is deleted, the task result will be true. If the operation fails or the entity is not deleted, the task result will be false.</returns>
    public virtual async Task<bool> DeleteByIdAsync(K id, CancellationToken ct)
    {
        // ExecuteDeleteAsync sends one DELETE statement right away. It bypasses the change tracker
        // and SaveChanges, so any tracked instance of this record stays in memory as if unchanged.
        var deleted = await _dbSet
            .Where(e => e.Id.Equals(id))
            .ExecuteDeleteAsync(ct);

        // The result is 0 when no row matched the id. It is never above 1 while Id is unique.
        return deleted > 0;
    }

    /// <summary>
    /// Deletes all entities from the underlying data store.
    /// </summary>
    /// <param name="ct">A cancellation token that can be used to cancel the operation.</param>
    /// <returns>Returns the total amount of deleted entities</returns>
    public virtual async Task<int> DeleteAllAsync(CancellationToken ct)
    {
        // The count comes from a separate query run before the removal, so it can differ from the
        // number of rows actually deleted if other writers change the table in between.
        var count = await _dbSet.CountAsync(ct);
        // Enumerating the set loads every row into tracking and marks each one Deleted. On an
        // empty table, nothing is marked and the save does nothing.
        _dbSet.RemoveRange(_dbSet);
        await _context.SaveChangesAsync(ct);
        return count;
    }

    /// <summary>
    /// Detaches the specified entity from the context, stopping change tracking. Intended for recreating conditions,
    /// where we must use using(...) with just the repository instead of the provider.
    /// </summary>
    /// <param name="entity">The object to stop tracking.</param>
    public virtual void Detach(T entity)
    {
        // Setting Detached stops tracking for this instance only. Related entities that are
        // tracked stay tracked.
        _dbSet.Entry(entity).State = EntityState.Detached;
    }

    /// <summary>
    /// This is used only for the recreate functions. It starts from the root entity (Project, for example) and clears
    /// the Id, CreationDate, ModificationDate
    /// </summary>
    /// <param name="rootEntity">The entity that transitive navigation discovery will be performed for.</param>
    public void ResetEntitiesRecursively(T rootEntity)
    {
        // Reference equality is used so that entities whose Equals or GetHashCode depend on Id
        // stay separate. Their ids are cleared during the walk, which would otherwise change their
        // hash codes while they are in the set.
        var visited = new HashSet<object>(ReferenceEqualityComparer.Instance);
        // One timestamp is taken for the whole graph, so every reset record gets the same creation
        // and modification date.
        var date = DateTime.UtcNow;
        TraverseObject(rootEntity, date, visited);
    }

    /// <summary>
    /// Override the Id, CreationDate, ModificationDate.
    /// </summary>
    /// <param name="currentObject">Current object to begin resetting.</param>
    /// <param name="date">The date of override.</param>
    /// <param name="visited">Already explored navigations</param>
    private void TraverseObject(object? currentObject, DateTime date, HashSet<object> visited)
    {
        // Stops on null and on any object already seen. Related records usually point back to each
        // other (a parent holds children whose navigation leads to the parent), so without this
        // check the walk would never end. It also keeps an object reached by two paths from being
        // reset twice.
        if (currentObject == null || !visited.Add(currentObject))
            return;

        // The lookup is by CLR type, so objects whose type is not mapped in this context give no
        // entity type. When one CLR type maps to several entity types, the first match decides
        // which navigations are followed.
        var entityType = _context.Model
            .FindEntityTypes(currentObject.GetType())
            .FirstOrDefault();

        // Unmapped objects end the walk on this branch. Nothing inside them is visited, even if
        // they hold entities.
        if (entityType == null)
            return;

        // Only entities keyed by the same K as this repository are reset. Mapped entities with
        // another key type are still walked, so their own related records are reached, but their
        // identity and dates are left as they are. The reset runs before the navigations are read.
        if (currentObject is DomainEntity<K> domainEntity) domainEntity.ResetIdentity(date);

        foreach (var nav in entityType.GetNavigations())
        {
            // Navigations with no CLR property, such as shadow navigations, give null here and are
            // skipped. The same happens to navigations that are not loaded or set.
            var value = nav.PropertyInfo?.GetValue(currentObject);
            if (value == null) continue;

            // Collection navigations are walked item by item. String is excluded because it is
            // enumerable but is never a navigation target.
            if (value is IEnumerable enumerable and not string)
            {
                foreach (var item in enumerable)
                    TraverseObject(item, date, visited);
            }
            else
            {
                TraverseObject(value, date, visited);
            }
        }

        // Skip navigations cover many-to-many links that have no join entity in the model. They
        // are not returned by GetNavigations, so without this loop those related records would
        // keep their ids.
        foreach (var skipNav in entityType.GetSkipNavigations())
        {
            var value = skipNav.PropertyInfo?.GetValue(currentObject);
            // Skip navigations are always collections, so a non-enumerable value is ignored.
            if (value is not IEnumerable enumerable || value is string) continue;

            foreach (var item in enumerable) TraverseObject(item, date, visited);
        }
    }
}
