/*
 * Runs one matching calculation on substrate, standard and sample spectra with k parameters, a
 * delta type, an illuminant/observer and the absoluteWhite flag, and returns all results in one
 * DTO.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface ISmartmatchCalculator
{
    SmartMatchResultsDto DoCalculation(SpectrumDto substrateSpectrum, SpectrumDto standardSpectrum,
        SpectrumDto sampleSpectrum, bool absoluteWhite, double[] kParameters, DeltaTypeEnum deltaType,
        IlluminantObserver illuminantObserver);
}
