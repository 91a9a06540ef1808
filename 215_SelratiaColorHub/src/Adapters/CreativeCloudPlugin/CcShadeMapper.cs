/*
 * Builds the plugin's shade DTO from a shade and its color. Names, identifiers, offsets,
 * tolerances and custom properties come from the shade. The source id, preview RGB, color details
 * and coordinates come from the color.
 */
using Selratia.ColorHub.Abstractions.Dtos.CreativeCloudPlugin;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.ShadeAggregate;


namespace Selratia.ColorHub.Adapters.CreativeCloudPlugin;

public static class CcShadeMapper
{
    /// <summary>
    /// The caller must pass the color that belongs to the shade, since this method does not compare
    /// color.Id with shade.ColorId. A tolerance whose type cannot be resolved maps to null and
    /// stays in the list.
    /// </summary>
    public static CcShadeDto Map(Shade shade, Color color)
    {
        return new CcShadeDto(
            color.SourceId,
            shade.Name,
            shade.Sku,
            shade.Description,
            shade.ColorId,
            shade.CollectionId,
            shade.BrandItemId,
            RgbMapper.ToRgbDto(color.PreviewRgb),
            ColorMapper.Map(color), 
            color.Coordinates.Select(ColorCoordinateMapper.ToCoordinateDto).ToList(),
            shade.Tolerances.Select(ShadeToleranceMapper.ToShadeToleranceDto).ToList(),
            shade.OffsetL,
            shade.OffsetA,
            shade.OffsetB,
            shade.OffsetGloss,
            shade.CustomProperties.Select(CustomPropertyMapper.ToCustomPropertyDto).ToList(),
            shade.ModificationDate);
    }
}
