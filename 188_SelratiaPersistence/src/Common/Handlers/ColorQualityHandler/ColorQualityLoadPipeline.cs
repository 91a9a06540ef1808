/*
 * Builds the load pipeline for color-quality jobs from six handlers. Each handler collects one
 * part of every job in a batch (settings, conditions, target, sequences, substrate) and passes it
 * to that part's load pipeline, or resolves custom properties through a cache.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Persistence.Common.Handlers.ColorQualityHandler;

public class ColorQualityLoadPipeline<TEntity> : GenericLoadPipeline<TEntity> where TEntity : ColorQuality
{
    /// <summary>
    /// The array given to the base keeps this parameter order, so reordering the parameters changes
    /// the handler order the base pipeline receives.
    /// </summary>
    public ColorQualityLoadPipeline(
        LoadJobSettingsHandler<TEntity> loadQcLayoutSettingsHandler,
        LoadJobConditionHandler<TEntity> loadJobConditionHandler,
        LoadJobTargetHandler<TEntity> loadJobTargetHandler,
        LoadJobSequenceHandler<TEntity> loadJobSequenceHandler,
        LoadJobSubstrateHandler<TEntity> loadJobSubstrateHandler,
        LoadJobPropertyHandler<TEntity> loadJobPropertyHandler
    ) : base(new GenericHandler<TEntity>[]
        {
            loadQcLayoutSettingsHandler,
            loadJobConditionHandler,
            loadJobTargetHandler,
            loadJobSequenceHandler,
            loadJobSubstrateHandler,
            loadJobPropertyHandler
        })
    { }
}
