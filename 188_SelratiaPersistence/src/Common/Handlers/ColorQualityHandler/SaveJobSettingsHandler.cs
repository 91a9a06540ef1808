/*
 * Gathers the settings object of each job in a batch and saves them with a single call to the
 * settings save pipeline.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;
using System.Collections.Generic;

namespace Selratia.Persistence.Common.Handlers.ColorQualityHandler;

public class SaveJobSettingsHandler<TEntity> : GenericHandler<TEntity> where TEntity : ColorQuality
{
    private readonly ISavePipeline<JobSettings> saveHandler;

    public SaveJobSettingsHandler(ISavePipeline<JobSettings> saveHandler)
    {
        this.saveHandler = saveHandler;
    }

    protected override void DoWork(IList<TEntity> entities)
    {
        // Jobs whose Settings is null are left out; the pipeline is still called when the list
        // ends up empty.
        IList<JobSettings> items = new List<JobSettings>();
        foreach (var entity in entities)
        {
            if (entity.Settings != null)
                items.Add(entity.Settings);
        }

        saveHandler.Process(items);
    }
}
