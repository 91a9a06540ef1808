using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Computation.SpectrumCalc;

public class ResolutionStringHelper : IResolutionStringHelper
{
    string IResolutionStringHelper.ResolutionString(int firstValue, int step, int valuesCount, string xUnit)
    {
        return ResolutionString(firstValue, step, valuesCount, xUnit);
    }

    /// <summary>
    /// Resolutions the string.
    /// </summary>
    /// <param name="row">The row.</param>
    /// <returns>
    /// String of Stepping in xUnit [FirstValue..LastValue] <br />
    /// <example> 20nm [400..700]</example>
    /// </returns>
    public static string ResolutionString(ISpectrumConditionsRow row)
    {
        // Any missing field yields an empty string rather than a partial text.
        if (row.IsFirstValueNull() || row.IsStepNull() || row.IsValuesCountNull() || row.IsXUnitNull())
        {
            return string.Empty;
        }

        return ResolutionString(row.FirstValue, row.Step, row.ValuesCount, row.XUnit);
    }

    /// <summary>
    /// Resolutions the string.
    /// </summary>
    /// <param name="firstValue">The first value.</param>
    /// <param name="step">The step.</param>
    /// <param name="valuesCount">The values count.</param>
    /// <param name="xUnit">The x unit.</param>
    private static string ResolutionString(int firstValue, int step, int valuesCount, string xUnit)
    {
        // The last wavelength is derived from the count: step 10, first 400, 31 values gives "10nm
        // [400..700]". A count of 0 gives a last value below the first.
        return $"{step}{xUnit} [{firstValue}..{firstValue + step * (valuesCount - 1)}]";
    }
}
