/*
 * Declares interpolation over spectra keyed by a level, with and without a CMYK character. It also
 * declares a search for a spectrum that meets a target density.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Computation;

public interface IToneValue
{
    KeyValuePair<double, double[]> Interpolation(IList<KeyValuePair<double, double[]>> breakdownLevelSpectrum, double targetBreakdownLevel, char cmyk);

    KeyValuePair<double, double[]> Interpolation(IList<KeyValuePair<double, double[]>> breakdownLevelSpectrum, double targetBreakdownLevel);

    /// <summary>
    /// Takes a full-tone spectrum, the substrate spectrum and a wavelength count.
    /// </summary>
    double[] FindSpectrumForTargetDensity(double[] fulltoneSpectrum, char cmyk, int numWavelengths,
        double[] substrateSpectrum, double targetDensity);
}
