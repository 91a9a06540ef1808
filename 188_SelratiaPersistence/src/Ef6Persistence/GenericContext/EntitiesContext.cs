/*
 * Wraps an Entity Framework 6 DbContext so that entities carrying their own TrackingState can be
 * attached in bulk and have that state copied onto the change tracker. Callers attach entities
 * first, which tracks them as Unchanged. ApplyChanges then walks every tracked entry and sets its
 * EntityState from the ModelBase TrackingState. The SetAs methods do the same for a single entity
 * with an explicit state, attaching detached ones first. The connection string comes from the
 * connection extension, which picks the plain or privileged string.
 */
using System.Collections.Generic;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Interfaces.Persistence;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;

namespace Selratia.Persistence.Ef6Persistence.GenericContext;

public abstract class EntitiesContext : DbContext
{
    protected EntitiesContext(IReadOnlyDbConnection conn, bool privileged) :
        this(conn.GetEf6ConnectionString(privileged))
    {
    }

    private EntitiesContext(string connectionString) : base(connectionString)
    {
        // These checks run after the base constructor has already received the string. A match on
        // either marker throws InvalidOperationException, so no context is handed out for it.
        if (connectionString.Contains("http://localhost")) throw new InvalidOperationException("Web API db connection");
        if (connectionString.Contains("tintbridge.example")) throw new InvalidOperationException("invalid db connection");
    }

    /// <summary>
    /// Add entity and attach it to context if not present yet
    /// </summary>
    /// <typeparam name="TEntity"></typeparam>
    /// <param name="entity"></param>
    public void Add<TEntity>(TEntity entity) where TEntity : class, ITrackable
    {
        // Attach, not Add: the entity and the graph reachable from it are tracked as Unchanged.
        // The real state is applied later by SetState from each entity's TrackingState.
        Set<TEntity>().Attach(entity);
    }

    /// <summary>
    /// Add entities attached to context if not present yet
    /// </summary>
    /// <typeparam name="TEntity"></typeparam>
    /// <param name="entities"></param>
    public void AddRange<TEntity>(IEnumerable<TEntity> entities) where TEntity : class, ITrackable
    {
        foreach (var entity in entities) Add(entity);
    }

    /// <summary>
    /// Returns collection of given DbSet
    /// </summary>
    /// <typeparam name="TEntity"></typeparam>
    /// <returns></returns>
    public new IDbSet<TEntity> Set<TEntity>() where TEntity : class
    {
        return base.Set<TEntity>();
    }

    public void SetAsAdded<TEntity>(TEntity entity) where TEntity : class
    {
        var entityEntry = GetDbEntityEntrySafely(entity);
        entityEntry.State = EntityState.Added;
    }

    public void SetAsModified<TEntity>(TEntity entity) where TEntity : class
    {
        var entityEntry = GetDbEntityEntrySafely(entity);
        entityEntry.State = EntityState.Modified;
    }

    public void SetAsDeleted<TEntity>(TEntity entity) where TEntity : class
    {
        var entityEntry = GetDbEntityEntrySafely(entity);
        entityEntry.State = EntityState.Deleted;
    }

    /// <summary>
    /// Entry on an untracked entity reports Detached. Attaching it first makes the entity tracked,
    /// as Unchanged, before the caller overwrites State.
    /// </summary>
    private DbEntityEntry GetDbEntityEntrySafely<TEntity>(TEntity entity) where TEntity : class
    {
        var entityEntry = Entry(entity);
        if (entityEntry.State == EntityState.Detached)
        {
            Set<TEntity>().Attach(entity);
        }

        return entityEntry;
    }

    public void ApplyChanges<TEntity>(IEnumerable<TEntity> items) where TEntity : class, ITrackable
    {
        AddRange(items);
        SetState();
    }

    public void ApplyChanges(ITrackable item)
    {
        // Uses the non-generic Set for the runtime type, so the entity goes to the set of its
        // concrete class even though the parameter is only ITrackable.
        Set(item.GetType()).Attach(item);
        SetState();
    }

    /// <summary>
    /// Entries whose entity is not a ModelBase keep their current state. Unchanged and any
    /// unrecognised TrackingState both become EntityState.Unchanged.
    /// </summary>
    private void SetState()
    {
        // Auto-detect is switched on for the walk and switched off at the end, whatever its
        // earlier value. After ApplyChanges the context no longer detects property changes by
        // itself.
        Configuration.AutoDetectChangesEnabled = true;

        foreach (var dbEntityEntry in ChangeTracker.Entries())
            if (dbEntityEntry.Entity is ModelBase entity)
            {
                switch (entity.TrackingState)
                {
                    case TrackingState.Added:
                        dbEntityEntry.State = EntityState.Added;
                        continue;
                    case TrackingState.Deleted:
                        dbEntityEntry.State = EntityState.Deleted;
                        continue;
                    case TrackingState.Modified:
                        dbEntityEntry.State = EntityState.Modified;
                        continue;
                    default:
                        dbEntityEntry.State = EntityState.Unchanged;
                        break;
                }
            }

        Configuration.AutoDetectChangesEnabled = false;
    }

    public new void GetValidationErrors()
    {
        base.GetValidationErrors();
    }

    // provide this for debugging only
    void DebugChangeTrackerContent()
    {
        // Prints one line per tracked ModelBase entry with its TrackingState name, Oid and runtime
        // type; other entries are skipped.
        Console.WriteLine("-------check context:");
        foreach (var dbEntityEntry in ChangeTracker.Entries())
            if (dbEntityEntry.Entity is ModelBase entity)
                Console.WriteLine(GetTrackingStateString(entity.TrackingState) + ",  " + entity.Oid + ",  " +
                                  dbEntityEntry.Entity.GetType());
    }

    /// <summary>
    /// Maps each TrackingState to its name and any other value to "???".
    /// </summary>
    string GetTrackingStateString(TrackingState trackingState)
    {
        switch (trackingState)
        {
            case TrackingState.Unchanged:
                return "Unchanged";
            case TrackingState.Added:
                return "Added";
            case TrackingState.Modified:
                return "Modified";
            case TrackingState.Deleted:
                return "Deleted";
            default:
                return "???";
        }
    }
}
