using System.ComponentModel;
using System.Linq.Expressions;
using Selratia.Domain.Abstractions.Interfaces;

namespace Selratia.Domain.Interfaces.Persistence;

/// <summary>
/// Defined behaviors for every entity repository.
/// </summary>
/// <typeparam name="TEntity">Type of the entity.</typeparam>
/// <typeparam name="TId">Type of used EntityId like int.</typeparam>
public interface IEntityRepository<TEntity, in TId>
   where TEntity : class, ITrackable, INotifyPropertyChanged, IEntity<TId>
   where TId : IComparable
{
   /// <summary>
   /// includeProperties lists navigation properties to load eagerly; none loads only the entity
   /// itself.
   /// </summary>
   Task<IList<TEntity>> GetAllAsync( CancellationToken cancellationToken,
                                     params Expression<Func<TEntity, object?>>[] includeProperties );

   /// <summary>
   /// Uses the caller's context so that loaded entities stay tracked by it.
   /// </summary>
   Task<IList<TEntity>> GetAllAsync( CancellationToken cancellationToken,
                                     IColibriDbContext ctx,
                                     params Expression<Func<TEntity, object?>>[] includeProperties );

   /// <summary>
   /// Returns only one specified TEntity typed instance or null.
   /// </summary>
   /// <param name="cancellationToken">A <see cref="CancellationToken"/> to cancel this operation.</param>
   /// <param name="id">Id of specified TEntity instance.</param>
   Task<TEntity?> GetSingleAsync( CancellationToken cancellationToken, TId id );

   /// <summary>
   /// Returns only one specified TEntity typed instance or null.
   /// </summary>
   /// <param name="cancellationToken">A <see cref="CancellationToken"/> to cancel this operation.</param>
   /// <param name="id">Id of specified TEntity instance.</param>
   /// <param name="includeProperties">Specified propterty, which also shall be loaded from database.</param>
   Task<TEntity?> GetSingleAsync( CancellationToken cancellationToken,
                                  TId id,
                                  params Expression<Func<TEntity, object?>>[] includeProperties );

   /// <summary>
   /// Returns only one specified TEntity typed instance or null.
   /// </summary>
   /// <param name="cancellationToken">A <see cref="CancellationToken"/> to cancel this operation.</param>
   /// <param name="ctx">Reuseable context.</param>
   /// <param name="oid">Oid of specified TEntity instance.</param>
   /// <param name="includeProperties">Specified propterty, which also shall be loaded from database.</param>
   Task<TEntity?> GetSingleAsync( CancellationToken cancellationToken,
                                  IColibriDbContext ctx,
                                  TId oid,
                                  params Expression<Func<TEntity, object?>>[] includeProperties );

   /// <summary>
   /// Returns a collection of specified TEntity typed instances by the given filter expression.
   /// </summary>
   /// <param name="cancellationToken">A <see cref="CancellationToken"/> to cancel this operation.</param>
   /// <param name="predicates">Expression to filter the TEntity instances.</param>
   /// <param name="includeProperties">Specified propterty, which also shall be loaded from database.</param>
   /// <param name="skipResults">Number of result set entries to be skipped.</param>
   /// <param name="maxResults">Maximum number of result set entries to be returned.</param>
   /// <param name="groupBy"> Used in linq statement</param>
   /// <param name="havingMax"> Used in linq statement</param>
   /// <param name="orderBy">Expression to order the result set.</param>
   /// <param name="orderByDesc">Determines whether order in descening or ascending order.</param>
   Task<IList<TEntity>> GetByFilterAsync<TOrderBy>(
      CancellationToken cancellationToken,
      IList<Expression<Func<TEntity, bool>>>? predicates,
      Expression<Func<TEntity, object?>>[]? includeProperties = null,
      Expression<Func<TEntity, TOrderBy>>? orderBy = null,
      int? skipResults = null,
      int? maxResults = null,
      Expression<Func<TEntity, TOrderBy>>? groupBy = null,
      Expression<Func<TEntity, int>>? havingMax = null,
      bool orderByDesc = false );

   /// <summary>
   /// Returns a collection of specified TEntity typed instances by the given filter expression.
   /// </summary>
   /// <param name="cancellationToken">A <see cref="CancellationToken"/> to cancel this operation.</param>
   /// <param name="ctx">Context shall be reused.</param>
   /// <param name="predicates">Expression to filter the TEntity instances.</param>
   /// <param name="includeProperties">Specified propterty, which also shall be loaded from database.</param>
   /// <param name="skipResults">Number of result set entries to be skipped.</param>
   /// <param name="maxResults">Maximum number of result set entries to be returned.</param>
   /// <param name="groupBy"> Used in linq statement</param>
   /// <param name="havingMax"> Used in linq statement</param>
   /// <param name="orderBy">Expression to order the result set.</param>
   /// <param name="orderByDesc">Determines whether order in descening or ascending order.</param>
   Task<IList<TEntity>> GetByFilterAsync<TOrderBy>(
      CancellationToken cancellationToken,
      IColibriDbContext ctx,
      IList<Expression<Func<TEntity, bool>>>? predicates,
      Expression<Func<TEntity, object?>>[]? includeProperties = null,
      Expression<Func<TEntity, TOrderBy>>? orderBy = null,
      int? skipResults = null,
      int? maxResults = null,
      Expression<Func<TEntity, TOrderBy>>? groupBy = null,
      Expression<Func<TEntity, int>>? havingMax = null,
      bool orderByDesc = false );

   /// <summary>
   /// Saves a single specified TEntity typed instance to the database.
   /// </summary>
   /// <param name="cancellationToken">A <see cref="CancellationToken"/> to cancel this operation.</param>
   /// <param name="entity">Entity which will be saved.</param>
   Task<int> SaveAsync( CancellationToken cancellationToken, TEntity entity );

   /// <summary>
   /// Saves several specified TEntity typed instances to the database.
   /// </summary>
   /// <param name="cancellationToken">A <see cref="CancellationToken"/> to cancel this operation.</param>
   /// <param name="entities">A list of entities which will be saved.</param>
   Task<int> SaveAsync( CancellationToken cancellationToken, IList<TEntity> entities );

   /// <summary>
   /// Makes changes in an existing item.
   /// </summary>
   /// <param name="entity">Modificated entity.</param>
   void Edit( TEntity entity );

   /// <summary>
   /// Deletes the given entity.
   /// </summary>
   /// <param name="cancellationToken">A <see cref="CancellationToken"/> to cancel this operation.</param>
   /// <param name="entity">Entity to be deleted.</param>
   Task<int> DeleteAsync( CancellationToken cancellationToken, TEntity entity );

   /// <summary>
   /// Deletes the entity by id.
   /// </summary>
   /// <param name="cancellationToken">A <see cref="CancellationToken"/> to cancel this operation.</param>
   /// <param name="id">Id of entity to be deleted.</param>
   Task<int> DeleteAsync( CancellationToken cancellationToken, TId id );

   /// <summary>
   /// Counts all entities of the specific type.
   /// </summary>
   /// <param name="cancellationToken">A <see cref="CancellationToken"/> to cancel this operation.</param>
   /// <param name="predicates">Expression to filter the TEntity instances.</param> 
   Task<int> CountAsync( CancellationToken cancellationToken,
                         IList<Expression<Func<TEntity, bool>>>? predicates );

   /// <summary>
   /// Counts all entities of the specific type.
   /// </summary>
   /// <param name="cancellationToken">A <see cref="CancellationToken"/> to cancel this operation.</param>
   /// <param name="predicates">Expression to filter the TEntity instances.</param> 
   /// <param name="groupBy"> Used in linq statement</param>
   /// <param name="havingMax"> Used in linq statement</param>
   Task<int> CountAsync<TOrderBy>( CancellationToken cancellationToken,
                         IList<Expression<Func<TEntity, bool>>>? predicates,
                         Expression<Func<TEntity, TOrderBy>>? groupBy,
                         Expression<Func<TEntity, int>>? havingMax );

}
