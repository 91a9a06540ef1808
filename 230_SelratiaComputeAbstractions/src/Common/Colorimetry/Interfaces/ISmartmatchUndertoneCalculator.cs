/*
 * Evaluates a sample spectrum against tone-level spectra keyed by a double. Because the dictionary
 * is read-only, each tone level appears once and the calculator cannot add entries through it.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface ISmartmatchUndertoneCalculator
{
    SmartMatchUndertoneResultsDto Calculate(SpectrumDto sampleSpectrum, IReadOnlyDictionary<double, SpectrumDto> toneLevels, double[] kParameters,
        DeltaTypeEnum deltaType, IlluminantObserver illuminantObserver);
}
