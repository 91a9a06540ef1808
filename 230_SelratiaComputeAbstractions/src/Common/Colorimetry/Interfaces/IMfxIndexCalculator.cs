/*
 * Computes an index from two spectra, one with gloss included and one with gloss excluded.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IMfxIndexCalculator
{
    double Calculate(SpectrumDto glossIncluded, SpectrumDto glossExcluded);
}
