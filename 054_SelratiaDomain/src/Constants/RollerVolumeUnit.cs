/*
 * Defines roller volume units, cubic centimeters per square meter and billion cubic microns per
 * square inch. Each has a label and a factor into cubic centimeters per square meter, the base
 * unit. Instances register by enum in a dictionary, and a snapshot array of them is taken after
 * both exist.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;

public class RollerVolumeUnit
{
	private static readonly Dictionary<RollerVolumeUnitEnum, RollerVolumeUnit> Dictionary = new Dictionary<RollerVolumeUnitEnum, RollerVolumeUnit>();

	public static readonly RollerVolumeUnit CubicCentimeterPerSquareMeter = new RollerVolumeUnit(RollerVolumeUnitEnum.CubicCentimeterPerSquareMeter, () => "cm³/m²", 1.0);

	// CCM/m² -> BCM/in² --> 1.0 / (MICRON * MICRON * MICRON * METER * METER / INCH / INCH) = 1.5500031000062
	public static readonly RollerVolumeUnit BillionCubicMicronsPerSquareInch = new RollerVolumeUnit(RollerVolumeUnitEnum.BillionCubicMicronsPerSquareInch, () => "BCM/in²", 1.5500031000062);

	public RollerVolumeUnitEnum Enum { get; }

	private System.Func<string> DisplayNameDelegate { get; }
	public string DisplayName => DisplayNameDelegate.Invoke();

	private double FactorToCubicCentimeterPerSquareMeter { get; }

	private RollerVolumeUnit(RollerVolumeUnitEnum volumeUnitEnum, System.Func<string> displayNameDelegate, double factorToCubicCentimeterPerSquareMeter)
	{
		Enum = volumeUnitEnum;
		DisplayNameDelegate = displayNameDelegate;
		FactorToCubicCentimeterPerSquareMeter = factorToCubicCentimeterPerSquareMeter;
		Dictionary.Add(Enum, this);
	}

	/// <summary>
	/// Multiplies by the unit's factor, so 10 BCM/in² gives about 15.5 cm³/m².
	/// ConvertFromCubicCentimeterPerSquareMeter divides by the same factor to undo this, and the
	/// base unit returns its input unchanged.
	/// </summary>
	public double ConvertToCubicCentimeterPerSquareMeter(double inputInUserUnits)
	{
		return inputInUserUnits * FactorToCubicCentimeterPerSquareMeter;
	}

	public double ConvertFromCubicCentimeterPerSquareMeter(double inputInDefaultUnits)
	{
		return inputInDefaultUnits / FactorToCubicCentimeterPerSquareMeter;
	}

	/// <summary>
	/// Unknown enum values fall back to cubic centimeters per square meter.
	/// </summary>
	public static RollerVolumeUnit FromEnumOrDefault(RollerVolumeUnitEnum volumeUnitEnum)
	{
		return Dictionary.TryGetValue(volumeUnitEnum, out var foundEnum) ? foundEnum : Default();
	}

	public static IList<RollerVolumeUnit> AllRollerVolumeUnits => Values;

	public static RollerVolumeUnit Default()
	{
		return CubicCentimeterPerSquareMeter;
	}

	public enum RollerVolumeUnitEnum
	{
		CubicCentimeterPerSquareMeter = 0,
		BillionCubicMicronsPerSquareInch = 1
	}

	/// <summary>
	/// Declared after the instance fields so that, with textual initializer order, both units are
	/// already registered when the array is copied.
	/// </summary>
	private static readonly RollerVolumeUnit[] Values = Dictionary.Values.ToArray();
}
