/*
 * Builds breakdowns from a fulltone and a substrate spectrum for lists of target Tvi values and
 * breakdown levels, returning tuples of two numbers and a spectrum.
 */
using Selratia.Spectrometer.Abstractions.Constants;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Computation
{
    public interface IBreakdownForTviGenerator
    {
        IList<Tuple<double, double, double[]>> GenerateBreakdowns(double[] fulltoneSpectrum, double[] substrateSpectrum, IList<double> targetTviValues, IList<double> targetBreakdownLevels);
    }
}
