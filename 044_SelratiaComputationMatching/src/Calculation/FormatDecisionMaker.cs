/*
 * Checks that a spectrum's value count matches one of three supported formats and returns that
 * count unchanged. The two overloads first reduce a spectrum condition or format to its value
 * count.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.Matching.Calculation;

public static class FormatDecisionMaker
{
    public static int GetFormatForSe(IReadonlyCommonSpectrumCondition spectrumCondition) => GetFormatForSe(spectrumCondition.GetSpectrumFormat());
    public static int GetFormatForSe(this SpectrumFormat spectrumFormat) => GetFormatForSe(spectrumFormat.ValuesCount);
    public static int GetFormatForSe(int originalNumberOfValues)
    {
        if (originalNumberOfValues == SpectrumFormat.R4002016.ValuesCount
            || originalNumberOfValues == SpectrumFormat.R3801036.ValuesCount
            || originalNumberOfValues == SpectrumFormat.R4001031.ValuesCount)
        {
            return originalNumberOfValues;
        }

        // Other value counts are never converted here, so callers must convert the spectrum before
        // asking for a format.
        throw new InvalidOperationException("Not supported spectrum format. Please convert format.");
    }
}
