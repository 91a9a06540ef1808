/*
 * Builds the save pipeline for color-quality jobs from nine handlers. The first two change the job
 * itself: one guesses bandpass correction, and the other rebuilds evaluations. A deletion handler
 * comes next, then the per-part savers for settings, conditions, target, sequences and substrate,
 * and finally a pass that unifies custom property types.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Persistence.Common.Handlers.Deletion;

namespace Selratia.Persistence.Common.Handlers.ColorQualityHandler;

public class ColorQualitySavePipeline<TEntity> : GenericSavePipeline<TEntity> where TEntity : ColorQuality
{
    /// <summary>
    /// The array keeps this parameter order, so the job-mutating handlers are placed ahead of the
    /// part savers that receive the already-adjusted jobs.
    /// </summary>
    public ColorQualitySavePipeline(
        SaveJobMigrateHandler<TEntity> saveJobMigrateHandler,
        SaveJobCreateEvaluationHandler<TEntity> saveJobCreateEvaluationHandler,
        DeletionSaveHandler<TEntity> deletionSaveHandler,
        SaveJobSettingsHandler<TEntity> saveQcLayoutSettingsHandler,
        SaveJobConditionHandler<TEntity> saveJobConditionHandler,
        SaveJobTargetHandler<TEntity> saveJobTargetHandler,
        SaveJobSequenceHandler<TEntity> saveJobSequenceHandler,
        SaveJobSubstrateHandler<TEntity> saveJobSubstrateHandler,
        SaveJobPropertyHandler<TEntity> saveJobPropertyHandler
    ) : base(new GenericHandler<TEntity>[]
        {
            saveJobMigrateHandler,
            saveJobCreateEvaluationHandler,
            deletionSaveHandler,
            saveQcLayoutSettingsHandler,
            saveJobConditionHandler,
            saveJobTargetHandler,
            saveJobSequenceHandler,
            saveJobSubstrateHandler,
            saveJobPropertyHandler
        })
    { }
}
