/*
 * Declares one calculation over substrate, standard and sample spectra with k parameters. It also
 * takes a delta type, an illuminant, an observer, a bandpass state and an absolute-white flag, and
 * returns an ISmartmatchResult.
 */
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Computation;

public interface ISmartmatchCalculator
{
    ISmartmatchResult DoCalculation(double[] substrate, double[] standardSpectrum, double[] sampleSpectrum,
        bool absoluteWhite,
        double[] kParameters, DELTA_TYPE deltaType, StdIlluminant stdIlluminant, StdObserver stdObserver, BandpassCorrectedState bandpassCorrected);
}

/// <summary>
/// Read-only result exposing two scalars, the smartmatch delta and correction, and three arrays:
/// the smartmatch spectrum and the standard and sample densities.
/// </summary>
public interface ISmartmatchResult
{
    double SmartmatchDelta { get; }
    double SmartmatchCorrection { get; }
    double[] SmartmatchSpectrum { get; }
    double[] StdDensity { get; }
    double[] SmpDensity { get; }
}
