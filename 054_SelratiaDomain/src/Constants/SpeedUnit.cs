/*
 * Wraps the single speed unit, meters per minute, with a fixed label, and turns a stored, possibly
 * missing enum value back into that instance.
 */
using System.Collections.Generic;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;

public class SpeedUnit
{
	private static readonly Dictionary<SpeedUnitEnum, SpeedUnit> Dictionary = new Dictionary<SpeedUnitEnum, SpeedUnit>();

	public static readonly SpeedUnit MeterPerMinute = new SpeedUnit(SpeedUnitEnum.MeterPerMinute, () => "m/Min");

	public SpeedUnitEnum Enum { get; }

	private System.Func<string> DisplayNameDelegate { get; }
	public string DisplayName => DisplayNameDelegate.Invoke();

	private SpeedUnit(SpeedUnitEnum speedUnitEnum, System.Func<string> displayNameDelegate)
	{
		Enum = speedUnitEnum;
		DisplayNameDelegate = displayNameDelegate;
		Dictionary.Add(Enum, this);
	}

	/// <summary>
	/// Null and unregistered values both give MeterPerMinute, so this never returns null.
	/// </summary>
	public static SpeedUnit FromEnumOrDefault(SpeedUnitEnum? speedUnitEnum)
	{
		if (!speedUnitEnum.HasValue)
		{
			return Default();
		}

		return Dictionary.TryGetValue(speedUnitEnum.Value, out var foundEnum) ? foundEnum : Default();
	}

	public static IReadOnlyCollection<SpeedUnit> AllSpeedUnits => Dictionary.Values;

	public static SpeedUnit Default()
	{
		return MeterPerMinute;
	}

	public enum SpeedUnitEnum
	{
		MeterPerMinute = 0
	}
}
