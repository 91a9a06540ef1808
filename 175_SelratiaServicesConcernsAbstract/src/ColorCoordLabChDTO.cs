/*
 * Holds one set of colour coordinates (L, a, b, C and h, each nullable) together with a display
 * name for the illuminant and observer.
 */
namespace Selratia.Services.Concerns.Abstractions.DTOs;

public class ColorCoordLabChDTO
{
    public ColorCoordLabChDTO()
    {
    }

    public ColorCoordLabChDTO(double? l, double? a, double? b, double? c, double? h, string? illuminantObserverDisplayName)
    {
        L = l;
        // this. is required because the parameters a, b and h share the property names; without it
        // each parameter would be assigned to itself.
        this.a = a;
        this.b = b;
        C = c;
        this.h = h;
        IlluminantObserverDisplayName = illuminantObserverDisplayName;
    }

    public double? L { get; set; }
    public double? a { get; set; }
    public double? b { get; set; }
    public double? C { get; set; }
    public double? h { get; set; }
    public string? IlluminantObserverDisplayName { get; set; }
}
