namespace Konicaminolta;

/// <summary>
/// Stand-in for the SDK's environmental reading of a measurement: temperature in tenths of a
/// degree and relative humidity; -200 marks a value the instrument could not take.
/// </summary>
public class EnvironmentalData
{
    public double temperature;
    public double humidity;
}
