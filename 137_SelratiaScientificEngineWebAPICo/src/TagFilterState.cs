namespace Selratia.ScientificEngine.WebAPI.Contracts;
/// <summary>
/// Represents the filter state of a tag in a list view.
/// </summary>
public enum TagFilterState
{
	/// <summary>
	/// No filter applied for this tag.
	/// Items of any tag value are included.
	/// </summary>
	Neutral = 0,
	/// <summary>
	/// Only items that are tagged with this tag are included.
	/// </summary>
	Included = 1,
	/// <summary>
	/// Only items that are not tagged with this tag are included.
	/// </summary>
	Excluded = 2,
}
