/*
 * Loads the samples behind a batch of patches charts. It collects what GetSamplesOfPatches returns
 * for each chart into one list and hands that list to the sample load pipeline in a single call.
 */
using System.Collections.Generic;
using Selratia.Domain.DbEntities.PatchesChartAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;

namespace Selratia.Persistence.Common.Handlers.PatchesChartHandler;

public class LoadSampleOfPatchHandler<TEntity> : GenericHandler<TEntity>
  where TEntity : PatchesChart
{
  private readonly ILoadPipeline<Sample> sampleLoadPipeline;

  public LoadSampleOfPatchHandler(ILoadPipeline<Sample> sampleLoadPipeline)
  {
    this.sampleLoadPipeline = sampleLoadPipeline;
  }

  protected override void DoWork(IList<TEntity> patchesCharts)
  {
    IList<Sample> samples = new List<Sample>();
    foreach (var patchesChart in patchesCharts)
    {
      // Null charts, and charts whose Patches is null, contribute nothing. The list itself is not
      // guarded, so a null list throws.
      if (patchesChart is null) continue;
      if (patchesChart.Patches is not null)
        foreach (var sample in patchesChart.GetSamplesOfPatches())
          samples.Add(sample);
    }

    sampleLoadPipeline.Process(samples);
  }
}
