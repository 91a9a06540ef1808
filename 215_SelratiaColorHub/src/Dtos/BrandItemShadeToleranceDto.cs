/*
 * Read-only tolerance set for a shade, keyed by a tolerance type id and an illuminant/observer
 * code, with inner and outer limits. The upper limits are always present, while the lower ones are
 * nullable and may be absent.
 */
namespace Selratia.ColorHub.Dtos;

public class BrandItemShadeToleranceDto
{
    public Guid ToleranceTypeOid { get; }
    public int IlluminantObserver { get; }
    public double? LowerOuterTolerance { get; }
    public double? LowerInnerTolerance { get; }
    public double UpperOuterTolerance { get; }
    public double UpperInnerTolerance { get; }
    
    public BrandItemShadeToleranceDto(Guid toleranceTypeOid, int illuminantObserver, double? lowerOuterTolerance, 
        double? lowerInnerTolerance, double upperOuterTolerance, double upperInnerTolerance)
    {
        IlluminantObserver = illuminantObserver;
        ToleranceTypeOid = toleranceTypeOid;
        LowerOuterTolerance = lowerOuterTolerance;
        LowerInnerTolerance = lowerInnerTolerance;
        UpperOuterTolerance = upperOuterTolerance;
        UpperInnerTolerance = upperInnerTolerance;
    }
}
