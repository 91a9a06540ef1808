/*
 * Converts between Fahrenheit, Celsius and Kelvin, and Kelvin conversions go through Celsius: 212
 * °F becomes 100 °C and then 373.15 K.
 */
namespace Selratia.Compute.Services;

public static class TemperatureConverter
{
    /// <summary>
    /// A pure offset, since Celsius and Kelvin degrees have the same size.
    /// </summary>
    private const double ZeroCelsiusInKelvin = 273.15;

    public static double FahrenheitToCelsius(double fahrenheit) => (fahrenheit - 32.0) * 5.0 / 9.0;
    public static double CelsiusToFahrenheit(double celsius) => celsius * 9.0 / 5.0 + 32.0;

    public static double CelsiusToKelvin(double celsius) => celsius + ZeroCelsiusInKelvin;
    public static double KelvinToCelsius(double kelvin) => kelvin - ZeroCelsiusInKelvin;

    public static double FahrenheitToKelvin(double fahrenheit) => CelsiusToKelvin(FahrenheitToCelsius(fahrenheit));
    public static double KelvinToFahrenheit(double kelvin) => CelsiusToFahrenheit(KelvinToCelsius(kelvin));
}
