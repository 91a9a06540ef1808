namespace Selratia.Domain.Constants;

/// <summary>
/// Specifies the mode for importing standards, including options such as using a standard from a source,
/// generating a standard by SE recipe calculator, or applying no standard at all.
/// </summary>
public enum IMPORT_STANDARD_MODE
{
	/// <summary>
	/// Indicates that a standard should be taken from the source if available; otherwise, generate a standard using
	/// the SE recipe calculator.
	/// </summary>
	TAKE_STANDARD_FROM_SOURCE_OR_CREATE_STANDARD_BY_PREDICTION,

	/// <summary>
	/// Indicates that a standard should be taken exclusively from the source spreadsheet, disregarding SE recipe
	/// calculator output or fallback creation methods.
	/// </summary>
	TAKE_STANDARD_FROM_SOURCE,

	/// <summary>
	/// Indicates that a standard should be created by SE recipe calculator output, regardless of whether a
	/// standard is available in the source spreadsheet.
	/// </summary>
	CREATE_STANDARD_BY_PREDICTION,

	/// <summary>
	/// Indicates that no standard should be created during the import process.
	/// </summary>
	/// <remarks>
	/// This mode is typically used for importing pre-converted complete recipes, such as premix ingredients, where
	/// standard creation is unnecessary.
	/// </remarks>
	NO_STANDARD,

	/// <summary>
	/// Indicates that using a standard during the import process is optional.
	/// </summary>
	STANDARD_OPTIONAL
}
