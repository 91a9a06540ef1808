namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

/// <summary>
/// Colour strength by the ISO 787-26 method; registered under its own interface so
/// each method can be injected by itself.
/// </summary>
public interface IColorStrengthIso787_26Calculator : IColorStrengthCalculator
{
}
