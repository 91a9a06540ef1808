/*
 * Immutable tolerance values for one tolerance type and illuminant-observer code, with optional
 * lower bounds and required upper bounds. Every property is get-only and set once in the
 * constructor, so a deserializer must bind through the constructor parameters, whose names match
 * the properties.
 */
namespace Selratia.BrandAndDesign.Backend.Infrastructure.SelratiaApi.Dtos;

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
        IlluminantObserver = illuminantObserver;
        ToleranceTypeOid = toleranceTypeOid;
        LowerOuterTolerance = lowerOuterTolerance;
        LowerInnerTolerance = lowerInnerTolerance;
        UpperOuterTolerance = upperOuterTolerance;
        UpperInnerTolerance = upperInnerTolerance;
    }
}
