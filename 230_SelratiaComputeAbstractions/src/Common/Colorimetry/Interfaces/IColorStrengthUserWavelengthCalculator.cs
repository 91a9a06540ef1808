namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

/// <summary>
/// Colour strength by the relative strength at a wavelength the user picks; registered under its own interface so
/// each method can be injected by itself.
/// </summary>
public interface IColorStrengthUserWavelengthCalculator : IColorStrengthCalculator
{
}
