/*
 * Before colorant sets are saved, encodes the SpectralData arrays of over-white spectra, and of
 * any over-black spectra attached to them, into their stored YData strings. It walks the same path
 * as LoadSpectrumHandler: ingredients, calibrations, their samples and the samples' substrates. A
 * missing array stops the save with an ApplicationException.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Persistence.Common.Handlers.ColorantSetHandler;

public class SaveSpectrumHandler<TEntity>(ISpectrumEncrypter encrypter) : GenericHandler<TEntity>
    where TEntity : ColorantSet
{
    protected override void DoWork(IList<TEntity> colorantSets)
    {
        foreach (var colorantSet in colorantSets)
        {
            foreach (var csI in colorantSet.ColorantSetIngredient)
            {
                foreach (var ic in csI.Ingredient.IngredientCalibrations)
                {
                    // Calibrations without a sample and samples without a substrate are skipped
                    // rather than treated as errors.
                    if (ic.Sample != null)
                    {
                        foreach (var measurement in ic.Sample.Measurements)
                        {
                            foreach (var spectrum in measurement.SpectraOverWhite)
                            {
                                BlobOverwhiteSpectrumAndOverblackSpectrum(spectrum);
                            }
                        }

                        if (ic.Sample.Substrate != null)
                        {
                            foreach (var measurement in ic.Sample.Substrate.Measurements)
                            {
                                foreach (var spectrum in measurement.SpectraOverWhite)
                                {
                                    BlobOverwhiteSpectrumAndOverblackSpectrum(spectrum);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// SpectralData must be set on each over-white spectrum and, if an over-black spectrum is
    /// attached, on that one too; with no over-black spectrum, the method ends after writing the
    /// over-white YData.
    /// </summary>
    private void BlobOverwhiteSpectrumAndOverblackSpectrum(OverwhiteSpectrum spectrum)
    {
        if (spectrum.SpectralData is null)
        {
            throw new ApplicationException("no over white spectrum available on save");
        }

        spectrum.YData = encrypter.SpectrumArrayToString(spectrum.SpectralData);

        if (spectrum.OverblackSpectrum is null)
        {
            return;
        }
        // The over-white YData is already written by the time this throws, so the entity can be
        // left partly encoded.
        if (spectrum.OverblackSpectrum.SpectralData is null)
        {
            throw new ApplicationException("no over black spectrum available on save");
        }
        spectrum.OverblackSpectrum.YData = encrypter.SpectrumArrayToString(spectrum.OverblackSpectrum.SpectralData);
    }
}
