namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

/// <summary>
/// Colour strength by the ratio of the Y tristimulus strengths; registered under its own interface so
/// each method can be injected by itself.
/// </summary>
public interface IColorStrengthYCalculator : IColorStrengthCalculator
{
}
