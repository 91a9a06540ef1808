using Selratia.Compute.Abstractions.Enums;
using System;

namespace Selratia.Compute.Services.Colorimetry;

/// <summary>
/// Calculates the quadrant position of a sample relative to the target
/// based on the relative color difference between a and b.
/// </summary>
public static class QuadrantCalculator
{
    public static QuadrantEnum Calculate(double sampleA, double sampleB, double targetA, double targetB)
    {
        double relA = sampleA - targetA;
        double relB = sampleB - targetB;

        // A difference under 1e-4 on either axis counts as on the axis, so exact zeros never reach
        // the sign tests below.
        if (Math.Abs(relA) < 1.0E-4 || Math.Abs(relB) < 1.0E-4)
        {
            return QuadrantEnum.Axis;
        }

        if (relA > 0.0)
        {
            if (relB > 0.0)
            {
                return QuadrantEnum.RedYellow;
            }
            if (relB < 0.0)
            {
                return QuadrantEnum.RedBlue;
            }
        }
        else if (relA < 0.0)
        {
            if (relB > 0.0)
            {
                return QuadrantEnum.GreenYellow;
            }
            if (relB < 0.0)
            {
                return QuadrantEnum.GreenBlue;
            }
        }

        // Reached only when relA or relB is NaN.
        return QuadrantEnum.Undefined;
    }
}
