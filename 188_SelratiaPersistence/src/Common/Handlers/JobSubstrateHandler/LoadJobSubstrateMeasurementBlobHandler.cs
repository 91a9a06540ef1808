/*
 * Loads the measurements of a batch of job substrates. It collects each substrate's non-null
 * measurement into one list and hands that list to the measurement load pipeline in a single call.
 */
using System.Collections.Generic;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;

namespace Selratia.Persistence.Common.Handlers.JobSubstrateHandler;

public class LoadJobSubstrateMeasurementBlobHandler<TEntity> : GenericHandler<TEntity>
  where TEntity : JobSubstrate
{
  private readonly ILoadPipeline<JobMeasurement> loadHandler;

  public LoadJobSubstrateMeasurementBlobHandler(ILoadPipeline<JobMeasurement> loadHandler)
  {
    this.loadHandler = loadHandler;
  }

  protected override void DoWork(IList<TEntity> entities)
  {
    if (entities is null) return;

    // Substrates without a measurement add nothing. If none has one, an empty list is still passed
    // on.
    IList<JobMeasurement> measurements = new List<JobMeasurement>();
    foreach (var entity in entities)
      if (entity.Measurement is not null)
        measurements.Add(entity.Measurement);

    loadHandler.Process(measurements);
  }
}
