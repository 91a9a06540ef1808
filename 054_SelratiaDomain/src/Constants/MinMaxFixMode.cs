/*
 * Defines the two min/max fix modes, Relative and Absolute, as registered instances. Each carries
 * a localized long label, a short label and the formulation types it applies to. Relative lists
 * seven formulation types, and Absolute lists only weight and volume.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;

public class MinMaxFixMode
{
	private static readonly Dictionary<MinMaxFixModeEnum, MinMaxFixMode> Dictionary = new Dictionary<MinMaxFixModeEnum, MinMaxFixMode>();

	/// <summary>
	/// The labels are delegates, so the text comes from LiteralsResx on each read and not once
	/// during type initialization.
	/// </summary>
	public static readonly MinMaxFixMode Relative = new(MinMaxFixModeEnum.Relative,
		() => LiteralsResx.Relative,
		() => "%",
		new[]
		{
			FORMULATION_TYPE.Solid,
			FORMULATION_TYPE.Weight,
			FORMULATION_TYPE.Volume,
			FORMULATION_TYPE.Masterbatch,
			FORMULATION_TYPE.Concentrate,
			FORMULATION_TYPE.PigmentRatio,
			FORMULATION_TYPE.Shots,
		});

	public static readonly MinMaxFixMode Absolute = new(MinMaxFixModeEnum.Absolute,
		() => LiteralsResx.ABSOLUTE,
		() => LiteralsResx.Abs,
		new[]
		{
			FORMULATION_TYPE.Weight,
			FORMULATION_TYPE.Volume
		});

	public MinMaxFixModeEnum Enum { get; }

	private System.Func<string> DisplayStringDelegate { get; }
	public string DisplayString => DisplayStringDelegate.Invoke();

	private System.Func<string> ShortDisplayStringDelegate { get; }
	public string ShortDisplayString => ShortDisplayStringDelegate.Invoke();

	public FORMULATION_TYPE[] ApplicableFormulationTypes { get; }

	private static MinMaxFixMode[] allModes;

	private MinMaxFixMode(MinMaxFixModeEnum minMaxFixModeEnum, System.Func<string> displayStringDelegate, System.Func<string> shortDisplayStringDelegate, FORMULATION_TYPE[] applicableFormulationTypes)
	{
		Enum = minMaxFixModeEnum;
		DisplayStringDelegate = displayStringDelegate;
		ShortDisplayStringDelegate = shortDisplayStringDelegate;
		ApplicableFormulationTypes = applicableFormulationTypes;
		Dictionary.Add(Enum, this);
	}

	/// <summary>
	/// Enum values without an instance, such as MIN_MAX, FIX and FixMin, fall back to Relative.
	/// </summary>
	public static MinMaxFixMode FromEnum(MinMaxFixModeEnum minMaxFixModeEnum)
	{
		return Dictionary.TryGetValue(minMaxFixModeEnum, out var foundEnum) ? foundEnum : Default();
	}

	public static MinMaxFixMode Default()
	{
		return Relative;
	}

	/// <summary>
	/// Builds the array on the first call and returns that same array on later calls.
	/// </summary>
	public static MinMaxFixMode[] GetAllModes()
	{
		return allModes ??= Dictionary.Values.ToArray();
	}

	public enum MinMaxFixModeEnum
	{
		Relative = 0,
		Absolute = 1,
		MIN_MAX, FIX, // values the Cq exchange mappers convert
		/// <summary>
		/// Implicit numbering continues from Absolute: MIN_MAX is 2, FIX is 3 and FixMin is 4.
		/// </summary>
		FixMin,
	}
}
