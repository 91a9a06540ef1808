/*
 * Immutable tolerance bounds for one attribute type under one illuminant and observer. The lower
 * bounds may be null, but the upper bounds may not, so MapTolerances turns a missing upper value
 * into 0.
 */
namespace Selratia.Specify.Application.Dtos;

public class ToleranceDto(Guid toleranceTypeOid, int illuminantObserver, double? lowerOuterTolerance,
	double? lowerInnerTolerance, double upperOuterTolerance, double upperInnerTolerance)
{
	public Guid ToleranceTypeOid { get; } = toleranceTypeOid;
	public int IlluminantObserver { get; } = illuminantObserver;

	public double? LowerOuterTolerance { get; } = lowerOuterTolerance;
	public double? LowerInnerTolerance { get; } = lowerInnerTolerance;
	public double UpperOuterTolerance { get; } = upperOuterTolerance;
	public double UpperInnerTolerance { get; } = upperInnerTolerance;
}
