/*
 * Describes one ingredient: source id, color group, name, SKU, ingredient type, density, R, G and
 * B ints, and a discontinued flag. Every property has a public setter.
 */
using Selratia.ColorHub.Abstractions.Enums;

namespace Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;

public class FromColibriIngredientDto(
    Guid sourceOid,
    ColorGroupDtoEnum colorGroup,
    string name,
    string sku,
    IngredientTypeDtoEnum ingredientType,
    double density,
    int r,
    int g,
    int b,
    bool discontinued)
{
    public Guid SourceOid { get; set; } = sourceOid;
    public ColorGroupDtoEnum ColorGroup { get; set; } = colorGroup;
    public string Name { get; set; } = name;
    public string Sku { get; set; } = sku;
    public IngredientTypeDtoEnum IngredientType { get; set; } = ingredientType;
    public double Density { get; set; } = density;
    /// <summary>
    /// R, G and B are plain ints, and nothing here checks their range.
    /// </summary>
    public int R { get; set; } = r;
    public int G { get; set; } = g;
    public int B { get; set; } = b;
    public bool Discontinued { get; set; } = discontinued;
}
