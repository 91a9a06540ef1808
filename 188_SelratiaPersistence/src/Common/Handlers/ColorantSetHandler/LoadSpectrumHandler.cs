/*
 * After colorant sets are loaded, fills the SpectralData arrays of over-white spectra, and of any
 * over-black spectra attached to them, from their stored YData strings using the spectrum
 * encrypter. It walks each set's ingredients, their calibrations and the calibration samples, and
 * covers both the sample's own measurements and those of its substrate. SaveSpectrumHandler writes
 * the arrays back as strings.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Persistence.Common.Handlers.ColorantSetHandler
{
    public class LoadSpectrumHandler<TEntity> : GenericHandler<TEntity> where TEntity : ColorantSet
    {
        private readonly ISpectrumEncrypter encrypter;
        public LoadSpectrumHandler(ISpectrumEncrypter encrypter)
        {
            this.encrypter = encrypter;
        }

        protected override void DoWork(IList<TEntity> colorantSets)
        {
            foreach (var colorantSet in colorantSets)
            {
                foreach (var csI in colorantSet.ColorantSetIngredient)
                {
                    foreach (var ic in csI.Ingredient.IngredientCalibrations)
                    {
                        // Calibrations without a sample are skipped; for a sample without a
                        // substrate, only its own measurements are converted.
                        if (ic.Sample != null)
                        {
                            foreach (var measurement in ic.Sample.Measurements)
                            {
                                foreach (var spectrum in measurement.SpectraOverWhite)
                                {
                                    DeblobOverwhiteSpectrumAndOverblackSpectrum(spectrum);
                                }
                            }

                            if (ic.Sample.Substrate != null)
                            {
                                foreach (var measurement in ic.Sample.Substrate.Measurements)
                                {
                                    foreach (var spectrum in measurement.SpectraOverWhite)
                                    {
                                        DeblobOverwhiteSpectrumAndOverblackSpectrum(spectrum);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts YData into SpectralData for the over-white spectrum and, when one is attached,
        /// for its over-black spectrum; YData itself is left in place.
        /// </summary>
        private void DeblobOverwhiteSpectrumAndOverblackSpectrum(OverwhiteSpectrum spectrum)
        {
            spectrum.SpectralData = encrypter.SpectrumStringToArray(spectrum.YData);
            if (spectrum.OverblackSpectrum != null)
            {
                spectrum.OverblackSpectrum.SpectralData = encrypter.SpectrumStringToArray(spectrum.OverblackSpectrum.YData);
            }
        }
    }
}
