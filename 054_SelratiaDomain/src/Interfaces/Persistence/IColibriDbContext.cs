using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Interfaces;

namespace Selratia.Domain.Interfaces.Persistence;

/// <summary>
/// Unit of work over the database that tracks entity states until SaveChanges.
/// </summary>
public interface IColibriDbContext : IDisposable
{
    // --------------------------------
    // Connection
    // --------------------------------
    IReadonlyColibriDbConnection ColibriDbConnection { get; }

    // --------------------------------
    // Bulk Operations
    // --------------------------------
    void ApplyChanges(ITrackable entity);
    /// <summary>
    /// Applies the tracked state of each item in the sequence.
    /// </summary>
    void ApplyChanges<TEntity>(IEnumerable<TEntity> items) where TEntity : class, ITrackable;

    void Add<TEntity>(TEntity entity) where TEntity : class, ITrackable;
    void AddRange<TEntity>(IEnumerable<TEntity> entities) where TEntity : class, ITrackable;

    /// <summary>
    /// These set the entity state directly, whether or not the entity is trackable.
    /// </summary>
    void SetAsAdded<TEntity>(TEntity entity) where TEntity : class;
    void SetAsModified<TEntity>(TEntity entity) where TEntity : class;
    void SetAsDeleted<TEntity>(TEntity entity) where TEntity : class;

    // --------------------------------
    // Debug
    // --------------------------------
    void GetValidationErrors();

    // --------------------------------
    // Persistence
    // --------------------------------
    int SaveChanges();
    /// <summary>
    /// Returns the number of rows written, as SaveChanges does.
    /// </summary>
    Task<int> SaveChangesAsync();

    // --------------------------------
    // Schema
    // --------------------------------
    string DbSchema { get; }

    // --------------------------------
    // Query
    // --------------------------------
    IQueryable<TEntity> GetSet<TEntity>() where TEntity : class;

    /// <summary>
    /// Disables EFs automatic host to database synchronization. <br/>
    /// This means changes made to databound entities will not be recorded<br/>
    /// until you call a modifying methods as for instance <see cref="Add{TEntity}"/> ,<see cref="ApplyChanges{TEntity}(IEnumerable{TEntity})"/>.
    /// This is particularly useful in a disconnected scenario such as in ASP.NET/MVC.
    /// http://msdn.microsoft.com/en-us/library/system.data.entity.core.objects.objectcontext.contextoptions.aspx
    /// </summary>
    bool ConfigurationAutoDetectChangesEnabled { get; set; }
}
