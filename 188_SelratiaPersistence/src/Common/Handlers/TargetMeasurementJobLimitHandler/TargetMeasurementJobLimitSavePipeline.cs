/*
 * Save pipeline with a single step for target measurement job limits, compressing
 * AdditionalLimitValues into AdditionalLimitValuesBlob.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Persistence.Common.Handlers;

namespace Selratia.Persistence.Common.Handlers.TargetMeasurementJobLimitHandler;

public class TargetMeasurementJobLimitSavePipeline<TEntity> : GenericSavePipeline<TEntity> where TEntity : TargetMeasurementJobLimit
{
    public TargetMeasurementJobLimitSavePipeline
    (
        SaveAdditionalLimitValuesHandler<TEntity> saveAdditionalLimitValuesHandler
    ) : base(saveAdditionalLimitValuesHandler)
    {
    }
}
