/*
 * For every job, visits each result's standard, target, predicted and physical samples. For each
 * over-white spectrum, and its over-black spectrum when present, it rebuilds the SpectralData
 * array from the stored YData string. This is the inverse of SaveJobBaseSpectrumHandler, which
 * fills YData from SpectralData.
 */
using System.Collections.Generic;

using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Persistence.Common.Handlers.JobBaseHandler;

public class SpectrumHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : JobBase
{
    private readonly ISpectrumEncrypter encrypter;

    public SpectrumHandler(ISpectrumEncrypter encrypter)
    {
        this.encrypter = encrypter;
    }

    protected override void DoWork(IList<TEntity> jobs)
    {
        foreach (var job in jobs)
        {
            foreach (var result in job.Results)
            {
                DecryptSpectrum(result);
            }
        }
    }

    private void DecryptSpectrum(Result result)
    {
        DecryptSpectrum(result.StandardSample);
        DecryptSpectrum(result.TargetSample);
        DecryptSpectrum(result.PredictedSample);
        DecryptSpectrum(result.PhysicalSample);
    }

    private void DecryptSpectrum(Sample sample)
    {
        // A missing sample is skipped, so a result without, for example, a predicted sample is
        // handled normally.
        if (sample == null)
        {
            return;
        }

        foreach (var measurement in sample.Measurements)
        {
            foreach (var spectrumOverWhite in measurement.SpectraOverWhite)
            {
                // YData is the source here, so any SpectralData already on the spectrum is
                // replaced by the decoded array.
                spectrumOverWhite.SpectralData = encrypter.SpectrumStringToArray(spectrumOverWhite.YData);
                // The over-black spectrum is optional and is decoded only when it is attached.
                if (spectrumOverWhite.OverblackSpectrum != null)
                {
                    spectrumOverWhite.OverblackSpectrum.SpectralData = encrypter.SpectrumStringToArray(spectrumOverWhite.OverblackSpectrum.YData);
                }
            }
        }
    }
}
