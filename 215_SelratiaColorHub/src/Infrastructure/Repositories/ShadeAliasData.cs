/*
 * Bundles a shade alias with its shade, color and shade property type into one object, copying
 * each constructor argument into a settable property.
 */
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Domain.ShadeAggregate;

namespace Selratia.ColorHub.Infrastructure.Repositories;

public class ShadeAliasData(
    ShadeAlias alias,
    Shade shade,
    Color color,
    ShadePropertyType shadePropertyType)
{
    /// <summary>
    /// No null checks are made, and any of the four properties can be reassigned after
    /// construction.
    /// </summary>
    public ShadeAlias Alias { get; set; } = alias;
    public Shade Shade { get; set; } = shade;
    public Color Color { get; set; } = color;
    public ShadePropertyType ShadePropertyType { get; set; } = shadePropertyType;
}
