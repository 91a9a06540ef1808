/*
 * Saves the measurements of a batch of job sequences in parallel. It calls the measurement save
 * pipeline once per non-null entity with that entity's Measurements collection, and caps
 * concurrency with a value read once from the provider.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;

namespace Selratia.Persistence.Common.Handlers.JobTargetHandler;

public class SaveJobMeasurementBlobHandler<TEntity> : GenericHandler<TEntity>
  where TEntity : AbstractJobSequence
{
  private readonly IColibriLoggerSingleton logger;
  private readonly ISavePipeline<JobMeasurement> saveHandler;
  private readonly ParallelOptions parallelOptions = new();

  public SaveJobMeasurementBlobHandler(ISavePipeline<JobMeasurement> saveHandler, IParallelOptionsProvider parallelOptionsProvider, IColibriLoggerSingleton logger)
  {
    this.saveHandler = saveHandler;
    this.logger = logger;
    // Zero, or a value below -1, makes the ParallelOptions setter throw.
    parallelOptions.MaxDegreeOfParallelism = parallelOptionsProvider.GetMaxDegreeOfParallelism();
  }

  protected override void DoWork(IList<TEntity> entities)
  {
    // The try wraps the whole Parallel.ForEach. Exceptions from any entity therefore surface
    // together as one AggregateException once running iterations finish, and they are logged once.
    // Nothing is rethrown to the caller.
    try
    {
      if (entities is null) return;

      Parallel.ForEach(entities, parallelOptions, entity =>

      {
        if (entity is null) return;
        saveHandler.Process(entity.Measurements);
      });
    }
    catch (Exception exception)
    {
      logger.Error("Save job measurement blob failed.", exception);
    }
  }
}
