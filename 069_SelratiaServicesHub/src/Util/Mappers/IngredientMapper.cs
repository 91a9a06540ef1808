/*
 * Converts a domain Ingredient into a ColibriIngredientDto. It unpacks the ingredient's stored
 * display colour into red, green and blue channels, and translates its colour group and ingredient
 * type into DTO enums through private switch helpers. Colour-group and ingredient-type values
 * without a case throw, as does the InkmatchLeftover ingredient type.
 */
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Services.Hub.Util.Abstractions.FromColibriDtos;
using Selratia.Specify.Domain.Models;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using System.ComponentModel;

namespace Selratia.Services.Hub.Util.Mappers;

public static class IngredientMapper
{
    public static ColibriIngredientDto Map(Ingredient i)
    {
        (int red, int green, int blue) = CalculateRgbFromColorPreview(i.DisplayColorOverWhiteBlack);

        // The colour group goes through ColorGroupTypeSafe first. It is the resulting Group, not
        // i.ColorGroup itself, that MapColorGroupToDtoEnum switches on.
        var colorGroup = ColorGroupTypeSafe.FromEnum(i.ColorGroup);

        var density = i.GetDensityOrDefault();

        return new ColibriIngredientDto(
            i.Oid,
            MapColorGroupToDtoEnum(colorGroup.Group),
            i.Name,
            i.ProductCode,
            MapIngredientTypeToDtoEnum(i.IngredientType),
            density,
            red,
            green,
            blue);
    }

    /// <summary>
    /// Calculates an RGB value from the color preview
    /// </summary>
    /// <param name="colorPreview">csv separated RGB string</param>
    private static (int red, int green, int blue) CalculateRgbFromColorPreview(string colorPreview)
    {
        // Only the first comma-separated token is read, as one packed integer. Null becomes an
        // empty string, which fails to parse and leaves all three channels at 0.
        var intVal = (colorPreview ?? "").Split(',')?.FirstOrDefault();

        int rgb = 0, red = 0, green = 0, blue = 0;

        if (int.TryParse(intVal, out rgb))
        {
            // Red sits in bits 16-23, green in 8-15 and blue in 0-7, so 16744448 (0xFF8000) gives
            // 255, 128 and 0. Masking with 255 keeps each channel in 0-255 even for a negative
            // input, so -1 yields 255, 255, 255.
            red = (rgb >> 16) & 255;
            green = (rgb >> 8) & 255;
            blue = rgb & 255;
        }
        return (red, green, blue);
    }

    private static ColorGroupDtoEnum MapColorGroupToDtoEnum(ColorGroup cg)
    {
        switch (cg)
        {
            case ColorGroup.Black:
                return ColorGroupDtoEnum.Black;

            case ColorGroup.Blue:
                return ColorGroupDtoEnum.Blue;

            case ColorGroup.Brown:
                return ColorGroupDtoEnum.Brown;

            case ColorGroup.Green:
                return ColorGroupDtoEnum.Green;

            case ColorGroup.None:
                return ColorGroupDtoEnum.None;

            case ColorGroup.Orange:
                return ColorGroupDtoEnum.Orange;

            case ColorGroup.Purple:
                return ColorGroupDtoEnum.Purple;

            case ColorGroup.Red:
                return ColorGroupDtoEnum.Red;

            case ColorGroup.White:
                return ColorGroupDtoEnum.White;

            case ColorGroup.Yellow:
                return ColorGroupDtoEnum.Yellow;

            // Values outside the ten listed groups throw, with a message naming the unmapped
            // value.
            default:
                throw new InvalidEnumArgumentException($"The given color group {cg} could not be mapped to a DtoEnum type.");
        }
    }

    private static IngredientTypeDtoEnum MapIngredientTypeToDtoEnum(IngredientType it)
    {
        switch (it)
        {
            case IngredientType.Additive:
                return IngredientTypeDtoEnum.Additive;

            case IngredientType.Binder:
                return IngredientTypeDtoEnum.Binder;

            case IngredientType.Colorant:
                return IngredientTypeDtoEnum.Colorant;

            case IngredientType.Effectpigment:
                return IngredientTypeDtoEnum.Effectpigment;

            case IngredientType.Hardener:
                return IngredientTypeDtoEnum.Hardener;

            case IngredientType.Leftover:
                return IngredientTypeDtoEnum.Leftover;

            case IngredientType.Solvent:
                return IngredientTypeDtoEnum.Solvent;

            case IngredientType.TechBinder:
                return IngredientTypeDtoEnum.TechBinder;

            // InkmatchLeftover is a known type that is rejected with NotSupportedException. This
            // is kept apart from the InvalidEnumArgumentException thrown for unknown values, so
            // callers can catch the two separately.
            case IngredientType.InkmatchLeftover:
                throw new NotSupportedException($"InkMatch Leftover ingredients are not yet supported in the hub.");

            default:
                throw new InvalidEnumArgumentException($"The given ingredient type {it} could not be mapped to a DtoEnum type.");
        }
    }
}
