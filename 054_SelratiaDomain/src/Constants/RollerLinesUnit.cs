/*
 * Defines roller line-screen units, lines per centimeter and lines per inch. Each has a label and
 * a factor that converts its values into lines per centimeter, the base unit. The conversions
 * multiply or divide by that factor.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;

public class RollerLinesUnit
{
	private static readonly Dictionary<RollerLinesUnitEnum, RollerLinesUnit> Dictionary = new Dictionary<RollerLinesUnitEnum, RollerLinesUnit>();

	public static readonly RollerLinesUnit LinesPerCentimeter = new RollerLinesUnit(RollerLinesUnitEnum.LinesPerCentimeter, () => "l/cm", 1.0);

	/// <summary>
	/// The factor equals 1 / 2.54. For example, 150 lpi times it gives about 59.06 l/cm, and
	/// dividing 60 l/cm by it gives 152.4 lpi.
	/// </summary>
	public static readonly RollerLinesUnit LinesPerInch = new RollerLinesUnit(RollerLinesUnitEnum.LinesPerInch, () => "lpi", 0.39370078740157477);

	public RollerLinesUnitEnum Enum { get; }

	private System.Func<string> DisplayNameDelegate { get; }
	public string DisplayName => DisplayNameDelegate.Invoke();

	private double FactorToLinesPerCentimeter { get; }

	private RollerLinesUnit(RollerLinesUnitEnum linesUnitEnum, System.Func<string> displayNameDelegate, double factorToLinesPerCentimeter)
	{
		Enum = linesUnitEnum;
		DisplayNameDelegate = displayNameDelegate;
		FactorToLinesPerCentimeter = factorToLinesPerCentimeter;
		Dictionary.Add(linesUnitEnum, this);
	}

	public double ConvertToLinesPerCentimeter(double inputInUserUnits)
	{
		return inputInUserUnits * FactorToLinesPerCentimeter;
	}

	public double ConvertFromLinesPerCentimeter(double inputInDefaultUnits)
	{
		return inputInDefaultUnits / FactorToLinesPerCentimeter;
	}

	/// <summary>
	/// Unknown enum values fall back to lines per centimeter.
	/// </summary>
	public static RollerLinesUnit FromEnumOrDefault(RollerLinesUnitEnum linesUnitEnum)
	{
		return Dictionary.TryGetValue(linesUnitEnum, out var foundEnum) ? foundEnum : Default();
	}

	public static IList<RollerLinesUnit> AllRollerLinesUnits => Values;

	public static RollerLinesUnit Default()
	{
		return LinesPerCentimeter;
	}

	public enum RollerLinesUnitEnum
	{
		LinesPerCentimeter = 0,
		LinesPerInch = 1
	}

	/// <summary>
	/// Declared last because static initializers run in textual order; placed above the instance
	/// fields, this snapshot would be empty.
	/// </summary>
	private static readonly RollerLinesUnit[] Values = Dictionary.Values.ToArray();
}
