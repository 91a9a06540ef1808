using Selratia.Framework.Enum;

namespace Selratia.Domain.ImportExport.PrismaPro;

/// <summary>
/// The StringValue texts are the codes used when data is imported or exported.
/// </summary>
public enum UnitSpecificationType
{
    [StringValue("LT")]
    LT,
    [StringValue("KG")]
    KG,
    // PrismaPro settings: coverage, delta and generic cards go with Color, fan and deck with Recipe
    [StringValue("Color")]
    Color,
    [StringValue("Recipe")]
    Recipe
}
