/*
 * Computes opacity from the over-white and over-black spectra, passed in that order.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IOpacityCalculator
{
    double Calculate(SpectrumDto overwhiteSpectrumDto, SpectrumDto overblackSpectrumDto);
}
