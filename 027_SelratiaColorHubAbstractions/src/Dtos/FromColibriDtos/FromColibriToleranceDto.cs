/*
 * Describes one tolerance by its type oid, an illuminant/observer code and its lower outer, lower
 * inner, upper inner and upper outer limits.
 */
namespace Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;

public class FromColibriToleranceDto(
    Guid toleranceTypeOid,
    int illuminantObserverEnum,
    double? lowerOuterTolerance,
    double? lowerInnerTolerance,
    double upperInnerTolerance,
    double upperOuterTolerance)
{
    public Guid ToleranceTypeOid { get; } = toleranceTypeOid;
    /// <summary>
    /// This is a raw int, whereas coordinates use the typed illuminant/observer enum.
    /// </summary>
    public int IlluminantObserverEnum { get; } = illuminantObserverEnum;
    public double? LowerOuterTolerance { get; } = lowerOuterTolerance;
    public double? LowerInnerTolerance { get; } = lowerInnerTolerance;
    public double UpperInnerTolerance { get; } = upperInnerTolerance;
    public double UpperOuterTolerance { get; } = upperOuterTolerance;
}
