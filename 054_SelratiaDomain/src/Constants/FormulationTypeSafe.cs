/*
 * Describes each formulation type with a short localized name, a bracketed long localized name and
 * a volume flag, using one shared instance per enum value registered in Dictionary. Lookups fall
 * back to Solid. The industry methods pick a fixed subset by checking the industry's flags in
 * turn.
 */
using System;
using System.Collections.Generic;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;

public class FormulationTypeSafe
{
	/// <summary>
	/// Must precede the instances so that it exists when their constructors call Add.
	/// </summary>
	static readonly Dictionary<FORMULATION_TYPE, FormulationTypeSafe> Dictionary = new();

	/// <summary>
	/// IsVolumeCase is true only for Volume and Shots.
	/// </summary>
	public static readonly FormulationTypeSafe Solid =
		new(FORMULATION_TYPE.Solid, () => LiteralsResx.SOLIDS, () => $"[{LiteralsResx.FORMULATION_TYPE_Solid}]", false);

	public static readonly FormulationTypeSafe Weight =
		new(FORMULATION_TYPE.Weight, () => LiteralsResx.WEIGHT, () => $"[{LiteralsResx.FORMULATION_TYPE_Weight}]", false);

	public static readonly FormulationTypeSafe Volume =
		new(FORMULATION_TYPE.Volume, () => LiteralsResx.VOLUME, () => $"[{LiteralsResx.FORMULATION_TYPE_Volume}]", true);

	/// <summary>
	/// This is the only long name with text before the bracket: the masterbatch abbreviation
	/// followed by the weight unit.
	/// </summary>
	public static readonly FormulationTypeSafe Masterbatch =
		new(FORMULATION_TYPE.Masterbatch, () => LiteralsResx.MASTERBATCH, () => LiteralsResx.MASTERBATCH_ABBREV + $"[{LiteralsResx.FORMULATION_TYPE_Weight}]", false);

	public static readonly FormulationTypeSafe Concentrate =
		new(FORMULATION_TYPE.Concentrate, () => LiteralsResx.CONCENTRATE, () => $"[{LiteralsResx.FORMULATION_TYPE_Weight}]", false);

	public static readonly FormulationTypeSafe PigmentRatio =
		new(FORMULATION_TYPE.PigmentRatio, () => LiteralsResx.PIGMENT_RATIO, () => $"[{LiteralsResx.RATIO}]", false);

	public static readonly FormulationTypeSafe Shots =
		new(FORMULATION_TYPE.Shots, () => LiteralsResx.SHOTS, () => $"[{LiteralsResx.FORMULATION_TYPE_Shots}]", true);

	FormulationTypeSafe(FORMULATION_TYPE typeEnum, Func<string> literalsDelegate, Func<string> longLiteralsDelegate, bool isVolumeCase)
	{
		TypeEnum = typeEnum;
		LiteralsDelegate = literalsDelegate;
		LongLiteralsDelegate = longLiteralsDelegate;
		IsVolumeCase = isVolumeCase;

		Dictionary.Add(typeEnum, this);
	}

	public FORMULATION_TYPE TypeEnum { get; }

	public string DisplayName => LiteralsDelegate.Invoke();

	Func<string> LiteralsDelegate { get; }

	public string LongDisplayName => LongLiteralsDelegate.Invoke();

	Func<string> LongLiteralsDelegate { get; }

	public bool IsVolumeCase { get; }

	/// <summary>
	/// Returns the long name, so string formatting shows the bracketed form.
	/// </summary>
	public override string ToString() { return LongDisplayName; }

	public static IReadOnlyCollection<FormulationTypeSafe> AllFormulationTypes() { return Dictionary.Values; }

	/// <summary>
	/// A null type maps to Solid, and a value goes through the non-nullable overload.
	/// </summary>
	public static FormulationTypeSafe FromEnumOrDefault(FORMULATION_TYPE? formulationTypeEnum)
	{
		if (formulationTypeEnum.HasValue)
			return FromEnumOrDefault(formulationTypeEnum.Value);

		return Default();
	}

	public static FormulationTypeSafe FromEnumOrDefault(FORMULATION_TYPE formulationTypeEnum)
	{
		if (Dictionary.TryGetValue(formulationTypeEnum, out var result))
			return result;

		return Default();
	}

	/// <summary>
	/// The first matching flag wins, checked in the order ink, paints and coatings, then plastics.
	/// An industry with none of the three flags throws ArgumentOutOfRangeException.
	/// </summary>
	public static FormulationTypeSafe[] AllFormulationTypesForIndustry(IndustryTypeSafe industryTypeSafe)
	{
		if (industryTypeSafe.IsInkIndustry)
			return AllFormulationTypesForInks();

		if (industryTypeSafe.IsPaintsCoatingsIndustry)
			return AllFormulationTypesForPaintsAndCoatings();

		if (industryTypeSafe.IsPlasticsIndustry)
			return AllFormulationTypesForPlastics();

		throw new ArgumentOutOfRangeException(nameof(industryTypeSafe), industryTypeSafe, "Unknown industry.");
	}

	/// <summary>
	/// Each of these methods returns a new array, so callers may modify it. Solid, the default,
	/// appears in none of the lists. Concentrate is offered only for paints and coatings, and
	/// Masterbatch only for plastics.
	/// </summary>
	public static FormulationTypeSafe[] AllFormulationTypesForInks()
	{
		return new[] { Weight };
	}

	public static FormulationTypeSafe[] AllFormulationTypesForPaintsAndCoatings()
	{
		return new[] { PigmentRatio, Weight, Volume, Concentrate, Shots };
	}

	public static FormulationTypeSafe[] AllFormulationTypesForPlastics()
	{
		return new[] { PigmentRatio, Weight, Volume, Masterbatch, Shots };
	}

	public static FormulationTypeSafe Default() { return Solid; }
}
