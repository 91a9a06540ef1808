using Selratia.ColorHub.Abstractions.Enums;
using Selratia.ColorHub.Domain.IngredientAggregate;

namespace Selratia.ColorHub.Adapters;

/// <summary>
/// Provides mapping functionality between API Color Group DTOs and external domain ColorGroup enums
/// </summary>
public static class ColorGroupMapper
{
    /// <summary>
    /// Maps from API ColorGroup DTO enum to external domain ColorGroup enum
    /// </summary>
    /// <param name="colorGroupDtoEnum">The API ColorGroup DTO enum value</param>
    /// <returns>The equivalent external domain ColorGroup enum value, or None when the value is not supported</returns>
    public static ColorGroupEnum Map(ColorGroupDtoEnum colorGroupDtoEnum)
    {
        // Cyan has no domain counterpart and is folded into Green, so it reads back as Green, not
        // Cyan; values not listed map to None.
        return colorGroupDtoEnum switch
        {
            ColorGroupDtoEnum.Black => ColorGroupEnum.Black,
            ColorGroupDtoEnum.Blue => ColorGroupEnum.Blue,
            ColorGroupDtoEnum.Brown => ColorGroupEnum.Brown,
            ColorGroupDtoEnum.Green => ColorGroupEnum.Green,
            ColorGroupDtoEnum.Purple => ColorGroupEnum.Purple,
            ColorGroupDtoEnum.Red => ColorGroupEnum.Red,
            ColorGroupDtoEnum.White => ColorGroupEnum.White,
            ColorGroupDtoEnum.Yellow => ColorGroupEnum.Yellow,
            _ => ColorGroupEnum.None
        };
    }

    /// <summary>
    /// Maps from external domain ColorGroup enum to API ColorGroup DTO enum
    /// </summary>
    /// <param name="colorGroupEnum">The external domain ColorGroup enum value</param>
    /// <returns>The equivalent API ColorGroup DTO enum value, or None when the value is not supported</returns>
    public static ColorGroupDtoEnum Map(ColorGroupEnum colorGroupEnum)
    {
        // Orange has no DTO counterpart and is reported as Green; together with Cyan-to-Green on
        // the way in, a round trip is not lossless for these groups.
        return colorGroupEnum switch
        {
            ColorGroupEnum.Black => ColorGroupDtoEnum.Black,
            ColorGroupEnum.Blue => ColorGroupDtoEnum.Blue,
            ColorGroupEnum.Brown => ColorGroupDtoEnum.Brown,
            ColorGroupEnum.Green => ColorGroupDtoEnum.Green,
            ColorGroupEnum.Orange => ColorGroupDtoEnum.Green,
            ColorGroupEnum.Purple => ColorGroupDtoEnum.Purple,
            ColorGroupEnum.Red => ColorGroupDtoEnum.Red,
            ColorGroupEnum.White => ColorGroupDtoEnum.White,
            ColorGroupEnum.Yellow => ColorGroupDtoEnum.Yellow,
            ColorGroupEnum.None => ColorGroupDtoEnum.None,
            _ => ColorGroupDtoEnum.None
        };
    }
}
