/*
 * Scores how close a sample is to a reference in LabCh. The lightness, chroma and hue differences
 * are each divided by a weight computed from the reference's L and C, then squared and summed, and
 * the score is one over the root of that sum. It is NaN for any illuminant/observer pair other
 * than D65 with the 10° observer, and for a near-zero sum.
 */
#region

using Selratia.Computation.Colorimetry;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework;

#endregion

namespace Selratia.Computation.Colorimetry.Implementations;

public class SValueCalculator : ISValueCalculator
{
    public double Calc(
        IColorCoordLabCh reference,
        IColorCoordLabCh sample,
        StdIlluminant stdIlluminant,
        StdObserver stdObserver)
    {
        // Note: equation is really just defined for these parameters
        if ((stdIlluminant != StdIlluminant.D65) || (stdObserver != StdObserver.TenDegree))
        {
            return double.NaN;
        }

        // Equation 12 of FOGRA Calculation Guideline
        var kL = 0.409d * (reference.L - 13) / (1 + (0.08d * (reference.L - 16.0d)));
        var kH = 0.08d * reference.C / (1 + (0.019d * reference.C)) + 0.3d;
        var kC = 1.6d + 0.044d * reference.C;

        var deltaETemp = ColorDifferenceCalculator.DeltaLabCH(reference, sample);

        var upperPart1 = Math.Pow(deltaETemp.DeltaL / kL, 2);
        var upperPart2 = Math.Pow(deltaETemp.DeltaC / kC, 2);
        var upperPart3 = Math.Pow(deltaETemp.DeltaH / kH, 2);
        var upper = upperPart1 + upperPart2 + upperPart3;
        if (upper.LessThan(double.Epsilon))
        {
            return double.NaN;
        }

        // Larger differences give smaller scores. For example, a weighted sum of 4 gives sqrt(1/4)
        // = 0.5.
        return Math.Sqrt(1 / upper);
    }
}
