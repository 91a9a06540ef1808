/*
 * Describes one ingredient: its SKU, name, type, density, preview color, color group and a
 * discontinued flag.
 */
using Selratia.ColorHub.Abstractions.Enums;

namespace Selratia.ColorHub.Abstractions.Dtos;

public class PosIngredientDto(
    Guid id,
    Guid sourceId,
    string sku,
    string name,
    IngredientTypeDtoEnum type,
    double density,
    PosRgbDto previewRgb,
    ColorGroupDtoEnum group,
    bool discontinued)
{
    /// <summary>
    /// Id and SourceId are get-only while every other property is settable, so an ingredient's
    /// identity stays fixed but its details can be edited in place.
    /// </summary>
    public Guid Id { get; } = id;

    public Guid SourceId { get; } = sourceId;

    public string Sku { get; set; } = sku;

    public string Name { get; set; } = name;

    public IngredientTypeDtoEnum Type { get; set; } = type;

    public double Density { get; set; } = density;

    public PosRgbDto PreviewRgb { get; set; } = previewRgb;

    public ColorGroupDtoEnum Group { get; set; } = group;

    public bool Discontinued { get; set; } = discontinued;
}
