/*
 * Gathers the JobSequenceMetaData of a batch of job sequences and loads them all with one call to
 * the metadata load pipeline.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;

namespace Selratia.Persistence.Common.Handlers.JobTargetHandler;

public class LoadJobSequenceMetaDataHandler<TEntity> : GenericHandler<TEntity>
  where TEntity : AbstractJobSequence
{
  private readonly ILoadPipeline<JobSequenceMetaData> loadHandler;

  public LoadJobSequenceMetaDataHandler(ILoadPipeline<JobSequenceMetaData> loadHandler)
  {
    this.loadHandler = loadHandler;
  }

  protected override void DoWork(IList<TEntity> entities)
  {
    if (entities is null) return;
    // The null-conditional filter drops both null entities and entities without metadata. An empty
    // list is still passed on.
    loadHandler.Process(entities
      .Where(i => i?.JobSequenceMetaData != null)
      .Select(i => i.JobSequenceMetaData)
      .ToList());
  }
}
