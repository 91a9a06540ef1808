/*
 * Describes one tolerance rule for a shade, pairing a tolerance type with an illuminant-observer
 * code and inner and outer bounds.
 */
namespace Selratia.BrandAndDesign.Abstractions.Dtos.Request;

public class BrandItemShadeToleranceDto
{
    public BrandItemShadeToleranceDto(Guid toleranceTypeOid,
                                      int illuminantObserver,
                                      double? lowerOuterTolerance,
                                      double? lowerInnerTolerance,
                                      double upperOuterTolerance,
                                      double upperInnerTolerance)
    {
        // All properties are get-only, so the object cannot change once built; the lower bounds
        // may be null while the upper bounds always hold a number.
        IlluminantObserver = illuminantObserver;
        ToleranceTypeOid = toleranceTypeOid;
        LowerOuterTolerance = lowerOuterTolerance;
        LowerInnerTolerance = lowerInnerTolerance;
        UpperOuterTolerance = upperOuterTolerance;
        UpperInnerTolerance = upperInnerTolerance;
    }

    public Guid ToleranceTypeOid { get; }
    public int IlluminantObserver { get; }
    public double? LowerOuterTolerance { get; }
    public double? LowerInnerTolerance { get; }
    public double UpperOuterTolerance { get; }
    public double UpperInnerTolerance { get; }
}
