namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

/// <summary>
/// Colour strength by the Ralletec method; registered under its own interface so
/// each method can be injected by itself.
/// </summary>
public interface IColorStrengthRalletecCalculator : IColorStrengthCalculator
{
}
