using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;

namespace Selratia.Domain.Interfaces.Domain;

public interface IFilterTypePropertyInternals
{
	string FilterTypeId { get; set; }
	int? CutOff { get; set; }
}

/// <summary>
/// The filter type read and written through the two stored fields; netstandard2.0 has no default
/// interface members, so these are extension methods.
/// </summary>
public static class FilterTypePropertyInternalsExtensions
{
	/// <summary>
	/// The cutoff code is tried first, and the filter id is used only when no filter type matches
	/// that cutoff.
	/// </summary>
	public static ColorQualityFilterType GetColorQualityFilterType(this IFilterTypePropertyInternals internals) =>
		ColorQualityFilterType.GetFilterTypeByCode(internals.CutOff) ?? ColorQualityFilterType.FromId(internals.FilterTypeId);

	public static void SetColorQualityFilterType(this IFilterTypePropertyInternals internals, ColorQualityFilterType newColorQualityFilterType)
	{
		// Both fields are cleared first, so passing null leaves the filter type unset rather than
		// keeping old values.
		internals.FilterTypeId = null;
		internals.CutOff = null;
		if (newColorQualityFilterType == null) return;
		internals.FilterTypeId = newColorQualityFilterType.FilterId;
		internals.CutOff = newColorQualityFilterType.Cutoff;
	}
}
