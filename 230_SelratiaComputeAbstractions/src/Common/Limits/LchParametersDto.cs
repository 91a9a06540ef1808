/*
 * Concrete ParametersDto carrying low/high limits for L, C and H.
 */
namespace Selratia.Compute.Abstractions.Common.Limits;

public class LchParametersDto : ParametersDto
{
    public LchParametersDto(double limitRangeLowForL, double limitRangeHighForL,
        double limitRangeLowForC, double limitRangeHighForC,
        double limitRangeLowForH, double limitRangeHighForH)
    {
        // Layout is low/high pairs for L, C, H at indices 0 to 5, then two fixed 1s at 6 and 7,
        // eight entries in all.
        KValues = new[]
        {
            limitRangeLowForL, limitRangeHighForL,
            limitRangeLowForC, limitRangeHighForC,
            limitRangeLowForH, limitRangeHighForH,
            1, 1,
        };
    }

    public override double[] KValues { get; }
}
