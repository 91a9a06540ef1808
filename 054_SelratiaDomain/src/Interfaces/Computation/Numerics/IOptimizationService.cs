/*
 * Declares a factory that wraps a gradient descent function as an IOptimization.
 */
namespace Selratia.Domain.Interfaces.Computation.Numerics;

public interface IOptimizationService
{
    IOptimization GetGradientDescent(IGradientDescentFunction gradientDescentFunction);
}
