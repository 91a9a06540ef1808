/*
 * Converts the stored custom properties of each job in a batch into domain properties through the
 * property-type cache, running one asynchronous conversion per job and blocking until all finish.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Selratia.Persistence.Common.Handlers.ColorQualityHandler;

public class LoadJobPropertyHandler<TEntity> : GenericHandler<TEntity> where TEntity : ColorQuality
{
    private ICustomPropertyTypeCache customPropertyTypeCache;

    public LoadJobPropertyHandler(ICustomPropertyTypeCache customPropertyTypeCache)
    {
        this.customPropertyTypeCache = customPropertyTypeCache;
    }

    protected override void DoWork(IList<TEntity> entities)
    {
        // A null or empty batch starts no tasks at all.
        if (entities == null || entities.Count == 0)
            return;

        var tasks = new List<Task>();

        foreach (var colorQuality in entities)
        {
            if (colorQuality == null)
                continue;

            // Each call starts its conversion at once, so all jobs convert concurrently; null
            // entries are skipped.
            tasks.Add(customPropertyTypeCache.PropertiesToDomainPropertiesAsync(colorQuality));
        }

        // The wait runs inside a thread-pool task, so awaiting WhenAll does not resume on the
        // caller's context. Wait blocks until every conversion ends and rethrows any failure
        // wrapped in an AggregateException.
        Task.Run(async () => await Task.WhenAll(tasks)).Wait();
    }
}
