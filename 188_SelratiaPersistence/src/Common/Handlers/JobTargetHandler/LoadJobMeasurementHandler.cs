/*
 * Loads the measurements of a batch of job sequences in parallel. It calls the measurement load
 * pipeline once per entity, then rebuilds each entity's measurements in ascending Id order. The
 * degree of parallelism is fixed at construction from the provider. Failures are caught and logged
 * per entity, so one failing entity does not stop the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;

namespace Selratia.Persistence.Common.Handlers.JobTargetHandler;

public class LoadJobMeasurementHandler<TEntity> : GenericHandler<TEntity>
  where TEntity : AbstractJobSequence
{
  private readonly ILoadPipeline<JobMeasurement> loadHandler;

  private readonly IColibriLoggerSingleton logger;
  private readonly ParallelOptions parallelOptions = new();

  public LoadJobMeasurementHandler(ILoadPipeline<JobMeasurement> loadHandler, IParallelOptionsProvider parallelOptionsProvider, IColibriLoggerSingleton logger)
  {
    this.loadHandler = loadHandler;
    this.logger = logger;
    // ParallelOptions accepts -1 for no limit or a positive value. A provider returning zero, or
    // anything below -1, makes this setter throw.
    parallelOptions.MaxDegreeOfParallelism = parallelOptionsProvider.GetMaxDegreeOfParallelism();
  }

  protected override void DoWork(IList<TEntity> entities)
  {
    if (entities is null) return;

    // loadHandler.Process runs on several threads at once, each with a different entity's
    // collection.
    Parallel.ForEach(entities, parallelOptions, entity =>
    {
      try
      {
        if (entity is null) return;

        loadHandler.Process(entity.Measurements);

        if (entity.Measurements is not null)
        {
          // The sorted copy is built with ToList before clearing, because a lazy OrderBy over the
          // same collection would see it empty. Example: Ids 7, 3, 5 are re-added as 3, 5, 7.
          IList<JobMeasurement> measurementsToReAdd = entity.Measurements.OrderBy(measurement => measurement.Id).ToList();
          entity.Measurements.ClearIKnowWhatIAmDoing();
          entity.Measurements.AddRange(measurementsToReAdd);
        }
      }
      catch (Exception exception)
      {
        logger.Error("Load job measurement failed.", exception);
      }
    });
  }
}
