/*
 * Computes correlated haze from a white and a black spectrum under the given illuminant/observer.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IHazeCalculator
{
    double CorrelatedHaze(SpectrumDto tSpectrumWhite, SpectrumDto tSpectrumBlack, IlluminantObserver illuminantObserver);
}
