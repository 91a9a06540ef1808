namespace Selratia.Domain.Interfaces.Computation;

/// <summary>
///     Interpolation between and extrapolation outside of two given points
/// </summary>
public interface IInterpolationService
{
    /// <summary>
    /// xi and yi must have the same length and give the support points.
    /// </summary>
    IInterpolation GetNewtonInterpolation(double[] xi, double[] yi);
}
