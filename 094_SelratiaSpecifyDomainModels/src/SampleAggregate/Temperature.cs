/*
 * Holds a temperature stored in Celsius and converts it into whichever unit a caller-supplied
 * delegate reports, reading that delegate afresh on each conversion. TemperatureUnits does the
 * conversions between Celsius and Fahrenheit and passes other combinations through unchanged. It
 * also lists the two units and maps each to its short localized label.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Specify.Domain.Models.SampleAggregate;

public class Temperature
{
   private const TemperatureUnitsEnum DefaultTemperatureUnitsEnum = TemperatureUnitsEnum.Celsius;

   /// <summary>
   /// A missing input is stored as NaN, so this field never needs to represent null.
   /// </summary>
   private readonly double value;
   private readonly Func<TemperatureUnitsEnum> userDefinedUnitDelegate;

   public Temperature(double? value, Func<TemperatureUnitsEnum> userDefinedUnitDelegate)
   {
      // A null delegate fails here rather than later on the first conversion.
      ArgumentNullException.ThrowIfNull(userDefinedUnitDelegate);

      this.userDefinedUnitDelegate = userDefinedUnitDelegate;
      this.value = value ?? double.NaN;
   }

   /// <summary>
   /// Read on each access, so a change in the delegate's answer shows up without building a new
   /// Temperature.
   /// </summary>
   internal TemperatureUnitsEnum UserDefinedUnit =>
      userDefinedUnitDelegate.Invoke();

   /// <summary>
   /// Builds a new instance on every read, with Celsius as its unit.
   /// </summary>
   public static Temperature NaN =>
      new(double.NaN, () => TemperatureUnitsEnum.Celsius);

   /// <summary>
   /// Gives the stored Celsius number unchanged. A NaN stored for missing input comes back as NaN.
   /// </summary>
   public double GetValueInDbFormat() =>
      double.IsNaN(value)
         ? double.NaN
         : value;

   /// <summary>
   /// Converts from Celsius to the unit the delegate returns at call time. When that unit is
   /// Celsius, the stored value comes back as is.
   /// </summary>
   public double GetValueInUserFormat() =>
      TemperatureUnits.Convert(value, TemperatureUnitsEnum.Celsius, UserDefinedUnit);

   public static TemperatureUnitsEnum DefaultEnum() =>
      DefaultTemperatureUnitsEnum;
}

public static class TemperatureUnits
{
   /// <summary>
   /// Only Celsius-to-Fahrenheit and Fahrenheit-to-Celsius call the converter. Same-unit pairs and
   /// any unit value outside the two named members return the input unchanged.
   /// </summary>
   public static double Convert(double value, TemperatureUnitsEnum sourceUnit, TemperatureUnitsEnum targetUnit) =>
      sourceUnit switch
      {
         TemperatureUnitsEnum.Celsius => targetUnit switch
         {
            TemperatureUnitsEnum.Celsius => value,
            TemperatureUnitsEnum.Fahrenheit => Compute.Services.TemperatureConverter.CelsiusToFahrenheit(value),
            _ => value
         },
         TemperatureUnitsEnum.Fahrenheit => targetUnit switch
         {
            TemperatureUnitsEnum.Celsius => Compute.Services.TemperatureConverter.FahrenheitToCelsius(value),
            TemperatureUnitsEnum.Fahrenheit => value,
            _ => value
         },
         _ => value
      };

   /// <summary>
   /// Null in gives null out, with no conversion attempted.
   /// </summary>
   public static double? Convert(double? t, TemperatureUnitsEnum sourceUnit, TemperatureUnitsEnum targetUnit) =>
      t.HasValue
         ? Convert(t.Value, sourceUnit, targetUnit)
         : null;

   public static IEnumerable<TemperatureUnitsEnum> AllUnits
   {
      get
      {
         yield return TemperatureUnitsEnum.Celsius;
         yield return TemperatureUnitsEnum.Fahrenheit;
      }
   }

   /// <summary>
   /// An unnamed numeric unit such as (TemperatureUnitsEnum)2 throws NotImplementedException, so
   /// every unit added to the enum needs a case here.
   /// </summary>
   public static string GetLiteralResx(this TemperatureUnitsEnum unit) =>
      unit switch
      {
         TemperatureUnitsEnum.Celsius => LiteralsResx.UnitCelsiusShort,
         TemperatureUnitsEnum.Fahrenheit => LiteralsResx.UnitFahrenheitShort,
         _ => throw new NotImplementedException($"Missing localization of temperature unit {Enum.GetName(typeof(TemperatureUnitsEnum), unit)}")
      };
}
