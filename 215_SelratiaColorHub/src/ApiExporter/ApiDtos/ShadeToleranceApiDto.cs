/*
 * Read-only export shape for one shade tolerance. It belongs to an illuminant-observer pair and a
 * tolerance type, and has lower and upper bounds each with an inner and outer level.
 */
namespace Selratia.ColorHub.ApiExporter.ApiDtos;

public class ShadeToleranceApiDto
{
	/// <summary>
	/// Both lower bounds may be null, but both upper bounds are required. Id is a string, not a
	/// Guid.
	/// </summary>
	public ShadeToleranceApiDto(string id, IlluminantObserverApiDto illuminantObserverDto, Guid toleranceTypeId,
		string toleranceTypeName, double? lowerOuterTolerance, double? lowerInnerTolerance, double upperInnerTolerance, double upperOuterTolerance)
	{
		Id = id;
		IlluminantObserverDto = illuminantObserverDto;
		ToleranceTypeId = toleranceTypeId;
		ToleranceTypeName = toleranceTypeName;
		LowerOuterTolerance = lowerOuterTolerance;
		LowerInnerTolerance = lowerInnerTolerance;
		UpperInnerTolerance = upperInnerTolerance;
		UpperOuterTolerance = upperOuterTolerance;
	}

	public string Id { get; }
	public IlluminantObserverApiDto IlluminantObserverDto { get; }
	public Guid ToleranceTypeId { get; }
	public string ToleranceTypeName { get; }
	/// <summary>
	/// Null means no lower outer bound was given.
	/// </summary>
	public double? LowerOuterTolerance { get; }
	public double? LowerInnerTolerance { get; }
	public double UpperInnerTolerance { get; }
	public double UpperOuterTolerance { get; }
}
