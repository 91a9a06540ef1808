/*
 * Records how a thickness value was set: undefined, auto-calibrated or manually changed. Each
 * state has a localized name and a short appendix string, and these are exposed under short
 * ModelProperty aliases. The instances register by enum, TryGetFromState looks them up, and
 * Default gives Undefined.
 */
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Selratia.Framework.Architecture;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;

public class ThicknessDefinitionState
{
	private static readonly Dictionary<ThicknessDefinitionStateEnum, ThicknessDefinitionState> Dictionary = new Dictionary<ThicknessDefinitionStateEnum, ThicknessDefinitionState>();

	/// <summary>
	/// Undefined uses an empty appendix and the other states use "_A" and "_M". An empty appendix
	/// is still non-null, which is what the constructor's check looks at.
	/// </summary>
	public static readonly ThicknessDefinitionState Undefined = new(ThicknessDefinitionStateEnum.Undefined, "", () => Selratia.Localization.Abstractions.LiteralsResx.UNDEFINED);
	public static readonly ThicknessDefinitionState AutoCalibrated = new(ThicknessDefinitionStateEnum.AutoCalibrated, "_A", () => Selratia.Localization.Abstractions.LiteralsResx.AutoCalibrated);
	public static readonly ThicknessDefinitionState ManuallyChanged = new(ThicknessDefinitionStateEnum.ManuallyChanged, "_M", () => Selratia.Localization.Abstractions.LiteralsResx.ManuallyChanged);

	[ModelProperty(PropertyAlias = "Mo")] // Mode
	public ThicknessDefinitionStateEnum StateEnum { get; }

	private System.Func<string> DisplayNameDelegate { get; }
	[ModelProperty(PropertyAlias = "DiNa")]
	public string DisplayName => DisplayNameDelegate.Invoke();

	[ModelProperty(PropertyAlias = "Ap")] // Appendix
	public string Appendix { get; }

	private ThicknessDefinitionState(ThicknessDefinitionStateEnum mode, string appendix, System.Func<string> displayNameDelegate)
	{
		// Both reference arguments go through Check.ArgumentNullCheck before any property is set
		// or the instance is registered.
		Check.ArgumentNullCheck(appendix, nameof(appendix), ".ctor");
		Check.ArgumentNullCheck(displayNameDelegate, nameof(displayNameDelegate), ".ctor");

		StateEnum = mode;
		Appendix = appendix;
		DisplayNameDelegate = displayNameDelegate;
		Dictionary.Add(mode, this);
	}

	/// <summary>
	/// Returns null for an unregistered state; callers that need a fallback can use Default(),
	/// which gives Undefined.
	/// </summary>
	public static ThicknessDefinitionState TryGetFromState(ThicknessDefinitionStateEnum mode)
	{
		return Dictionary.TryGetValue(mode, out var foundMode) ? foundMode : null;
	}

	public static IReadOnlyCollection<ThicknessDefinitionState> AllThicknessDefinitionStates => Dictionary.Values;

	public static ThicknessDefinitionState Default()
	{
		return Undefined;
	}
}
