/*
 * Builds the save pipeline for JobSequenceMetaData entities by passing its one blob-saving handler
 * to the GenericSavePipeline base.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Persistence.Common.Handlers.JobSequenceMetaDataHandler;

public class JobSequenceMetaDataSavePipeline<TEntity>(SaveJobSequenceMetaDataBlobHandler<TEntity> saveJobSequenceMetaDataBlobHandler)
    : GenericSavePipeline<TEntity>(saveJobSequenceMetaDataBlobHandler)
    where TEntity : JobSequenceMetaData;
