namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

/// <summary>
/// Colour strength by the colour depth (FATI) method: the strength needed to bring the sample to the standard's depth level; registered under its own interface so
/// each method can be injected by itself.
/// </summary>
public interface IColorStrengthColorDepthFatiCalculator : IColorStrengthCalculator
{
}
