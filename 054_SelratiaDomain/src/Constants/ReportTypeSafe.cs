/*
 * Maps report type enum values to instances that carry a localized display name, registered in
 * Dictionary by the constructor. Lookup returns null rather than a default for unknown values.
 */
using System;
using System.Collections.Generic;
using Selratia.Localization.Abstractions;
using Selratia.Domain.Localization;

namespace Selratia.Domain.Constants;

public class ReportTypeSafe
{
	static readonly Dictionary<ReportTypeEnum, ReportTypeSafe> Dictionary = new();

	public static ReportTypeSafe JobReport = new(ReportTypeEnum.JobReport, () => LiteralsResx.JobReport);

	public static ReportTypeSafe AdvancedJobReport = new(ReportTypeEnum.AdvancedJobReport, () => LiteralsResx.AdvancedJobReport);

	/// <summary>
	/// The standard report names are built by formatting the resource pattern with
	/// CustomizedLiterals.Standard each time DisplayName is read.
	/// </summary>
	public static ReportTypeSafe StandardReport = new(ReportTypeEnum.StandardReport, () => string.Format(LiteralsResx.Z0Report, CustomizedLiterals.Standard));

	public static ReportTypeSafe RecipeReport = new(ReportTypeEnum.RecipeReport, () => LiteralsResx.RecipeReport);

	public static ReportTypeSafe AdvancedStandardReport = new(ReportTypeEnum.AdvancedStandardReport, () => string.Format(LiteralsResx.Advanced0Report, CustomizedLiterals.Standard));

	public static ReportTypeSafe AdvancedRecipeReport = new(ReportTypeEnum.AdvancedRecipeReport, () => LiteralsResx.ADVANCED_RECIPE_REPORT);

	/// <summary>
	/// The constructor is public, but Add throws for an enum value that is already registered. A
	/// second instance for any of the six listed types therefore fails.
	/// </summary>
	public ReportTypeSafe(ReportTypeEnum typeEnum, Func<string> displayNameDelegate)
	{
		TypeEnum = typeEnum;
		DisplayNameDelegate = displayNameDelegate;

		Dictionary.Add(TypeEnum, this);
	}

	public ReportTypeEnum TypeEnum { get; }

	Func<string> DisplayNameDelegate { get; }

	public string DisplayName => DisplayNameDelegate.Invoke();

	/// <summary>
	/// Casts without a range check, so an int with no registered type yields null.
	/// </summary>
	public static ReportTypeSafe FromTypeEnumOrDefault(int reportType) { return FromTypeEnumOrDefault((ReportTypeEnum)reportType); }

	public static ReportTypeSafe FromTypeEnumOrDefault(ReportTypeEnum reportType)
	{
		if (Dictionary.TryGetValue(reportType, out var result))
			return result;

		return null;
	}

	public static IReadOnlyCollection<ReportTypeSafe> GetAll() { return Dictionary.Values; }
}
