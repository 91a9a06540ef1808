using System.Collections.Generic;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Computation;

/// <summary>
/// Builds artificial spectra whose color under a given illuminant and observer matches one or more
/// target Lab values.
/// </summary>
public interface IArtificialSpectrumCalculator
{
    double[] GetArtificialSpectrum(double cieL, double a, double b, StdIlluminant stdIlluminant, StdObserver stdObserver, int numWavelengths, BandpassCorrectedState bandpassCorrected);
    double[] GetArtificialSpectrum(IColorCoordLabCh color, StdIlluminant stdIlluminant, StdObserver stdObserver, SpectrumFormat spectrumFormat, BandpassCorrectedState bandpassCorrected);
    
    /// <summary>
    /// Takes several targets, each paired with its own illuminant; targetLab and stdIlluminants are
    /// meant to run in parallel.
    /// </summary>
    double[] GetArtificialSpectrum(List<double[]> targetLab, List<StdIlluminant> stdIlluminants, StdObserver stdObserver, int numWavelengths, BandpassCorrectedState bandpassCorrected);

    /// <summary>
    /// Like the multi-illuminant overload, but every illuminant is given equal weight.
    /// </summary>
    double[] GetArtificialSpectrumForceEqualPriority(List<double[]> targetLab, List<StdIlluminant> stdIlluminants, StdObserver stdObserver, int numWavelengths, BandpassCorrectedState bandpassCorrected);

    /// <summary>
    /// forceFirstDeltaZero asks for an exact match under the first illuminant in the list.
    /// </summary>
    double[] GetArtificialSpectrum(List<double[]> targetLab, List<StdIlluminant> stdIlluminants, StdObserver stdObserver, int numWavelengths, bool forceFirstDeltaZero, BandpassCorrectedState bandpassCorrected);

    /// <summary>
    /// Creates an overwhite spectrum from a given color. Like the user cannot import an overwhite spectrum, this method is used to
    /// create a meaningfull overwhite spectrum from a given color.
    /// The object is not sanitized for massdata, so the user should be aware of this and sanitize the object if needed.
    /// </summary>
    OverwhiteSpectrum GetArtificialOverwhiteSpectrum(double cieL, double a, double b, StdIlluminant stdIlluminant, StdObserver stdObserver, int numWavelengths, BandpassCorrectedState bandpassCorrected);

    /// <summary>
    /// Color difference between the color of a spectrum under one illuminant and the target Lab
    /// value.
    /// </summary>
    double DeltaEFromSpectrumOneIlluminant(double[] spectrum, StdIlluminant stdIlluminant, StdObserver stdObserver, double[] targetLab, BandpassCorrectedState bandpassCorrected);

}
