using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Computation.Numerics;

namespace Selratia.Computation.Numerics.Optimization
{
    /// <summary>
    /// Default optimization service to use for optimizations.
    /// </summary>
    /// <seealso cref="Selratia.Domain.Interfaces.Computation.Numerics.IOptimizationService" />
    public class OptimizationService : IOptimizationService
    {
        /// <summary>
        /// Gets a gradient descent optimization instance with the given estimator.
        /// </summary>
        /// <param name="gradientDescentFunction">The gradient descent function.</param>
        /// <returns></returns>
        public IOptimization GetGradientDescent(IGradientDescentFunction gradientDescentFunction)
        {
            // Creates a new instance per call because GradientDescent carries its step sizes,
            // energies and parameters from one search to the next.
            return new GradientDescent(gradientDescentFunction);
        }
    }
}
