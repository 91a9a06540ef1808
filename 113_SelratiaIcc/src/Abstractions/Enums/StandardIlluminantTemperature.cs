namespace Selratia.Icc.Abstractions.Enums;

/// <summary>
/// Correlated colour temperature, in kelvin, of the white point a Lab profile is built for.
/// </summary>
public enum StandardIlluminantTemperature
{
    IlluminantD65 = 6504,
}
