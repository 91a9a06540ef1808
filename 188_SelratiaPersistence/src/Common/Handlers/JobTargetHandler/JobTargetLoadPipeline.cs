/*
 * Assembles the job target load pipeline from four steps: image data blobs, image point blobs, job
 * measurements and job sequence metadata. The last two handlers require AbstractJobSequence, so
 * the JobTarget constraint must satisfy that as well.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.PatchesChartAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;

namespace Selratia.Persistence.Common.Handlers.JobTargetHandler;

public class JobTargetLoadPipeline<TEntity> : GenericLoadPipeline<TEntity>
  where TEntity : JobTarget
{
  public JobTargetLoadPipeline(LoadImageDataBlobHandler<TEntity> loadImageDataBlobHandler,
    LoadImagePointsBlobHandler<TEntity> loadImagePointsBlobHandler,
    LoadJobMeasurementHandler<TEntity> loadJobMeasurementHandler,
    LoadJobSequenceMetaDataHandler<TEntity> loadJobSequenceMetaDataHandler)
    : base(loadImageDataBlobHandler,
      loadImagePointsBlobHandler,
      loadJobMeasurementHandler,
      loadJobSequenceMetaDataHandler)
  {
  }
}
