namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

/// <summary>
/// Colour strength by the relative strength at the single wavelength of maximum absorption; registered under its own interface so
/// each method can be injected by itself.
/// </summary>
public interface IColorStrengthRelativeStrengthSwlCalculator : IColorStrengthCalculator
{
}
