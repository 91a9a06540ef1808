/*
 * Builds the save pipeline for JobSequence entities by passing the measurement blob saver and then
 * the sequence metadata saver to the GenericSavePipeline base, in that argument order.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Persistence.Common.Handlers.JobTargetHandler;

namespace Selratia.Persistence.Common.Handlers.JobSequenceHandler;

public class JobSequenceSavePipeline<TEntity>(
    SaveJobMeasurementBlobHandler<TEntity> saveJobMeasurementBlobHandler,
    SaveJobSequenceMetaDataHandler<TEntity> saveJobSequenceMetaDataHandler
)
    : GenericSavePipeline<TEntity>(saveJobMeasurementBlobHandler, saveJobSequenceMetaDataHandler) where TEntity : JobSequence;
