/*
 * Takes the over-white and over-black spectra in the same order as IOpacityCalculator and returns
 * one number.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IInverseOpacityCalculator
{
    double Calculate(SpectrumDto overwhiteSpectrumDto, SpectrumDto overblackSpectrumDto);
}
