/*
 * Computes a metamerism index from a standard and a sample, each given under two lights.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IMetamerismIndexCalculator
{
    double Calculate(IHasLabCh stdLight0, IHasLabCh stdLight1, IHasLabCh sampleLight0, IHasLabCh sampleLight1);

    /// <summary>
    /// Takes twelve doubles in the same order as the LabCh overload: standard light 0, standard
    /// light 1, sample light 0, then sample light 1, each as L, a and b.
    /// </summary>
    [Obsolete("Please use the method with the LabCh DTOs instead.")]
    double CalculateFromLabCoordinates(double stdLight0L, double stdLight0a, double stdLight0b,
        double stdLight1L, double stdLight1a, double stdLight1b,
        double sampleLight0L, double sampleLight0a, double sampleLight0b,
        double sampleLight1L, double sampleLight1a, double sampleLight1b);
}
