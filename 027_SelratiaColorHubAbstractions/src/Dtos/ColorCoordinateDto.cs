/*
 * Carries one set of color coordinates, Ciel, Ciea, Cieb, C and H, together with the
 * illuminant-observer pair they belong to, given both as an enum value and as display text.
 */
using Selratia.ColorHub.Abstractions.Enums;

namespace Selratia.ColorHub.Abstractions.Dtos;

public class ColorCoordinateDto
{
    /// <summary>
    /// Arguments are stored unchanged, and no check ties IlluminantObserverDisplayName to
    /// IlluminantObserver, so callers must keep the two consistent.
    /// </summary>
    public ColorCoordinateDto(double ciel, double ciea, double cieb, double c, double h, IlluminantObserverDtoEnum illuminantObserver, string illuminantObserverDisplayName)
    {
        Ciel = ciel;
        Ciea = ciea;
        Cieb = cieb;
        C = c;
        H = h;
        IlluminantObserver = illuminantObserver;
        IlluminantObserverDisplayName = illuminantObserverDisplayName;
    }

    public double Ciel { get; set; }
    public double Ciea { get; set; }
    public double Cieb { get; set; }
    public double C { get; set; }
    public double H { get; set; }
    public string IlluminantObserverDisplayName { get; set; }
    public IlluminantObserverDtoEnum IlluminantObserver { get; set; }
}
