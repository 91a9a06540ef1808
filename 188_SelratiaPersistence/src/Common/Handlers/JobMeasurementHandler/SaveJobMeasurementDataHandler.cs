/*
 * Collects the JobMeasurementData child of each job measurement, skipping null ones, and runs them
 * through the injected JobMeasurementData save pipeline as one batch.
 */
namespace Selratia.Persistence.Common.Handlers.JobMeasurementHandler;

using System.Collections.Generic;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;

public class SaveJobMeasurementDataHandler<TEntity> : GenericHandler<TEntity> where TEntity : JobMeasurement
{
  private readonly ISavePipeline<JobMeasurementData> saveHandler;

  public SaveJobMeasurementDataHandler(ISavePipeline<JobMeasurementData> saveHandler)
  {
    this.saveHandler = saveHandler;
  }

  protected override void DoWork(IList<TEntity> entities)
  {
    IList<JobMeasurementData> jobMeasurementDatas = new List<JobMeasurementData>();
    foreach (TEntity entity in entities)
    {
      if (entity.JobMeasurementData is not null)
      {
        jobMeasurementDatas.Add(entity.JobMeasurementData);
      }
    }
    // This call is made even when no entity has data, in which case the pipeline receives an empty
    // list.
    saveHandler.Process(jobMeasurementDatas);
  }
}
