namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

/// <summary>
/// Returns per-axis differences between the two colours.
/// </summary>
public interface IDeltaXYZxyCalculator
{
    /// <summary>
    /// Calculates the Delta XYZ colour different between a target and sample.
    /// </summary>
    DeltaXYZxyResultDto Calculate(IHasXYZxy target, IHasXYZxy sample);
}
