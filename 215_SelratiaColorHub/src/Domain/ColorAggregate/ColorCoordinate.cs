/*
 * Adds a back-reference to the owning Color on top of a Lab coordinate. The reference is left out
 * of System.Text.Json output, so serializing a color does not recurse through Color, Coordinates
 * and Color again.
 */
using System.Text.Json.Serialization;

namespace Selratia.ColorHub.Domain.ColorAggregate;

public class ColorCoordinate(Guid id, double ciel, double ciea, double cieb, double c, double h, IlluminantObserverEnum illuminantObserver)
    : CieLabCoordinate(id, ciel, ciea, cieb, c, h, illuminantObserver)
{
    public ColorCoordinate(double ciel, double ciea, double cieb, double c, double h, IlluminantObserverEnum illuminantObserver)
        : this(SequentialGuidCreatorStatic.NewGuid(), ciel, ciea, cieb, c, h, illuminantObserver)
    {
    }

    [JsonIgnore]
    public Color Color { get; internal set; }

    /// <summary>
    /// Returns a new copy with the same id and values bound to color; the instance it is called on
    /// is not modified.
    /// </summary>
    public ColorCoordinate BindToColor(Color color)
    {
        return new ColorCoordinate(Id, Ciel, Ciea, Cieb, C, H, IlluminantObserver)
        {
            Color = color
        };
    }
}
