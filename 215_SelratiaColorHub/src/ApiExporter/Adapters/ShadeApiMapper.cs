/*
 * Produces the API form of a shade. One overload is the full form, with the nested recipe, CIE
 * coordinates and hue for a chosen illuminant/observer, the assignment's metamerism and the
 * aliases. The other is a lighter RGB form. Both turn tolerances and custom properties through
 * their own mappers and the colour through ColorApiMapper.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Domain.AssignmentAggregate;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Selratia.ColorHub.Dtos;

namespace Selratia.ColorHub.ApiExporter.Adapters;

public static class ShadeApiMapper
{
    public static ShadeApiDto? Map(
        ShadeRgbDto shadeRgbDto,
        IList<ColorCoordinate> colorCoordinates,
        PoolRecipeDetails recipeDetails,
        ColorAssignment colorAssignment,
        ShadeAliasApiDto[] shadeAliasApiDtos,
        IlluminantObserverEnum illObs
    )
    {
        // Only the first coordinate for the requested illuminant/observer is used. If none
        // matches, L, a and b are exported as null.
        var colorCoordinate = colorCoordinates.FirstOrDefault(coordinate => 
            coordinate.IlluminantObserver == illObs);

        // The hue stays 0.0 when there is no matching coordinate or that coordinate has no Color
        // attached.
        var h = 0.0;
        if (colorCoordinate?.Color != null)
        {
            // The hue is read from the colour's own coordinates for that illuminant/observer,
            // because the stored coordinate's fields supply only L, a and b.
            var coordinates = colorCoordinate.Color.GetCoordinatesForIlluminantObserver(colorCoordinate.IlluminantObserver);
            h = coordinates.h;
        }

        // An alias name is used only when there is exactly one alias. With zero aliases or two or
        // more, the shade name is exported instead.
        var alias = shadeAliasApiDtos.Length == 1 ? shadeAliasApiDtos.Single().Name : null;
        
        return new ShadeApiDto(
            shadeRgbDto.Id,
            RecipeMapper.Map(recipeDetails, colorAssignment),
            shadeRgbDto.CollectionId,
            shadeRgbDto.Name,
            string.IsNullOrEmpty(alias) ? shadeRgbDto.Name : alias,
            shadeRgbDto.PreviewRgb.R,
            shadeRgbDto.PreviewRgb.G,
            shadeRgbDto.PreviewRgb.B,
            colorCoordinate?.Ciel,
            colorCoordinate?.Ciea,
            colorCoordinate?.Cieb,
            h,
            shadeRgbDto.OffsetL,
            shadeRgbDto.OffsetA,
            shadeRgbDto.OffsetB,
            shadeRgbDto.OffsetGloss,
            colorAssignment.Metamerism, 
            colorAssignment.Metamerism2,
            colorAssignment.CreationDate,
            colorAssignment.ModificationDate,
            StatusDto.Production,
            shadeAliasApiDtos,
            shadeRgbDto.Tolerances.Select(ShadeToleranceApiMapper.Map).ToArray(),
            ColorApiMapper.Map(shadeRgbDto.Color),
            shadeRgbDto.Sku,
            shadeRgbDto.Description,
            shadeRgbDto.CustomProperties.Select(ShadeCustomPropertyApiMapper.Map).ToArray()
        );
    }

    /// <summary>
    /// This overload takes the first alias whenever at least one exists, unlike the full overload.
    /// </summary>
    public static ShadeRgbApiDto Map(ShadeRgbDto shadeRgbDto, List<ShadeAliasApiDto> shadeAliases)
    {
        var alias = shadeAliases.Count > 0 ? shadeAliases.First().Name : shadeRgbDto.Name;
        
        return new ShadeRgbApiDto(
            shadeRgbDto.Id,
            shadeRgbDto.ColorId,
            string.IsNullOrEmpty(shadeRgbDto.Sku) ? shadeRgbDto.Id.ToString() : shadeRgbDto.Sku,
            shadeRgbDto.OffsetL,
            shadeRgbDto.OffsetA,
            shadeRgbDto.OffsetB,
            shadeRgbDto.OffsetGloss,
            alias,
            shadeRgbDto.Description,
            ColorApiMapper.Map(shadeRgbDto.Color),
            shadeRgbDto.Status,
            shadeRgbDto.CustomProperties.Select(ShadeCustomPropertyApiMapper.Map).ToList(),
            shadeRgbDto.Tolerances.Select(ShadeToleranceApiMapper.Map).ToList(),
            shadeAliases
        );
    }
}
