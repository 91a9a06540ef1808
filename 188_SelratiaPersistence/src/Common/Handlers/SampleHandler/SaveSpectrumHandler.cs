/*
 * Before samples are saved, turns each over-white spectrum's SpectralData array into a string
 * through the spectrum encrypter and stores it in YData. When an over-black spectrum is attached,
 * its data is converted the same way. DoWork reaches spectra in several places: the samples' own
 * measurements, breakdowns of Sample, whitebases of Standard, the dependents of MasterStandard and
 * the substrates of Sample. If a spectrum that is reached has no SpectralData, an
 * ApplicationException is thrown and the remaining spectra are not converted.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Persistence.Common.Handlers.SampleHandler
{
    public class SaveSpectrumHandler<TEntity> : GenericHandler<TEntity>
        where TEntity: AbstractSample
    {
        private readonly ISpectrumEncrypter encrypter;

        public SaveSpectrumHandler(ISpectrumEncrypter encrypter)
        {
            this.encrypter = encrypter;
        }

        protected override void DoWork(IList<TEntity> samples)
        {

            // Flattens every measurement of every sample into its over-white spectra. Null
            // spectrum entries are skipped here, unlike in the other walks.
            foreach (var spectrum in samples.SelectMany(sample => sample.Measurements, (sample, meas) => new { sample, meas })
                .SelectMany(c => c.meas.SpectraOverWhite, (c, spectrum) => new {c, spectrum}).Where(c => c.spectrum != null).Select(c => c.spectrum))
            {
                BlobSpectrum(spectrum);
            }

            // Each type test is separate, so a sample that matches more than one of the types is
            // handled by every block it matches.
            foreach (var sample in samples)
            {
                var sampleCorrectedSpectum = sample as Sample;
                if (sampleCorrectedSpectum != null)
                {
                    foreach (Breakdown breakdown in sampleCorrectedSpectum.Breakdowns)
                    {
                        BlobSpectrum(breakdown.Measurements);
                    }

                }

                var sampleWithWhitebase = sample as Standard;
                // The null-conditional covers both a sample that is not a Standard and a Standard
                // with no whitebase.
                if (sampleWithWhitebase?.Whitebase != null)
                {
                    BlobSpectrum(sampleWithWhitebase.Whitebase.Measurements);
                }

                var masterStandardCorrectedSpectum = sample as MasterStandard;
                if (masterStandardCorrectedSpectum != null)
                {
                    // Each dependent standard has its own measurements, breakdowns and optional
                    // whitebase and substrate, so all of them are converted here.
                    foreach (DependentStandard depStd in masterStandardCorrectedSpectum.Dependents)
                    {
                        BlobSpectrum(depStd.Measurements);

                        foreach (Breakdown breakdown in depStd.Breakdowns)
                        {
                            BlobSpectrum(breakdown.Measurements);
                        }

                        if (depStd.Whitebase != null)
                        {
                            BlobSpectrum(depStd.Whitebase.Measurements);

                        }

                        if (depStd.Substrate != null)
                        {
                            BlobSpectrum(depStd.Substrate.Measurements);
                        }
                    }
                }
            }

            // Converts the substrate spectra of Sample instances that have a substrate. Nothing
            // filters null spectrum entries on this walk.
            foreach (var spectrum in samples.OfType<Sample>().Where(s => s.Substrate != null).SelectMany(s => s.Substrate.Measurements, (s, meas) => new { s, meas }).SelectMany(c => c.meas.SpectraOverWhite))
            {
                BlobSpectrum(spectrum);
            }
        }

        /// <summary>
        /// Convenience overload that converts every over-white spectrum of every measurement in the
        /// list.
        /// </summary>
        private void BlobSpectrum(IList<Measurement> measurements)
        {
            foreach (Measurement meas in measurements)
            {
                foreach (OverwhiteSpectrum spectrum in meas.SpectraOverWhite)
                {
                    BlobSpectrum(spectrum);
                }
            }
        }

        private void BlobSpectrum(OverwhiteSpectrum spectrum)
        {
            // Over-white data is required and its absence stops the save with an exception.
            // Over-black data is optional, but if an over-black spectrum is attached, it must
            // carry SpectralData too.
            if (spectrum.SpectralData == null)
                throw new ApplicationException("no over white spectrum available on save");
            spectrum.YData = encrypter.SpectrumArrayToString(spectrum.SpectralData);

            if (spectrum.OverblackSpectrum == null)
                return;
            if (spectrum.OverblackSpectrum.SpectralData == null)
                throw new ApplicationException("no over black spectrum available on save");

            spectrum.OverblackSpectrum.YData = encrypter.SpectrumArrayToString(spectrum.OverblackSpectrum.SpectralData);
        }
    }

}
