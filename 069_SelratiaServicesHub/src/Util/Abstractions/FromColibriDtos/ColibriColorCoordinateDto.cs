/*
 * Immutable set of colour coordinates: CieL, CieA, CieB, C and H, plus the illuminant/observer
 * they belong to. All properties are get-only and are set once by the constructor, so an instance
 * cannot change after it is built.
 */
using Selratia.ColorHub.Abstractions.Enums;
// ReSharper disable UnusedAutoPropertyAccessor.Global
// ReSharper disable MemberCanBePrivate.Global
// ReSharper disable ConvertToAutoPropertyWhenPossible
// ReSharper disable UnusedMember.Global

namespace Selratia.Services.Hub.Util.Abstractions.FromColibriDtos
{
  public class ColibriColorCoordinateDto
  {
    public ColibriColorCoordinateDto(
      double cieL,
      double cieA,
      double cieB,
      double c,
      double h,
      IlluminantObserverDtoEnum illuminantObserver)
    {
      CieL = cieL;
      CieA = cieA;
      CieB = cieB;
      C = c;
      H = h;
      IlluminantObserver = illuminantObserver;
    }

    public double CieL { get; }
    public double CieA { get; }
    public double CieB { get; } 
    public double C { get; }
    public double H { get; }
    public IlluminantObserverDtoEnum IlluminantObserver { get; }
  }
}
