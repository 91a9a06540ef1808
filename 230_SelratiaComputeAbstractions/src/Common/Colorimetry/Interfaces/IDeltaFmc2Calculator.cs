namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

/// <summary>
/// One overload takes the full coordinates, the other any XYZxy colour.
/// </summary>
public interface IDeltaFmc2Calculator
{
    /// <summary>
    /// Calculates the colour-difference ΔFmc2 between two colours.
    /// </summary>
    /// <param name="target">The target (standard / reference) colour as a full <see cref="CieCoordinatesDto"/>.</param>
    /// <param name="sample">The sample colour as a full <see cref="CieCoordinatesDto"/>.</param>
    /// <returns>
    /// A <see cref="double"/> with the overall ΔFmc2.
    /// </returns>
    double Calculate(CieCoordinatesDto target, CieCoordinatesDto sample);

    /// <summary>
    /// Calculates the colour-difference ΔFmc2 between any two XYZxy colours.
    /// </summary>
    double Calculate(IHasXYZxy target, IHasXYZxy sample);
}
