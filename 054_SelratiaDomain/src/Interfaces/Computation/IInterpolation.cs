/*
 * Evaluates an interpolation built from points, such as one returned by GetNewtonInterpolation, at
 * x.
 */
namespace Selratia.Domain.Interfaces.Computation;

public interface IInterpolation
{
    double Interpolate(double xValue);
}
