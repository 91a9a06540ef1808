/*
 * Declares outlier detection over an array of values at a given alpha, returning an integer.
 */
namespace Selratia.Domain.Interfaces.Computation.Numerics;

public interface IOutlierDetection
{
    int DetectOutlier(double[] values, double alpha);
}
