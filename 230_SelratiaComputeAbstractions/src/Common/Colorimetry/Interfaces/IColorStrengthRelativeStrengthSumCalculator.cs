namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

/// <summary>
/// Colour strength by the relative strength over the sum of K/S values; registered under its own interface so
/// each method can be injected by itself.
/// </summary>
public interface IColorStrengthRelativeStrengthSumCalculator : IColorStrengthCalculator
{
}
