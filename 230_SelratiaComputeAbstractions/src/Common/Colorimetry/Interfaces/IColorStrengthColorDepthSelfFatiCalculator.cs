namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

/// <summary>
/// Colour strength by the colour depth (self FATI) method: the sample brought to its own guessed depth level; registered under its own interface so
/// each method can be injected by itself.
/// </summary>
public interface IColorStrengthColorDepthSelfFatiCalculator : IColorStrengthCalculator
{
}
