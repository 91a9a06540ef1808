/*
 * Turns the stored spectrum strings of loaded samples back into spectral data arrays by running
 * each one through the injected encrypter. DoWork walks the sample graph in three passes: first
 * every over-white spectrum on the samples' own measurements, then the breakdowns, whitebases and
 * dependents reached through the concrete sample subtype, and last the measurements of each
 * Sample's substrate. Every spectrum ends in the single-spectrum DeblobSpectrum, which fills
 * SpectralData from YData and does the same for an attached over-black spectrum.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Persistence.Common.Handlers.SampleHandler;

public class LoadSpectrumHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : AbstractSample
{
    private readonly ISpectrumEncrypter encrypter;

    public LoadSpectrumHandler(ISpectrumEncrypter encrypter)
        => this.encrypter = encrypter;

    protected override void DoWork(IList<TEntity> samples)
    {
        // Flattens samples to measurements to over-white spectra; only this pass filters out null
        // spectrum entries.
        foreach (var spectrum in samples.SelectMany(sample => sample.Measurements, (sample, meas) => (sample, meas))
                     .SelectMany(c => c.meas.SpectraOverWhite, (c, spectrum) => (c, spectrum))
                     .Where(c => c.spectrum != null)
                     .Select(c => c.spectrum))
        {
            this.DeblobSpectrum(spectrum);
        }

        // The type tests are independent, so one sample can pass more than one of them; only
        // MasterStandard samples go on to the dependents loop.
        foreach (var sample in samples)
        {
            // If this is a sample
            if (sample is Sample s)
            {
                // We go through every breakdown to deblob it
                foreach (var breakdown in s.Breakdowns)
                {
                    this.DeblobSpectrum(breakdown.Measurements);
                }
            }

            if (sample is Standard { Whitebase: not null } standard)
            {
                this.DeblobSpectrum(standard.Whitebase.Measurements);
            }

            if (sample is not MasterStandard masterStandard)
            {
                continue;
            }

            // A dependent gets the same coverage as a top-level sample: its own measurements,
            // breakdowns, whitebase and substrate.
            foreach (var dependent in masterStandard.Dependents)
            {
                this.DeblobSpectrum(dependent.Measurements);

                foreach (var breakdown in dependent.Breakdowns)
                {
                    this.DeblobSpectrum(breakdown.Measurements);
                }

                if (dependent.Whitebase is not null)
                {
                    this.DeblobSpectrum(dependent.Whitebase.Measurements);
                }

                if (dependent.Substrate is not null)
                {
                    this.DeblobSpectrum(dependent.Substrate.Measurements);
                }
            }
        }

        // Substrates of top-level Sample entities are handled here, outside the per-sample loop; a
        // Sample whose Substrate is null is skipped.
        foreach (var sWhitebase in samples.OfType<Sample>().Where(s => s.Substrate != null).SelectMany(s =>
                     s.Substrate.Measurements.SelectMany(meas => meas.SpectraOverWhite)))
        {
            this.DeblobSpectrum(sWhitebase);
        }
    }

    /// <summary>
    /// Converts every over-white spectrum of every measurement in the list; an empty list does
    /// nothing.
    /// </summary>
    private void DeblobSpectrum(IList<Measurement> measurements)
    {
        foreach (var measurement in measurements)
        {
            foreach (var overwhiteSpectrum in measurement.SpectraOverWhite)
            {
                this.DeblobSpectrum(overwhiteSpectrum);
            }
        }
    }

    /// <summary>
    /// Overwrites SpectralData from the string in YData; the over-black spectrum is converted only
    /// when one is attached.
    /// </summary>
    private void DeblobSpectrum(OverwhiteSpectrum spectrum)
    {
        spectrum.SpectralData = this.encrypter.SpectrumStringToArray(spectrum.YData);

        if (spectrum.OverblackSpectrum != null)
        {
            spectrum.OverblackSpectrum.SpectralData =
                this.encrypter.SpectrumStringToArray(spectrum.OverblackSpectrum.YData);
        }
    }
}
