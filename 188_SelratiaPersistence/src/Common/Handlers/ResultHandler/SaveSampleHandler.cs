/*
 * Saves the samples hanging off each result in two batches. DoWork walks all results once, putting
 * predicted, physical, standard and target samples into one list and their substrates, plus the
 * whitebases of standard and target samples, into another, then hands the sample list to its
 * pipeline before the abstract-sample list. Null samples, substrates and whitebases are left out,
 * and the same object reached from several results is added once per reference.
 */
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Persistence.Handlers;
using System.Collections.Generic;

namespace Selratia.Persistence.Common.Handlers.ResultHandler;

public class SaveSampleHandler<TEntity> : GenericHandler<TEntity> where TEntity : Result
{
    private readonly ISavePipeline<Sample> saveHandler;
    private readonly ISavePipeline<AbstractSample> abstractSampleSaveHandler;

    public SaveSampleHandler(ISavePipeline<Sample> saveHandler,
        ISavePipeline<AbstractSample> abstractSampleSaveHandler)
    {
        this.saveHandler = saveHandler;
        this.abstractSampleSaveHandler = abstractSampleSaveHandler;
    }

    protected override void DoWork(IList<TEntity> results)
    {
        IList<Sample> sampleList = new List<Sample>();
        IList<AbstractSample> abstractSampleList = new List<AbstractSample>();


        foreach (var entity in results)
        {
            if (entity.PredictedSample != null)
            {
                sampleList.Add(entity.PredictedSample);
                AddSubstrate(entity.PredictedSample, abstractSampleList);
            }
            if (entity.PhysicalSample != null)
            {
                sampleList.Add(entity.PhysicalSample);
                AddSubstrate(entity.PhysicalSample, abstractSampleList);
            }
            if (entity.StandardSample != null)
            {
                sampleList.Add(entity.StandardSample);
                AddSubstrateAndWhitebase(entity.StandardSample, abstractSampleList);
            }
            if (entity.TargetSample != null)
            {
                sampleList.Add(entity.TargetSample);
                AddSubstrateAndWhitebase(entity.TargetSample, abstractSampleList);
            }
        }


        // Each pipeline is called once per DoWork, even with empty lists when no result has
        // samples; samples are processed before their substrates and whitebases.
        saveHandler.Process(sampleList);
        abstractSampleSaveHandler.Process(abstractSampleList);
    }

    private void AddSubstrate(Sample sample, IList<AbstractSample> abstractSamples)
    {
        if (sample.Substrate != null)
        {
            abstractSamples.Add(sample.Substrate);
        }
    }

    /// <summary>
    /// Used for standard and target samples, which are typed Standard and carry a Whitebase besides
    /// a Substrate; the substrate is added first, then the whitebase.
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
