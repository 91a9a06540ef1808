namespace Selratia.BrandAndDesign.Abstractions.Shared;

/// <summary>
///     Breakdown level of an image in the system, starts at 0. Is also used to create
///     the real-time correction standard image pack
/// </summary>
public enum CutoffDtoEnum
{
	/// <summary>
	/// Order sets the numeric value, so new levels belong at the end.
	/// </summary>
	M0,
	M1,
	M2,
	M3,
	M2_400,
	M2_420,
	M2_460
}
