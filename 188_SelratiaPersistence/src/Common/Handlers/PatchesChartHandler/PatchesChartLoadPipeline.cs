/*
 * Builds the patches chart load pipeline from one step, which loads the samples referenced by the
 * chart's patches.
 */
using Selratia.Domain.DbEntities.PatchesChartAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;

namespace Selratia.Persistence.Common.Handlers.PatchesChartHandler;

public class PatchesChartLoadPipeline<TEntity> : GenericLoadPipeline<TEntity>
  where TEntity : PatchesChart
{
  public PatchesChartLoadPipeline(LoadSampleOfPatchHandler<TEntity> loadSampleHandler)
    : base(loadSampleHandler)
  {
  }
}
