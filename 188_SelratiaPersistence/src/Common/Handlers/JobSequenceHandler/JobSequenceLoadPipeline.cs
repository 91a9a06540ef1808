/*
 * Builds the load pipeline for JobSequence entities by passing the measurement loader and then the
 * sequence metadata loader to the GenericLoadPipeline base, in that argument order.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Persistence.Common.Handlers.JobTargetHandler;

namespace Selratia.Persistence.Common.Handlers.JobSequenceHandler;

public class JobSequenceLoadPipeline<TEntity>(
    LoadJobMeasurementHandler<TEntity> loadJobMeasurementHandler,
    LoadJobSequenceMetaDataHandler<TEntity> loadJobSequenceMetaDataHandler
)
    : GenericLoadPipeline<TEntity>(loadJobMeasurementHandler, loadJobSequenceMetaDataHandler) where TEntity : JobSequence;
