/*
 * Immutable carrier of one L, a, b, C, h coordinate set, either copied field by field from a
 * LabChDto or given directly in that same order.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;

namespace Selratia.Domain.Interfaces.Computation;

internal class ColorCoordLabCh : IColorCoordLabCh
{
    public ColorCoordLabCh(LabChDto labChDto)
        : this(labChDto.L, labChDto.a, labChDto.b, labChDto.C, labChDto.h)
    {
    }

    public ColorCoordLabCh(double l, double a, double b, double c, double h)
    {
        L = l;
        this.a = a;
        this.b = b;
        C = c;
        this.h = h;
    }

    public double L { get; }
    public double a { get; }
    public double b { get; }
    public double C { get; }
    public double h { get; }
}
