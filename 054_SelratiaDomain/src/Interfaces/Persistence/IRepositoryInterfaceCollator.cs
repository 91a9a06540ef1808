/*
 * Finds an IBaseRepository by entity type, either generically or through a Type, and saves lists
 * of ModelBase entities, optionally for one given type.
 */
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Interfaces.Persistence.Repositories;

namespace Selratia.Domain.Interfaces.Persistence;

public interface IRepositoryInterfaceCollator
{
   IBaseRepository GetBaseRepository<TEntity>()
      where TEntity : ModelBase;

   IBaseRepository GetBaseRepository( Type entityType );

   Task<int> SaveAsync( IList<ModelBase> entities, CancellationToken cancellationToken );

   Task<int> SaveAsync( Type type,
                        IList<ModelBase> entities,
                        CancellationToken cancellationToken );
}
