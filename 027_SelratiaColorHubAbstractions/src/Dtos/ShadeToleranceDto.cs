/*
 * Shade tolerance with a string id, tolerance type and illuminant/observer objects, and lower
 * outer, lower inner, upper inner and upper outer limits.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

public class ShadeToleranceDto(
    string id,
    ShadeToleranceTypeDto shadeToleranceTypeDto,
    IlluminantObserverDto illuminantObserverDto,
    double? lowerOuterTolerance,
    double? lowerInnerTolerance,
    double upperInnerTolerance,
    double upperOuterTolerance)
{
    /// <summary>
    /// Id is get-only, while every other property has a public setter.
    /// </summary>
    public string Id { get; } = id;
    public ShadeToleranceTypeDto ShadeToleranceTypeDto { get; set; } = shadeToleranceTypeDto;
    public IlluminantObserverDto IlluminantObserverDto { get; set; } = illuminantObserverDto;
    /// <summary>
    /// Only the two lower limits are nullable; both upper limits always hold a value.
    /// </summary>
    public double? LowerOuterTolerance { get; set; } = lowerOuterTolerance;
    public double? LowerInnerTolerance { get; set; } = lowerInnerTolerance;
    public double UpperInnerTolerance { get; set; } = upperInnerTolerance;
    public double UpperOuterTolerance { get; set; } = upperOuterTolerance;
}
