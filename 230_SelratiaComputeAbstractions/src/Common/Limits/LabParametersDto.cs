/*
 * Packs the L, A and B range limits into KValues as low/high pairs, followed by two 1.0 entries.
 */
using System;

namespace Selratia.Compute.Abstractions.Common.Limits
{
    public class LabParametersDto : ParametersDto
    {
        public LabParametersDto(double limitRangeLowForL, double limitRangeHighForL, double limitRangeLowForA, double limitRangeHighForA, double limitRangeLowForB, double limitRangeHighForB)
        {
            // Lows are stored as magnitudes, so a low of -2 or 2 both become 2, while each high
            // keeps its sign.
            KValues = new[] { Math.Abs(limitRangeLowForL), limitRangeHighForL, Math.Abs(limitRangeLowForA), limitRangeHighForA, Math.Abs(limitRangeLowForB), limitRangeHighForB, 1.0, 1.0 };
        }

        public override double[] KValues { get; }
    }
}
