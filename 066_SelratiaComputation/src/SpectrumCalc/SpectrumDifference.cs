/*
 * Measures how far apart two spectra are after bringing the second into the value format of the
 * first.
 */
using System;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.SpectrumCalc;

public class SpectrumDifference(ISpectrumHelper spectrumHelper, ILinAl linAl) : ISpectrumDifference
{
    public double GetDistance(double[] spectrumOne, double[] spectrumTwo)
    {
        if (spectrumOne == null)
        {
            throw new ArgumentNullException(nameof(spectrumOne));
        }

        if (spectrumTwo == null)
        {
            throw new ArgumentNullException(nameof(spectrumTwo));
        }

        // Formats are inferred from the array lengths, so spectra with different value counts can
        // be compared in the first spectrum's layout.
        var formatOne = SpectrumFormat.GetSpectrumFormatByValuesCount(spectrumOne.Length);
        var formatTwo = SpectrumFormat.GetSpectrumFormatByValuesCount(spectrumTwo.Length);
        var spectrumTwoAdapted = spectrumHelper.ConvertSpectrumFormat(spectrumTwo, formatTwo, formatOne);

        return linAl.NormOfPairwiseDifferences(spectrumOne, spectrumTwoAdapted);
    }
}
