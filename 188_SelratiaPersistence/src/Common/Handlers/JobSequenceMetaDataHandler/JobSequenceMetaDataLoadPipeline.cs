/*
 * Builds the load pipeline for JobSequenceMetaData entities by passing its one blob-loading
 * handler to the GenericLoadPipeline base.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Persistence.Common.Handlers.JobSequenceMetaDataHandler;

public class JobSequenceMetaDataLoadPipeline<TEntity>(LoadJobSequenceMetaDataBlobHandler<TEntity> loadJobSequenceMetaDataBlobHandler)
    : GenericLoadPipeline<TEntity>(loadJobSequenceMetaDataBlobHandler)
    where TEntity : JobSequenceMetaData;
