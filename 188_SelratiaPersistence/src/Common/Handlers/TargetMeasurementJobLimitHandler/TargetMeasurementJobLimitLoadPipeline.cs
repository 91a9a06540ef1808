/*
 * Load pipeline with a single step for target measurement job limits, restoring
 * AdditionalLimitValues from a blob that may be plain JSON or compressed.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Persistence.Common.Handlers;

namespace Selratia.Persistence.Common.Handlers.TargetMeasurementJobLimitHandler;

public class TargetMeasurementJobLimitLoadPipeline<TEntity> : GenericLoadPipeline<TEntity> where TEntity : TargetMeasurementJobLimit
{
    public TargetMeasurementJobLimitLoadPipeline
    (
        LoadAdditionalLimitValuesHandler<TEntity> loadAdditionalLimitValuesHandler
    ) : base(loadAdditionalLimitValuesHandler)
    {
    }
}
