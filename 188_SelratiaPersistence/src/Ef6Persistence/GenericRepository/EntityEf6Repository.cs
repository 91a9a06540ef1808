/*
 * Generic Entity Framework 6 repository for entities that carry their own TrackingState, reading
 * and writing through a ColibriDbContext opened on the user's connection. Reads build an
 * IQueryable from the context's set with optional includes, run it, then pass the results through
 * the load pipeline unless ambient load/save handling is disabled. Saves check the ambient
 * readonly flag, run the save pipeline, apply the entities to a context, save, and then reset
 * their tracking state to Unchanged. Deletes mark the entity Deleted and reuse the save path.
 * Overloads that take an IColibriDbContext let the caller own the context, while the others create
 * one per call and dispose it on return.
 */
using System.ComponentModel;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.Entity.Infrastructure;
using System.Linq.Expressions;
using System.Reflection;

using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.ExecutionContexts;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Exceptions;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Handlers;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tracking;
using Selratia.Persistence.Ef6Persistence.Context;

using LinqKit;
using LinqKit.Core;

namespace Selratia.Persistence.Ef6Persistence.GenericRepository;

/// <summary>
/// TEntity must expose Oid of type TId for the Oid lookups, and TId must be IComparable because
/// Filter requires it of the compared property type.
/// </summary>
public class EntityEf6Repository<TEntity, TId> : IEntityRepository<TEntity, TId>
  where TEntity : class, ITrackable, INotifyPropertyChanged, IEntity<TId> where TId : IComparable
{

  /// <summary>
  /// Runs on the entities before they are applied to the context, unless
  /// LoadSaveHandlersDisabledContext turns handling off.
  /// </summary>
  private readonly ISavePipeline<TEntity> saveHandler;
  /// <summary>
  /// Runs on every entity list a read returns, gated by the same ambient flag as the save pipeline.
  /// </summary>
  private readonly ILoadPipeline<TEntity> loadHandler;
  private readonly IColibriLoggerSingleton log;
  private readonly IUserDbConnection userDbConnection;

  /// <summary>
  /// Used only to put the entities into the messages of exceptions that SaveAsync logs or rethrows.
  /// </summary>
  private readonly ISerializationService serializationService;

  /// <summary>
  /// Resets the tracking state of the saved entities once SaveChangesAsync has succeeded.
  /// </summary>
  private readonly EntityRecursion<TEntity> entityRecursion = new EntityRecursion<TEntity>();

  public EntityEf6Repository(
    ISavePipeline<TEntity> saveHandler,
    ILoadPipeline<TEntity> loadHandler,
    IColibriLoggerSingleton log,
    IUserDbConnection userDbConnection,
    ISerializationService serializationService)
  {
    this.saveHandler = saveHandler;
    this.loadHandler = loadHandler;
    this.log = log;
    this.userDbConnection = userDbConnection;
    this.serializationService = serializationService;
  }

  /// <summary>
  /// The context is created here and disposed after the awaited inner call finishes.
  /// </summary>
  public async Task<IList<TEntity>> GetAllAsync(CancellationToken cancellationToken, params Expression<Func<TEntity, object>>[] includeProperties)
  {
    using IColibriDbContext ctx = new ColibriDbContext(this.userDbConnection.ReadonlyColibriDbConnection);

    return await this.GetAllAsync(cancellationToken, ctx, includeProperties).ConfigureAwait(false);
  }

  public async Task<IList<TEntity>> GetAllAsync(CancellationToken cancellationToken, IColibriDbContext ctx, params Expression<Func<TEntity, object>>[] includeProperties)
  {
    // The loading context is held across the query and the load pipeline and is disposed on every
    // exit path, including exceptions.
    using var executionContext = new DataLoadingContext();

    try
    {
      var entities = await GetIQueryable(ctx, includeProperties)
        .ToListAsync(cancellationToken).ConfigureAwait(false);

      this.MakeEntitiesReadyForUseInApp(entities);

      return entities;
    }
    catch (EntityCommandExecutionException)
    {
      // A cancelled query can surface as an EntityCommandExecutionException. When the token was
      // cancelled it is reported as OperationCanceledException, so callers see one kind of
      // cancellation; any other failure is rethrown unchanged.
      if (cancellationToken.IsCancellationRequested)
      {
        throw new OperationCanceledException();
      }

      throw;
    }
  }

  public async Task<TEntity> GetSingleAsync(CancellationToken cancellationToken, TId oid)
  {
    using IColibriDbContext ctx = new ColibriDbContext(this.userDbConnection.ReadonlyColibriDbConnection);

    return await this.GetSingleAsync(cancellationToken, ctx, oid).ConfigureAwait(false);
  }

  /// <summary>
  /// Unlike the overload without includes, this one creates its context inside the try block and
  /// applies the given includes before filtering by Oid.
  /// </summary>
  public async Task<TEntity> GetSingleAsync(
    CancellationToken cancellationToken,
    TId oid,
    params Expression<Func<TEntity, object>>[] includeProperties)
  {
    using var executionContext = new DataLoadingContext();

    try
    {
      using IColibriDbContext ctx = new ColibriDbContext(this.userDbConnection.ReadonlyColibriDbConnection);

      // Filter turns x => x.Oid into x => x.Oid == oid. FirstOrDefaultAsync yields null when no
      // row matches.
      var entity = await Filter(GetIQueryable(ctx, includeProperties), x => x.Oid, oid)
        .FirstOrDefaultAsync(cancellationToken).ConfigureAwait(false);

      // A missing entity returns null without running the load pipeline.
      if (entity == null) return null;

      this.MakeEntitiesReadyForUseInApp(new[] { entity });
      return entity;
    }
    catch (EntityCommandExecutionException)
    {
      if (cancellationToken.IsCancellationRequested)
      {
        throw new OperationCanceledException();
      }

      throw;
    }
  }

  public async Task<TEntity> GetSingleAsync(
    CancellationToken cancellationToken,
    IColibriDbContext ctx,
    TId oid,
    params Expression<Func<TEntity, object>>[] includeProperties)
  {
    using var executionContext = new DataLoadingContext();

    try
    {
      var entity = await Filter(GetIQueryable(ctx, includeProperties), x => x.Oid, oid)
        .FirstOrDefaultAsync(cancellationToken).ConfigureAwait(false);

      if (entity == null) return null;

      this.MakeEntitiesReadyForUseInApp(new[] { entity });
      return entity;
    }
    catch (EntityCommandExecutionException)
    {
      if (cancellationToken.IsCancellationRequested)
      {
        throw new OperationCanceledException();
      }

      throw;
    }
    catch (EntityException)
    {
      // Provider-level EntityException failures get the same cancellation mapping as command
      // failures.
      if (cancellationToken.IsCancellationRequested)
      {
        throw new OperationCanceledException();
      }

      throw;
    }
  }

  public async Task<IList<TEntity>> GetByFilterAsync<TOrderBy>(
    CancellationToken cancellationToken,
    IList<Expression<Func<TEntity, bool>>> predicates,
    Expression<Func<TEntity, object>>[] includeProperties,
    Expression<Func<TEntity, TOrderBy>> orderBy,
    int? skipResults,
    int? maxResults,
    Expression<Func<TEntity, TOrderBy>> groupBy,
    Expression<Func<TEntity, int>> havingMax,
    bool orderByDesc = false)
  {
    using IColibriDbContext ctx = new ColibriDbContext(this.userDbConnection.ReadonlyColibriDbConnection);

    return await this.GetByFilterAsync(cancellationToken, ctx, predicates, includeProperties, orderBy, skipResults, maxResults, groupBy, havingMax, orderByDesc)
      .ConfigureAwait(false);
  }


  /// <summary>
  /// Each predicate is run as its own database query and the results are concatenated, so
  /// predicates act as OR. An entity that matches several predicates appears once per match: p1 =
  /// {A,B} and p2 = {B,C} give [A,B,B,C]. Grouping and ordering are then reapplied in memory over
  /// the combined list before skip and take.
  /// </summary>
  public async Task<IList<TEntity>> GetByFilterAsync<TOrderBy>(
    CancellationToken cancellationToken,
    IColibriDbContext ctx,
    IList<Expression<Func<TEntity, bool>>> predicates,
    Expression<Func<TEntity, object>>[] includeProperties,
    Expression<Func<TEntity, TOrderBy>> orderBy,
    int? skipResults,
    int? maxResults,
    Expression<Func<TEntity, TOrderBy>> groupBy,
    Expression<Func<TEntity, int>> havingMax,
    bool orderByDesc = false)
  {
    using var executionContext = new DataLoadingContext();

    // Either the caller's token or a five-minute timeout cancels the work, because both are linked
    // into linkedToken.
    using var cts = new CancellationTokenSource(TimeSpan.FromMinutes(5));
    using var linkedCTS = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, cts.Token);
    var linkedToken = linkedCTS.Token;


    try
    {
      var entities = new List<TEntity>();
      IQueryable<TEntity> entityResults = GetIQueryable(ctx);
      foreach (var includeProperty in includeProperties)
      {
        entityResults = entityResults.Include(includeProperty);
      }
      // Without predicates the whole set is queried once, with the same grouping and ordering.
      if (predicates != null && predicates.Count > 0)
      {
        foreach (var predicate in predicates)
        {
          if (linkedToken.IsCancellationRequested)
          {
            throw new OperationCanceledException();
          }

          // AsExpandable lets LinqKit expand predicates composed with Invoke or PredicateBuilder
          // before EF translates them.
          var current = entityResults.AsExpandable().Where(predicate);

          if (groupBy != null && (havingMax != null))
          {
            // Each group keeps only its row with the highest havingMax value. For example,
            // grouping by a key with havingMax selecting a version number keeps the highest
            // version per key.
            current = current.AsExpandable()
              .GroupBy(groupBy)
              .Select(g => g.AsQueryable().OrderByDescending(havingMax).FirstOrDefault());
          }

          if (orderBy != null)
          {
            current = orderByDesc ? current.AsExpandable().OrderByDescending(orderBy) : current.AsExpandable().OrderBy(orderBy);
          }

          // Cancellation noticed at this point returns an empty list instead of throwing.
          if (linkedToken.IsCancellationRequested)
          {
            return new List<TEntity>();
          }
          var entitiesPerPredicate = await current.AsQueryable()
            .ToListAsync(linkedToken).ConfigureAwait(false);

          entities.AddRange(entitiesPerPredicate);
        }
      }
      else
      {
        if (groupBy != null && (havingMax != null))
        {
          entityResults = entityResults.AsExpandable()
            .GroupBy(groupBy)
            .Select(g => g.AsQueryable().OrderByDescending(havingMax).FirstOrDefault());
        }

        if (orderBy != null)
        {
          entityResults = orderByDesc ? entityResults.AsExpandable().OrderByDescending(orderBy) : entityResults.AsExpandable().OrderBy(orderBy);
        }

        var entitiesPerPredicate = await entityResults.ToListAsync(linkedToken).ConfigureAwait(false);

        entities.AddRange(entitiesPerPredicate);
      }

      linkedToken.ThrowIfCancellationRequested();

      // The second pass runs in memory on the combined list. Grouping again reduces winners from
      // different predicates to one per group, and ordering again restores an order that
      // concatenation broke.
      entityResults = entities.AsQueryable();

      if (groupBy != null && havingMax != null)
      {
        entityResults = entityResults.AsExpandable().GroupBy(groupBy)
          .Select(g => g.AsQueryable().OrderByDescending(havingMax).FirstOrDefault());
      }

      if (orderBy != null)
      {
        entityResults = orderByDesc ? entityResults.AsExpandable().OrderByDescending(orderBy) : entityResults.AsExpandable().OrderBy(orderBy);
      }

      // Skip is applied only when orderBy is given, while maxResults applies either way. With skip
      // 10, take 5 and an order, the result holds items 11 to 15 of the merged, sorted list.
      if (skipResults.HasValue && orderBy != null)
      {
        entityResults = entityResults.AsExpandable().Skip(skipResults.Value);
      }

      if (maxResults.HasValue)
      {
        entityResults = entityResults.AsExpandable().Take(maxResults.Value);
      }

      linkedToken.ThrowIfCancellationRequested();


      entities = entityResults.ToList();

      linkedToken.ThrowIfCancellationRequested();

      // The load pipeline runs only on the final page, not on rows dropped by grouping, skip or
      // take.
      this.MakeEntitiesReadyForUseInApp(entities);

      return entities;
    }
    catch (Exception e)
    {
      // Any failure after cancellation, including the five-minute timeout, becomes
      // OperationCanceledException. Other failures are logged and rethrown with their original
      // stack.
      if (linkedToken.IsCancellationRequested)
      {
        throw new OperationCanceledException();
      }

      log.Error("Error in GetByFilterAsync: ", e);
      throw;
    }
  }

  public async Task<int> SaveAsync(CancellationToken cancellationToken, TEntity entity)
  {
    // The single entity is wrapped in a list so it goes through the same checks and pipeline as a
    // batch.
    return await this.SaveAsync(cancellationToken, new List<TEntity> { entity })
      .ConfigureAwait(false);
  }

  /// <summary>
  /// Steps run in this order: readonly check, then an empty-list shortcut that returns 0 before any
  /// context is created, then the save pipeline, apply, a cancellation check, save and tracking
  /// reset. Tracking states are reset only after a successful save, so a failed save leaves them as
  /// they were.
  /// </summary>
  public virtual async Task<int> SaveAsync(CancellationToken cancellationToken, IList<TEntity> entities)
  {
    if (IsReadonly())
    {
      throw new Exception("Repository is read only!");
    }

    if (entities.Count == 0) return 0;

    using IColibriDbContext ctx = new ColibriDbContext(this.userDbConnection.ReadonlyColibriDbConnection);

    try
    {
      // With automatic change detection off, EF does not compare snapshots, so what is written
      // depends on the states ApplyChanges sets.
      ctx.ConfigurationAutoDetectChangesEnabled = false;

      if (!LoadSaveHandlersDisabledContext.IsLoadSaveHandlingDisabled)
      {
        this.saveHandler.Process(entities);
      }

      using (new DataSavingContext())
      {
        ctx.ApplyChanges(entities);
        
        // This is the last cancellation point. SaveChangesAsync is called without the token, so
        // once the write starts this token does not stop it.
        cancellationToken.ThrowIfCancellationRequested();

        var affectedRows = await ctx.SaveChangesAsync().ConfigureAwait(false);

        // This runs only when SaveChangesAsync did not throw. The value returned is the count
        // reported by SaveChangesAsync.
        this.entityRecursion.SetTrackingStateToUnchanged(entities);

        return affectedRows;
      }
    }
    catch (DbUpdateConcurrencyException ex)
    {
      // Serializing the entities is skipped unless debug logging is on. The exception is always
      // wrapped in ColibriDbUpdateConcurrencyException with the EF exception as inner.
      if (log.IsDebugEnabled)
      {
        var serializedObject = serializationService.Serialize(entities, SerializationContext.WebApi);

        var message = ex.Message + " Invalid object serialized: " + Environment.NewLine + serializedObject;

        log.Debug(message);
        log.Debug(ex.Entries?.FirstOrDefault()?.Entity);
        log.Debug((object)ex.Entries?.FirstOrDefault()?.State);
      }
      
      throw new ColibriDbUpdateConcurrencyException("Concurrency Exception on Save", ex);

    }
    catch (InvalidOperationException e)
    {
      var serializedObject = serializationService.Serialize(entities, SerializationContext.WebApi);

      var message = e.Message + " Invalid object serialized: " + Environment.NewLine + serializedObject;


      log.Error(message);

      // The new exception carries the serialized entities in its message, and its inner exception
      // is e.InnerException rather than e.
      throw new InvalidOperationException(message, e.InnerException);
    }
    catch (OperationCanceledException)
    {
      // Cancellation is rethrown as is, before the general catch below could wrap it in a plain
      // Exception.
      throw;
    }
    catch (Exception ex)
    {
      var serializedObject = serializationService.Serialize(entities, SerializationContext.WebApi);

      var message = ex.Message + " Invalid object serialized: " + Environment.NewLine + serializedObject;

      log.Error(message);
      log.Error(ex.InnerException?.InnerException);

      // Other failures are logged together with the innermost-but-one exception and rethrown as a
      // plain Exception whose message contains the serialized entities.
      throw new Exception(message, ex.InnerException);
    }
  }

  /// <summary>
  /// SetAsModified is called on a context created for this call and disposed on return, and no
  /// SaveChanges is issued here.
  /// </summary>
  public void Edit(TEntity entity)
  {
    using IColibriDbContext ctx = new ColibriDbContext(this.userDbConnection.ReadonlyColibriDbConnection);
    ctx.SetAsModified(entity);
  }

  public async Task<int> DeleteAsync(CancellationToken cancellationToken, TEntity entity)
  {
    // The Deleted state is what the save path applies. The readonly check and the save pipeline
    // therefore also govern deletes.
    entity.TrackingState = TrackingState.Deleted;
    return await this.SaveAsync(cancellationToken, entity).ConfigureAwait(false);
  }

  public async Task<int> DeleteAsync(CancellationToken cancellationToken, TId id)
  {
    // The entity is loaded first, so the load pipeline runs on it before the delete. A missing id
    // returns 0 affected rows.
    var entity = await this.GetSingleAsync(cancellationToken, id).ConfigureAwait(false);
    if (entity == null) return 0;

    entity.TrackingState = TrackingState.Deleted;
    return await this.SaveAsync(cancellationToken, entity).ConfigureAwait(false);
  }

  public async Task<int> CountAsync(CancellationToken cancellationToken, IList<Expression<Func<TEntity, bool>>> predicates)
  {
    // Passing Object as TOrderBy with null groupBy and havingMax gives a plain per-predicate
    // count.
    return await this.CountAsync<Object>(cancellationToken, predicates, null, null).ConfigureAwait(false);
  }

  /// <summary>
  /// Counts are summed per predicate, matching how GetByFilterAsync concatenates results before its
  /// in-memory pass. If p1 matches 3 rows and p2 matches 2 rows, one of which is shared, the count
  /// is 5. Without predicates the whole set is counted and groupBy is ignored.
  /// </summary>
  public async Task<int> CountAsync<TOrderBy>(CancellationToken cancellationToken, IList<Expression<Func<TEntity, bool>>> predicates, Expression<Func<TEntity, TOrderBy>> groupBy, Expression<Func<TEntity, int>> havingMax)
  {
    try
    {
      using IColibriDbContext ctx = new ColibriDbContext(this.userDbConnection.ReadonlyColibriDbConnection);

      int count = 0;
      var queryable = GetIQueryable(ctx);

      if (predicates != null && predicates.Count > 0)
      {
        foreach (var predicate in predicates)
        {
          var current = queryable.AsExpandable().Where(predicate);

          if (groupBy != null && (havingMax != null))
          {
            current = current.AsExpandable()
              .GroupBy(groupBy)
              .Select(g => g.AsQueryable().OrderByDescending(havingMax).FirstOrDefault());
          }

          var currentCount = await current.AsExpandable().CountAsync(cancellationToken).ConfigureAwait(false);
          count += currentCount;
        }
      }
      else
      {
        count = await queryable.CountAsync(cancellationToken).ConfigureAwait(false);
      }

      return count;
    }
    catch (EntityCommandExecutionException)
    {
      if (cancellationToken.IsCancellationRequested)
      {
        throw new OperationCanceledException();
      }

      throw;
    }
  }

  private async Task<TEntity> GetSingleAsync(
    CancellationToken cancellationToken,
    IColibriDbContext ctx,
    TId oid)
  {
    using var executionContext = new DataLoadingContext();

    try
    {
      var entity = await Filter(GetIQueryable(ctx), x => x.Oid, oid)
        .FirstOrDefaultAsync(cancellationToken).ConfigureAwait(false);

      if (entity == null) return null;

      this.MakeEntitiesReadyForUseInApp(new[] { entity });
      return entity;
    }
    catch (EntityCommandExecutionException)
    {
      if (cancellationToken.IsCancellationRequested)
      {
        throw new OperationCanceledException();
      }

      throw;
    }
  }


  /// <summary>
  /// Every read path funnels through here, so the ambient disabled flag turns off the load pipeline
  /// for all of them.
  /// </summary>
  private void MakeEntitiesReadyForUseInApp(IList<TEntity> entities)
  {
    if (!IsLoadSaveHandlingDisabled())
    {
      this.loadHandler.Process(entities);
    }
  }

  private static IQueryable<TEntity> GetIQueryable(IColibriDbContext ctx)
  {
    return ctx.GetSet<TEntity>();
  }

  private static IQueryable<TEntity> GetIQueryable(IColibriDbContext ctx, params Expression<Func<TEntity, object>>[] includeProperties)
  {
    var query = GetIQueryable(ctx);

    // Aggregate chains one Include per expression; an empty array leaves the set unchanged.
    query = includeProperties.Aggregate(query, (current, includeProperty) => current.Include(includeProperty));

    return query;
  }

  /// <summary>
  /// Builds a translatable equality predicate from a property selector. Given x =&gt; x.Oid and
  /// value 42, it produces x =&gt; x.Oid == 42 by reusing the selector's own parameter. A selector
  /// whose body is not a property access, such as a field or a method call, throws
  /// ArgumentException.
  /// </summary>
  private static IQueryable<TEntity> Filter<TProperty>(
    IQueryable<TEntity> dbSet,
    Expression<Func<TEntity, TProperty>> property,
    TProperty value) where TProperty : IComparable
  {
    var prop = property.Body as MemberExpression;
    if (prop == null || prop.Member is not PropertyInfo)
    {
      throw new ArgumentException("Property expected", "property");
    }

    var member = property.Body;
    // The constant is typed as TProperty so that both operands of Expression.Equal have the same
    // type.
    var constant = Expression.Constant(value, typeof(TProperty));
    var equality = Expression.Equal(member, constant);
    var lambda = Expression.Lambda<Func<TEntity, bool>>(equality, property.Parameters.Single());

    return dbSet.Where(lambda);
  }



  /// <summary>
  /// Reads an ambient static flag instead of instance state, so whichever scope set the flag
  /// decides whether saves are allowed.
  /// </summary>
  private bool IsReadonly()
  {
    return ReadonlyRepositoryContext.IsReadonlyRepository;
  }

  private bool IsLoadSaveHandlingDisabled()
  {
    return LoadSaveHandlersDisabledContext.IsLoadSaveHandlingDisabled;
  }
}
