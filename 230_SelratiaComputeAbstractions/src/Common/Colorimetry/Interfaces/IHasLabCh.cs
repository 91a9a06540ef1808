/*
 * Read-only CIELAB view with L, a and b, plus chroma C and hue h, each tagged with an
 * illuminant/observer.
 */
namespace Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

public interface IHasLabCh : IHasIlluminantObserver
{
    double L { get; }
    double a { get; }
    double b { get; }

    double C { get; }
    double h { get; }
}
