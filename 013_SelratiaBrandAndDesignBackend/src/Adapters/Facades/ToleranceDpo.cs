/*
 * Immutable tolerance entry: a tolerance type Oid, an integer illuminant-observer code, and inner
 * and outer bounds. The upper bounds are required doubles, while the lower bounds are nullable and
 * may be absent.
 */
namespace Selratia.BrandAndDesign.Backend.Adapters.Facades;

public class ToleranceDpo(
    Guid toleranceTypeOid,
    int illuminantObserver,
    double? lowerOuterTolerance,
    double? lowerInnerTolerance,
    double upperOuterTolerance,
    double upperInnerTolerance)
{
    public Guid ToleranceTypeOid { get; } = toleranceTypeOid;
    public int IlluminantObserver { get; } = illuminantObserver;
    public double? LowerOuterTolerance { get; } = lowerOuterTolerance;
    public double? LowerInnerTolerance { get; } = lowerInnerTolerance;
    public double UpperOuterTolerance { get; } = upperOuterTolerance;
    public double UpperInnerTolerance { get; } = upperInnerTolerance;
}
