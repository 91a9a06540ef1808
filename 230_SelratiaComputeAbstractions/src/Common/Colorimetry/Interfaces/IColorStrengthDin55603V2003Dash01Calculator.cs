namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

/// <summary>
/// Colour strength by the DIN 55603:2003-01 method; registered under its own interface so
/// each method can be injected by itself.
/// </summary>
public interface IColorStrengthDin55603V2003Dash01Calculator : IColorStrengthCalculator
{
}
