/*
 * Holds one coordinate set made of CIE L, a and b plus C and H, tied to an illuminant/observer
 * value; every property is get-only and fixed at construction.
 */
using Selratia.ColorHub.Abstractions.Enums;

namespace Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;

public class FromColibriColorCoordinateDto(double cieL, double cieA, double cieB, double c, double h, IlluminantObserverDtoEnum illuminantObserver)
{
    public double CieL { get; } = cieL;
    public double CieA { get; } = cieA;
    public double CieB { get; } = cieB;
    public double C { get; } = c;
    public double H { get; } = h;
    public IlluminantObserverDtoEnum IlluminantObserver { get; } = illuminantObserver;
}
