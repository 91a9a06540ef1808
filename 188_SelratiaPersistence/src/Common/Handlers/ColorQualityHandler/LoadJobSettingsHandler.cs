/*
 * Gathers the settings object of each job in a batch and loads them with one call to the settings
 * pipeline.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;
using System.Collections.Generic;

namespace Selratia.Persistence.Common.Handlers.ColorQualityHandler;

public class LoadJobSettingsHandler<TEntity> : GenericHandler<TEntity> where TEntity : ColorQuality
{
    private readonly ILoadPipeline<JobSettings> loadHandler;

    public LoadJobSettingsHandler(ILoadPipeline<JobSettings> loadHandler)
    {
        this.loadHandler = loadHandler;
    }

    protected override void DoWork(IList<TEntity> entities)
    {
        // Jobs without settings add nothing, so the list may be shorter than the batch; for
        // example, 4 jobs with one null Settings give 3 items.
        IList<JobSettings> items = new List<JobSettings>();
        foreach (var entity in entities)
        {
            if (entity.Settings != null)
                items.Add(entity.Settings);
        }

        loadHandler.Process(items);
    }
}
