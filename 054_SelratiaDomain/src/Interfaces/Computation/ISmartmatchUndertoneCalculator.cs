/*
 * Declares an undertone calculation that compares one sample spectrum with a collection of spectra
 * keyed by double values. It returns a delta and a level.
 */
using Selratia.Domain.Constants;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using System.Collections.Generic;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Computation;

public interface ISmartmatchUndertoneCalculator
{
    ISmartmatchUndertoneResult DoCalculation(double[] sampleSpectrum, IDictionary<double, double[]> spectrumCollection, 
        double[] kParameters, DELTA_TYPE deltaType, StdIlluminant stdIlluminant, StdObserver stdObserver, BandpassCorrectedState bandpassCorrected);
}

/// <summary>
/// A read-only pair of scalars. Unlike ISmartmatchResult, it carries no spectrum or density arrays.
/// </summary>
public interface ISmartmatchUndertoneResult
{
    double SmartmatchDelta { get; }
    double SmartmatchLevel { get; }
}
