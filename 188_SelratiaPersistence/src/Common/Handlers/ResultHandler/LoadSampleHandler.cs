/*
 * Loads the samples that a batch of results refers to. The predicted, physical, standard and
 * target samples go into one list, and their substrates and whitebases go into another. The sample
 * pipeline and the abstract sample pipeline then each run once over the whole batch.
 */
using System.Collections.Generic;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Handlers;
using Selratia.Persistence.Common.Handlers.SampleHandler;

namespace Selratia.Persistence.Common.Handlers.ResultHandler;

public class LoadSampleHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : Result
{
    private readonly ILoadPipeline<Sample> loadHandler;
    private readonly ILoadPipeline<AbstractSample> abstractSampleLoadHandler;

    public LoadSampleHandler(ILoadPipeline<Sample> loadHandler, ILoadPipeline<AbstractSample> abstractSampleLoadHandler)
    {
        this.loadHandler = loadHandler;
        this.abstractSampleLoadHandler = abstractSampleLoadHandler;
    }

    protected override void DoWork(IList<TEntity> results)
    {
        var samples = new List<Sample>();
        var whitebaseSamples = new List<AbstractSample>();

        // Predicted and physical samples add only their substrate, while standard and target
        // samples are passed on as Standard and also add their whitebase. Null references are
        // skipped at each level.
        foreach (var result in results)
        {
            if (result.PredictedSample != null)
            {
                samples.Add(result.PredictedSample);
                AddSubstrate(result.PredictedSample, whitebaseSamples);
            }

            if (result.PhysicalSample != null)
            {
                samples.Add(result.PhysicalSample);
                AddSubstrate(result.PhysicalSample, whitebaseSamples);
            }

            if (result.StandardSample != null)
            {
                samples.Add(result.StandardSample);
                AddSubstrateAndWhitebase(result.StandardSample, whitebaseSamples);
            }

            if (result.TargetSample != null)
            {
                samples.Add(result.TargetSample);
                AddSubstrateAndWhitebase(result.TargetSample, whitebaseSamples);
            }
        }

        // Each pipeline gets its list even when the list is empty, and the sample pipeline runs
        // before the abstract sample pipeline.
        loadHandler.Process(samples);
        abstractSampleLoadHandler.Process(whitebaseSamples);
    }

    private void AddSubstrate(Sample sample, IList<AbstractSample> abstractSamples)
    {
        if (sample.Substrate != null)
        {
            abstractSamples.Add(sample.Substrate);
        }
    }

    /// <summary>
    /// For each standard the substrate is added before the whitebase, and the abstract sample list
    /// keeps that order.
    /// </summary>
    private void AddSubstrateAndWhitebase(Standard standard, IList<AbstractSample> abstractSamples)
    {
        if (standard.Substrate != null)
        {
            abstractSamples.Add(standard.Substrate);
        }

        if (standard.Whitebase != null)
        {
            abstractSamples.Add(standard.Whitebase);
        }
    }
}
