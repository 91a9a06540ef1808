/*
 * Calls GuessBandpassCorrection on every job in a batch before the job is saved.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using System.Collections.Generic;

namespace Selratia.Persistence.Common.Handlers.ColorQualityHandler;

public class SaveJobMigrateHandler<TEntity> : GenericHandler<TEntity> where TEntity : ColorQuality
{
    protected override void DoWork(IList<TEntity> entities)
    {
        foreach (var entity in entities)
        {
            entity.GuessBandpassCorrection();
        }
    }
}
