/*
 * Gathers the non-null metadata children of the job measurements into one list and hands it to the
 * metadata save pipeline as a single batch.
 */
namespace Selratia.Persistence.Common.Handlers.JobMeasurementHandler;

using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;

public class SaveJobMeasurementMetaDataHandler<TEntity> : GenericHandler<TEntity> where TEntity : JobMeasurement
{
  private readonly ISavePipeline<JobMeasurementMetaData> saveHandler;

  public SaveJobMeasurementMetaDataHandler(ISavePipeline<JobMeasurementMetaData> saveHandler)
  {
    this.saveHandler = saveHandler;
  }

  protected override void DoWork(IList<TEntity> entities)
  {
    // Entities without metadata are filtered out, so an empty list is passed when none of them has
    // any.
    saveHandler.Process(
      entities
       .Where(i => i.JobMeasurementMetaData is not null)
       .Select(i => i.JobMeasurementMetaData)
       .ToList<JobMeasurementMetaData>()
    );
  }
}
