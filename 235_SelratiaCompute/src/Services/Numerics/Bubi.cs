using System;

namespace Selratia.Compute.Services.Numerics;

public static class Bubi
{

    // Ported from bubi.f90

    // bubrack - least squares optimization of one + two dimensional functions
    //   by discrete steps without using derivatives.

    public delegate void Function(double[] p, double[] f); // Replacement for SUBROUTINE FUNC(p, f)

    /// <summary>
    /// Steps x[0] from zero until func reports a sign change in ChiSquare[0], then reverses and
    /// reduces the step by three each time, narrowing in on the change. Only x[0] is written; the
    /// other entries of x are passed through. k must hold at least 6 entries, and the largest of
    /// k[2], k[3] and k[5] sets the first step.
    /// </summary>
    public static void Calculate(Function func, double[] x, double[] k, int itmax) // Corresponds to BUBI (FUNC, k, idim)
    {
        // One-element array so func can return its value through the f parameter.
        double[] ChiSquare = new double[1];

        double triple = Math.Max(k[5], Math.Max(k[2], k[3]));
        double StepBase = triple / 3.0;
        double stepX1 = 0;

        bool dir = true;
        int itCount = 0;

        // Optimization loop
        do
        {
            itCount++;

            // Vorzeichenveränderung (sign change logic)
            stepX1 = dir ? stepX1 + StepBase : stepX1 - StepBase;

            // Update the x array
            x[0] = stepX1;

            // Invoke the functional
            func(x, ChiSquare);

            // Optimization logic
            if (ChiSquare[0] < 0)
            {
                // Crossing to a negative value while moving forward: turn back and refine the
                // step.
                if (dir)
                {
                    dir = false;
                    StepBase /= 3;
                }
            }
            else
            {
                // Back to non-negative while moving backwards: turn forward again with a finer
                // step.
                if (!dir)
                {
                    dir = true;
                    StepBase /= 3;
                    // Jumps straight to the loop condition, so the refined step is checked against
                    // the 1e-3 limit before the next move.
                    continue;
                }
            }
        }
        while ((StepBase > 1e-3) && (itCount <= itmax));
    }
}
