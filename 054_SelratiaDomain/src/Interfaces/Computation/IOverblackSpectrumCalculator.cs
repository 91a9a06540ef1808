/*
 * Declares two ways to derive an over-black spectrum from an over-white one. The first uses a
 * target contrast with an illuminant-observer pair, the second a target opacity alone.
 */
using Selratia.Domain.Constants;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Computation;

public interface IOverblackSpectrumCalculator
{
    IReadOnlyCollection<double> Calculate(
        IReadOnlyCollection<double> overwhiteSpectrum,
        double targetContrast,
        StdIlluminantObserver stdIlluminantObserver);

    IReadOnlyCollection<double> CalculateFromOpacity(IReadOnlyCollection<double> overwhiteSpectrum, double targetOpacity);
}
