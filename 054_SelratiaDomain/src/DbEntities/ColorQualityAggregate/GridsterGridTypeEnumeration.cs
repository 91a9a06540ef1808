/*
 * Grid layout types with explicit values; ScrollVertical is zero, so it is the enum's default
 * value.
 */
namespace Selratia.Domain.DbEntities.ColorQualityAggregate
{
    public enum GridsterGridTypeEnumeration
    {
        Fit = 1,
        ScrollVertical = 0,
        ScrollHorizontal = 2,
        Fixed = 3,
        VerticalFixed = 4,
        HorizontalFixed = 5,
        GridsterGridTypeUnset = 6, SixtyFour = 7,
    }
}
