/*
 * Pairs a shade with a color that may be missing; both are fixed at construction.
 */
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.ShadeAggregate;

namespace Selratia.ColorHub.Infrastructure.Repositories;

public class ShadeWithColor
{
    public ShadeWithColor(Shade shade, Color? color)
    {
        Shade = shade;
        Color = color;
    }

    public Shade Shade { get; }
    
    public Color? Color { get; }
}
