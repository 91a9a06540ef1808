/*
 * For every job, visits the standard, target, predicted and physical sample of each result. For
 * each over-white spectrum, and its over-black spectrum when present, it overwrites the YData
 * string with the encrypter's string form of the SpectralData array. SpectrumHandler runs the
 * reverse conversion.
 */
using System.Collections.Generic;

using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Persistence.Common.Handlers.JobBaseHandler;

public class SaveJobBaseSpectrumHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : JobBase
{
    private readonly ISpectrumEncrypter encrypter;

    public SaveJobBaseSpectrumHandler(ISpectrumEncrypter encrypter)
    {
        this.encrypter = encrypter;
    }

    protected override void DoWork(IList<TEntity> jobs)
    {
        foreach (var job in jobs)
        {
            // Results are processed in order, and each result's four samples are handled
            // independently of one another.
            foreach (Result result in job.Results)
            {
                EncryptSpectrum(result);
            }
        }
    }
    
    private void EncryptSpectrum(Result result)
    {
        EncryptSpectrum(result.StandardSample);
        EncryptSpectrum(result.TargetSample);
        EncryptSpectrum(result.PredictedSample);
        EncryptSpectrum(result.PhysicalSample);
    }

    private void EncryptSpectrum(Sample sample)
    {
        // A missing sample is skipped, so a result may carry any subset of the four samples.
        if (sample == null)
        {
            return;
        }

        foreach (var measurement in sample.Measurements)
        {
            foreach (var spectrumOverWhite in measurement.SpectraOverWhite)
            {
                // SpectralData is the source here, and any earlier YData value is replaced.
                spectrumOverWhite.YData = encrypter.SpectrumArrayToString(spectrumOverWhite.SpectralData);
                // The over-black spectrum is optional and is converted only when it is attached.
                if (spectrumOverWhite.OverblackSpectrum != null)
                {
                    spectrumOverWhite.OverblackSpectrum.YData = encrypter.SpectrumArrayToString(spectrumOverWhite.OverblackSpectrum.SpectralData);
                }
            }
        }
    }
}
