using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;

namespace Selratia.Domain.Interfaces.Domain;

public interface IFilterTypePropertyInternals
{
	string FilterTypeId { get; set; }
	int? CutOff { get; set; }

	/// <summary>
	/// The cutoff code is tried first, and the filter id is used only when no filter type matches
	/// that cutoff.
	/// </summary>
	ColorQualityFilterType GetColorQualityFilterType() =>
		ColorQualityFilterType.GetFilterTypeByCode(CutOff) ?? ColorQualityFilterType.FromId(FilterTypeId);

	void SetColorQualityFilterType(ColorQualityFilterType newColorQualityFilterType)
	{
		// Both fields are cleared first, so passing null leaves the filter type unset rather than
		// keeping old values.
		FilterTypeId = null;
		CutOff = null;
		if (newColorQualityFilterType == null) return;
		FilterTypeId = newColorQualityFilterType.FilterId;
		CutOff = newColorQualityFilterType.Cutoff;
	}
}
