/*
 * Builds the save pipeline for job measurement data from its single handler, which serializes the
 * data and compresses it into the blob field.
 */
namespace Selratia.Persistence.Common.Handlers.JobMeasurementDataHandler;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

public class JobMeasurementDataSavePipeline<TEntity> : GenericSavePipeline<TEntity> where TEntity : JobMeasurementData
{
  public JobMeasurementDataSavePipeline(SaveJobMeasurementDataBlobHandler<TEntity> saveJobMeasurementDataBlobHandler) : base(saveJobMeasurementDataBlobHandler)
  { }
}
