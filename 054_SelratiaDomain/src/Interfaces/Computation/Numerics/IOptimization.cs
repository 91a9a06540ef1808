/*
 * Declares an optimizer that exposes its parameters and searches for a minimum, returning an
 * array.
 */
namespace Selratia.Domain.Interfaces.Computation.Numerics;

public interface IOptimization
{
    double[] Parameters
    {
        get;
    }

    double[] SearchMinimum();
}
