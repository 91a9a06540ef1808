/*
 * Runs as a save step that asks each entity implementing IDeletableRootEntity to record its
 * deleted items; entities that do not implement it are passed over by the null-conditional call.
 */
using System.Collections.Generic;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Persistence.Common.Handlers.Deletion
{
    public class DeletionSaveHandler<TEntity> : GenericHandler<TEntity>
        where TEntity : ModelBase
    {
        protected override void DoWork(IList<TEntity> entities)
        {
            foreach (var entity in entities)
            {
                (entity as IDeletableRootEntity)?.AddDeletedItems();
            }
        }
    }
}
