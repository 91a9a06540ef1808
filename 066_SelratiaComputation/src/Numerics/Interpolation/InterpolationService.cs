/*
 * Hands out Newton divided-difference interpolants through the service interface, building a fresh
 * object for every call.
 */
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Computation.Numerics.Interpolation;

public class InterpolationService : IInterpolationService
{
    public IInterpolation GetNewtonInterpolation(double[] xi, double[] yi)
    {
        return new NewtonInterpolation(xi, yi);
    }
}
