/*
 * Computes a metamerism index from Lab values of a standard and a sample under two lights. The
 * sample's shift between the lights is added to the standard under the first light, and the
 * Euclidean distance from the standard under the second light is returned. Both public methods do
 * the same arithmetic, one on IHasLabCh objects and one on twelve raw coordinates.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using System;

namespace Selratia.Compute.Services.Colorimetry;

public class MetamerismIndexCalculator : IMetamerismIndexCalculator
{
    public double Calculate(IHasLabCh stdLight0, IHasLabCh stdLight1, IHasLabCh sampleLight0, IHasLabCh sampleLight1)
    {
        var Ci = new double[3];
        var CTStdLight1 = new double[3];
        var sum = 0.0;

        CTStdLight1[0] = stdLight1.L;
        CTStdLight1[1] = stdLight1.a;
        CTStdLight1[2] = stdLight1.b;

        // Example: std0=(50,0,0), std1=(52,1,0), sample0=(51,0,0) and sample1=(53,2,0) give
        // Ci=(52,2,0), a difference of (0,1,0) and an index of 1.
        Ci[0] = sampleLight1.L - sampleLight0.L + stdLight0.L;
        Ci[1] = sampleLight1.a - sampleLight0.a + stdLight0.a;
        Ci[2] = sampleLight1.b - sampleLight0.b + stdLight0.b;

        for (int i = 0; i < 3; i++)
        {
            var difference = Ci[i] - CTStdLight1[i];
            sum += difference * difference;
        }

        return Math.Sqrt(sum);
    }

    public double CalculateFromLabCoordinates(double stdLight0L, double stdLight0a, double stdLight0b, double stdLight1L, double stdLight1a, double stdLight1b, double sampleLight0L, double sampleLight0a, double sampleLight0b, double sampleLight1L, double sampleLight1a, double sampleLight1b)
    {
        var Ci = new double[3];
        var CTStdLight1 = new double[3];
        var sum = 0.0;

        CTStdLight1[0] = stdLight1L;
        CTStdLight1[1] = stdLight1a;
        CTStdLight1[2] = stdLight1b;

        Ci[0] = sampleLight1L - sampleLight0L + stdLight0L;
        Ci[1] = sampleLight1a - sampleLight0a + stdLight0a;
        Ci[2] = sampleLight1b - sampleLight0b + stdLight0b;

        for (int i = 0; i < 3; i++)
        {
            var difference = Ci[i] - CTStdLight1[i];
            sum += difference * difference;
        }

        return Math.Sqrt(sum);
    }
}
