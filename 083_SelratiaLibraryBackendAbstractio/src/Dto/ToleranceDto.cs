
/*
 * Immutable tolerance limits for one tolerance type and illuminant/observer pair.
 */
namespace Selratia.Library.Backend.Abstractions.Dto;

/// <summary>
/// Properties are get-only and set once in the constructor; the lower limits are nullable while the
/// upper limits are required.
/// </summary>
public class ToleranceDto
{
    public Guid ToleranceTypeOid { get; }
    public int IlluminantObserver { get; }
    public double? LowerOuterTolerance { get; }
    public double? LowerInnerTolerance { get; }
    public double UpperOuterTolerance { get; }
    public double UpperInnerTolerance { get; }

    public ToleranceDto(
        Guid toleranceTypeOid,
        int illuminantObserver,
        double? lowerOuterTolerance,
        double? lowerInnerTolerance,
        double upperOuterTolerance,
        double upperInnerTolerance)
    {
        // Each assignment is independent, so their order has no effect.
        IlluminantObserver = illuminantObserver;
        ToleranceTypeOid = toleranceTypeOid;
        LowerOuterTolerance = lowerOuterTolerance;
        LowerInnerTolerance = lowerInnerTolerance;
        UpperOuterTolerance = upperOuterTolerance;
        UpperInnerTolerance = upperInnerTolerance;
    }
}
