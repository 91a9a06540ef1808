/*
 * Declares building a double array from a begin value, an end value and a step count.
 */
namespace Selratia.Domain.Interfaces.Computation.Numerics;

public interface ILinearInterpolation
{
    double[] LinearSpace(double begin, double end, int numSteps);
}
