/*
 * The two temperature units. Celsius, being zero, is the default value.
 */
namespace Selratia.Specify.Domain.Models.SampleAggregate;

public enum TemperatureUnitsEnum
{
   Celsius = 0,
   Fahrenheit = 1
}
