/*
 * Immutable L, a, b, C, h set tagged with its illuminant/observer; through IHasLabCh any
 * LabCh-taking calculator accepts it, and ICieCoordinateCalculator returns it from its LabCh
 * methods.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Abstractions.Common.Colorimetry;

public class LabChDto(double L, double a, double b, double C, double h, IlluminantObserver illuminantObserver)
    : IHasLabCh, IHasIlluminantObserver
{
    public IlluminantObserver IlluminantObserver { get; } = illuminantObserver;
    public double L { get; } = L;
    public double a { get; } = a;
    public double b { get; } = b;
    public double C { get; } = C;
    public double h { get; } = h;
}
