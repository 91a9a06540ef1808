/*
 * Represents the absolute and relative thickness definition modes with localized names. The
 * ModelProperty attributes give the mode and name properties short aliases.
 */
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;

public class ThicknessDefinitionMode
{
	/// <summary>
	/// Kept above the instance fields because each constructor adds to it and static initializers
	/// run in textual order.
	/// </summary>
	private static readonly Dictionary<ThicknessDefinitionModeEnum, ThicknessDefinitionMode> Dictionary = new Dictionary<ThicknessDefinitionModeEnum, ThicknessDefinitionMode>();

	public static readonly ThicknessDefinitionMode Absolute = new(ThicknessDefinitionModeEnum.Absolute, () => LiteralsResx.ABSOLUTE);
	public static readonly ThicknessDefinitionMode Relative = new(ThicknessDefinitionModeEnum.Relative, () => LiteralsResx.Relative);

	[ModelProperty(PropertyAlias = "Mo")] // Mode
	public ThicknessDefinitionModeEnum ModeEnum { get; }

	private System.Func<string> DisplayNameDelegate { get; }
	[ModelProperty(PropertyAlias = "DiNa")]
	public string DisplayName => DisplayNameDelegate.Invoke();

	private ThicknessDefinitionMode(ThicknessDefinitionModeEnum mode, System.Func<string> displayNameDelegate)
	{
		ModeEnum = mode;
		DisplayNameDelegate = displayNameDelegate;
		Dictionary.Add(mode, this);
	}

	/// <summary>
	/// Has no fallback: an unregistered mode writes a message to the console and returns null, so
	/// callers must check the result.
	/// </summary>
	public static ThicknessDefinitionMode FromMode(ThicknessDefinitionModeEnum mode)
	{
		if (Dictionary.TryGetValue(mode, out var foundMode)) return foundMode;
		System.Console.WriteLine("Could not find given ThicknessDefinitionModeEnum: " + mode);
		return null;
	}

	public static IReadOnlyCollection<ThicknessDefinitionMode> AllThicknessDefinitionModes => Dictionary.Values;
}
