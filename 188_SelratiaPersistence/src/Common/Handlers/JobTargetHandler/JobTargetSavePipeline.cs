/*
 * Assembles the job target save pipeline from four steps that mirror the load side: image data
 * blobs, image point blobs, job measurements and job sequence metadata. The last two handlers
 * require AbstractJobSequence, so JobTarget must satisfy that constraint too.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.PatchesChartAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;

namespace Selratia.Persistence.Common.Handlers.JobTargetHandler;

public class JobTargetSavePipeline<TEntity> : GenericSavePipeline<TEntity>
  where TEntity : JobTarget
{
  public JobTargetSavePipeline(SaveImageDataBlobHandler<TEntity> saveImageDataBlobHandler,
    SaveImagePointsBlobHandler<TEntity> saveImagePointsBlobHandler,
    SaveJobMeasurementBlobHandler<TEntity> saveJobMeasurementBlobHandler,
    SaveJobSequenceMetaDataHandler<TEntity> saveJobSequenceMetaDataHandler)
    : base(saveImageDataBlobHandler,
      saveImagePointsBlobHandler,
      saveJobMeasurementBlobHandler,
      saveJobSequenceMetaDataHandler)
  {
  }
}
